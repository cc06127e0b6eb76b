using UnityEngine;

/// <summary>
/// Puts the renderers of this object and its children at render queue 3000 (NGUI's first UI
/// queue) plus fixQueue, so 50 draws over the UI and -540 under it.
/// </summary>
public class FixQueue : MonoBehaviour
{
    public int fixQueue;

    void Start()
    {
        transform.TransformErgodic(t =>
        {
            if (t.renderer != null)
            {
                t.renderer.material.renderQueue = 3000 + fixQueue;
            }
        });
    }
}
