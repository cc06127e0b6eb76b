// Stands in for NGUI's TweenColor: tweens the colour of the widget on its object.
using UnityEngine;

/// <summary>
/// Unlike NGUI's Color.Lerp, the blend is unclamped, so a curve past 1 overshoots the target
/// colour.
/// </summary>
public class TweenColor : UITweener
{
    [SerializeField] Color from = Color.white;
    [SerializeField] Color to = Color.white;
    Color mColor = Color.white;

    Color current
    {
        get { UIWidget w = GetComponent<UIRect>() as UIWidget; return w != null ? w.color : mColor; }
        set { UIWidget w = GetComponent<UIRect>() as UIWidget; if (w != null) w.color = value; else mColor = value; }
    }

    protected override void HoldCurrentValue() { from = to = current; }

    protected override void OnUpdate(float factor)
    {
        current = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
            from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.current;
        comp.to = color;
        comp.EndAtOnceIfNoDuration();
        return comp;
    }
}
