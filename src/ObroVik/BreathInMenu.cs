/*
 * Makes the object pulse by tweening its scale between breathOut and breathIn with LeanTween in an
 * endless loop. Awake sets the starting scale. Each half of the loop waits as long as its tween
 * runs, so the two tweens do not overlap.
 */
using System.Collections;
using UnityEngine;

namespace ObroVik
{
    public class BreathInMenu : MonoBehaviour
    {
        Coroutine breathCoroutine;
        public Vector3 breathIn = Vector3.one;
        public Vector3 breathOut = Vector3.one;
        public float breathInTime = 0.5f, breathOutTime = 0.5f;

        public void Awake()
        {
            transform.localScale = breathIn;
        }

        public void Start()
        {
        }

        public void OnEnable()
        {
            // This runs on every enable. Unity stops the coroutine when the object is disabled, so
            // re-enabling starts a fresh loop.
            breathCoroutine = StartCoroutine(BreathCoro());
        }

        public IEnumerator BreathCoro()
        {
            while (true)
            {
                LeanTween.scale(gameObject, breathOut, breathOutTime);
                yield return new WaitForSeconds(breathOutTime);
                LeanTween.scale(gameObject, breathIn, breathInTime);
                yield return new WaitForSeconds(breathInTime);
            }
        }
    }
}
