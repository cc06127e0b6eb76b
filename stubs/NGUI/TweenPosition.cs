// Stands in for NGUI's TweenPosition: tweens the local position, or the world position when asked.
using UnityEngine;

public class TweenPosition : UITweener
{
    /// <summary>
    /// Private here, unlike NGUI, where from and to are public fields that other scripts can set
    /// directly.
    /// </summary>
    [SerializeField] Vector3 from;
    [SerializeField] Vector3 to;
    [SerializeField] bool worldSpace;

    Vector3 current
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void HoldCurrentValue() { from = to = current; }

    protected override void OnUpdate(float factor) { current = Vector3.Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin(go, duration, pos, false);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.current;
        comp.to = pos;
        comp.EndAtOnceIfNoDuration();
        return comp;
    }
}
