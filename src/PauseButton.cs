/*
 * Slides the pause button in and out by moving the x of its RectTransform pivot between
 * hiddenPosition and visiblePosition. It animates with LeanTween when asked and otherwise sets the
 * end pivot directly. The button becomes non-interactable at the start of hiding and interactable
 * at the start of showing.
 */
using UnityEngine;
using UnityEngine.UI;
using SausageRun;

public class PauseButton : MonoBehaviour {
    public Vector2 hiddenPosition = new Vector2(1, 0.5f);
    public Vector2 visiblePosition = new Vector2(-0.3f, 0.5f);
    public float animationTime = 0.3f;

    private RectTransform _rectTransform;

    public RectTransform RectTransform {
        get {
            if (_rectTransform == null) {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

    /// <summary>
    /// An animated hide deactivates the object only when the tween finishes, and an animated show
    /// activates it first so the tween is visible. The animated paths leave the pivot's y
    /// unchanged, while the instant paths set both x and y.
    /// </summary>
    public void Toggle(bool toggle, bool animated = false) {
        if (!toggle) {
            GetComponent<Button>().interactable = false;
            if (animated) {
                LeanTween.value(gameObject, UpdatePivot, 1f, 0f, animationTime)
                    .setEaseOutQuad()
                    .setOnComplete(() => { gameObject.SetActive(false); });
            } else {
                gameObject.SetActiveCustom(false);
                RectTransform.pivot = hiddenPosition;
            }
        } else {
            GetComponent<Button>().interactable = true;
            if (animated) {
                gameObject.SetActive(true);
                LeanTween.value(gameObject, UpdatePivot, 0f, 1f, animationTime)
                    .setEaseOutQuad();
            } else {
                gameObject.SetActiveCustom(true);
                RectTransform.pivot = visiblePosition;
            }
        }
    }

    /// <summary>
    /// A ratio of 0 gives hiddenPosition.x and 1 gives visiblePosition.x; with the default
    /// positions, 0.5 gives 0.35.
    /// </summary>
    private void UpdatePivot(float ratio) {
        Vector2 pivot = RectTransform.pivot;
        pivot.x = Mathf.Lerp(hiddenPosition.x, visiblePosition.x, ratio);
        RectTransform.pivot = pivot;
    }
}
