// Stands in for NGUI's TweenWidth: tweens a widget's width.
using UnityEngine;

public class TweenWidth : UITweener
{
    /// <summary>
    /// Private here, unlike NGUI, where from and to are public fields.
    /// </summary>
    [SerializeField] int from = 100;
    [SerializeField] int to = 100;
    int mWidth = 100;

    int current
    {
        get { UIWidget w = GetComponent<UIRect>() as UIWidget; return w != null ? w.width : mWidth; }
        set { UIWidget w = GetComponent<UIRect>() as UIWidget; if (w != null) w.width = value; else mWidth = value; }
    }

    protected override void HoldCurrentValue() { from = to = current; }

    protected override void OnUpdate(float factor) { current = Mathf.RoundToInt(from + (to - from) * factor); }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        comp.EndAtOnceIfNoDuration();
        return comp;
    }
}
