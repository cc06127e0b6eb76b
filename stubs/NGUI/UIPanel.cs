// Stands in for NGUI's UIPanel: keeps its alpha, depth, sorting order and clip offset.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;
    public int sortingOrder;
    public Vector2 clipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = System.Math.Clamp(value, 0f, 1f); }
    }
}
