// Stands in for NGUI's TweenScale: tweens the local scale.
using UnityEngine;

public class TweenScale : UITweener
{
    /// <summary>
    /// Private here; NGUI makes from and to public fields.
    /// </summary>
    [SerializeField] Vector3 from;
    [SerializeField] Vector3 to;

    protected override void HoldCurrentValue() { from = to = transform.localScale; }

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.EndAtOnceIfNoDuration();
        return comp;
    }
}
