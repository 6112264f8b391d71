/*
 * Serialized tutorial overlay references: root, fade image and two alpha-faded prompt groups.
 */
using MovementEffects;
using SausageRun;
using SausageRun.Runtime;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Tutorial
{

    public GameObject parent;
    public Image fade;
    public CanvasGroup step01;
    public CanvasGroup step02;
}
