// Stands in for NGUI's UITweener: moves a value from its start to its end over the duration, then switches off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    [SerializeField] float duration = 1f;
    float mElapsed;
    [SerializeField] bool mBegun;

    // Sets the value at this point (0 = start, 1 = end) of the way.
    protected abstract void OnUpdate(float factor);

    // Start and end at the current value, as a tween added in the editor is.
    protected abstract void HoldCurrentValue();

    // Awake runs when the object is first active, which may be after Begin has set the way.
    protected void Awake()
    {
        if (!mBegun) HoldCurrentValue();
    }

    protected void Update()
    {
        mElapsed += Time.deltaTime;
        float factor = duration > 0f ? System.Math.Clamp(mElapsed / duration, 0f, 1f) : 1f;
        OnUpdate(factor);
        if (factor >= 1f) enabled = false;
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mElapsed = 0f;
        comp.mBegun = true;
        comp.enabled = true;
        return comp;
    }

    // A duration of 0 puts the end in place at once.
    protected void EndAtOnceIfNoDuration()
    {
        if (duration <= 0f)
        {
            OnUpdate(1f);
            enabled = false;
        }
    }
}
