// Stands in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object.
using UnityEngine;

/// <summary>
/// Unlike NGUI's public fields, from and to are private, so scripts cannot set them.
/// </summary>
public class TweenAlpha : UITweener
{
    [SerializeField] float from = 1f;
    [SerializeField] float to = 1f;
    float mAlpha = 1f;

    float current
    {
        get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : mAlpha; }
        set { UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; else mAlpha = value; }
    }

    protected override void HoldCurrentValue() { from = to = current; }

    protected override void OnUpdate(float factor) { current = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.current;
        comp.to = alpha;
        comp.EndAtOnceIfNoDuration();
        return comp;
    }
}
