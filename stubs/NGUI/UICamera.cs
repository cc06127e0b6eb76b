// Stands in for NGUI's UICamera: the camera that sees the UI.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    // The first enabled UI camera; with none in the scene, the main camera.
    public static Camera mainCamera
    {
        get
        {
            list.RemoveAll(c => c == null);
            return list.Count > 0 ? list[0].GetComponent<Camera>() : Camera.main;
        }
    }

    protected void OnEnable() { list.Add(this); }

    protected void OnDisable() { list.Remove(this); }
}
