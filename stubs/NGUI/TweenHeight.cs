// Stands in for NGUI's TweenHeight: tweens a widget's height.
using UnityEngine;

/// <summary>
/// Unlike NGUI's public fields, from and to are private, so scripts cannot set them.
/// </summary>
public class TweenHeight : UITweener
{
    [SerializeField] int from = 100;
    [SerializeField] int to = 100;
    int mHeight = 100;

    int current
    {
        get { UIWidget w = GetComponent<UIRect>() as UIWidget; return w != null ? w.height : mHeight; }
        set { UIWidget w = GetComponent<UIRect>() as UIWidget; if (w != null) w.height = value; else mHeight = value; }
    }

    protected override void HoldCurrentValue() { from = to = current; }

    protected override void OnUpdate(float factor) { current = Mathf.RoundToInt(from + (to - from) * factor); }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        comp.EndAtOnceIfNoDuration();
        return comp;
    }
}
