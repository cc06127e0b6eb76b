// Stands in for NGUI's UITable: lays out its active children in name order, one under another.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy) list.Add(child);
        }
        list.Sort((a, b) => string.Compare(a.name, b.name));
        return list;
    }

    public void Reposition()
    {
        float y = 0f;
        foreach (Transform child in GetChildList())
        {
            child.localPosition = new Vector3(0f, y, child.localPosition.z);
            UIWidget widget = child.GetComponent<UIRect>() as UIWidget;
            y -= widget != null ? widget.height : 100f;
        }
    }
}
