// Stands in for NGUI's UIScrollBar: a slider that also keeps the size of its bar.
using UnityEngine;

public class UIScrollBar : UISlider
{
    [SerializeField] float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set { mSize = System.Math.Clamp(value, 0f, 1f); }
    }
}
