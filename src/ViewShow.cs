/*
 * Activates the first child through NGUITools.SetActive every time this object is enabled, so the
 * object needs at least one child.
 */
using UnityEngine;

public class ViewShow : MonoBehaviour
{
    void OnEnable()
    {
        NGUITools.SetActive(transform.GetChild(0).gameObject, true);
    }
}
