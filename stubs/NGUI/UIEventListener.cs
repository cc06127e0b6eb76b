// Stands in for NGUI's UIEventListener: turns the engine's OnClick/OnPress/OnDrop messages into delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    /// <summary>
    /// Only click, press and drop; NGUI's listener also offers hover, drag, key and others.
    /// </summary>
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public ObjectDelegate onDrop;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
