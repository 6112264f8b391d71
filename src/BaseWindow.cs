using SausageRun;
using UnityEngine;

/// <summary>
/// A dialog: openWindow shows its object, closeWindow hides it again; it takes the back button while
/// its object is enabled, however it was opened.
/// A CanvasGroup on the object, if any, shows at targetAlpha once the open delay has passed.
/// </summary>
public class BaseWindow : BaseBehavior, IBackButtonHandler
{
    public float targetAlpha = 1f;

    public bool Visible { get; protected set; }
    public bool IsOpen { get; protected set; }

    private bool _opening;
    private float _delay;

    public void openWindow()
    {
        openWindow(0f);
    }

    public virtual void openWindow(float delay)
    {
        Visible = true;
        IsOpen = false;
        _opening = true;
        _delay = delay;
        SetAlpha(0f);
        gameObject.SetActive(true);
    }

    public virtual void closeWindow()
    {
        Visible = false;
        IsOpen = false;
        _opening = false;
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        BackButtonService.Register(this);
    }

    private void OnDisable()
    {
        BackButtonService.Unregister(this);
    }

    public virtual bool HandleBackButton()
    {
        closeWindow();
        return true;
    }

    protected virtual void Update()
    {
        if (!_opening)
        {
            return;
        }
        _delay -= Time.unscaledDeltaTime;
        if (_delay > 0f)
        {
            return;
        }
        _opening = false;
        IsOpen = true;
        SetAlpha(targetAlpha);
    }

    private void SetAlpha(float alpha)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = alpha;
        }
    }
}
