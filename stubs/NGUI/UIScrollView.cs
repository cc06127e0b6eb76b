// Stands in for NGUI's UIScrollView: moves its panel's contents back to where they started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPosition;
    Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    protected void Awake()
    {
        mStartPosition = transform.localPosition;
        mStartClipOffset = panel.clipOffset;
    }

    public void ResetPosition()
    {
        transform.localPosition = mStartPosition;
        panel.clipOffset = mStartClipOffset;
    }
}
