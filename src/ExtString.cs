using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// String, transform and JSON helpers used across the views.
/// </summary>
public static class ExtString
{
    /// <summary>
    /// Splits on a whole separator string and drops empty entries, so "a;b;" gives a and b, ""
    /// gives nothing, and "CT_btn3" split on "CT_btn" gives "3".
    /// </summary>
    public static string[] Split(this string s, string separator)
    {
        return s.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Destroys every child. The children are taken off the parent at once, so a grid refilled
    /// in the same frame holds only the new ones.
    /// </summary>
    public static void clear(this Transform tf)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in tf)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Copies the same-named public fields of t2 onto t, as Tools.CopyData does; returns t.
    /// </summary>
    public static T Merge<T, T2>(this T t, T2 t2)
    {
        return Tools.CopyData(t, t2);
    }

    /// <summary>
    /// The component T of the child at path (a "/" path below go).
    /// </summary>
    public static T Binding<T>(this GameObject go, string path) where T : Component
    {
        return go.transform.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// JSON object to T.
    /// </summary>
    public static T J2o<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }

    /// <summary>
    /// JSON array to T[].
    /// </summary>
    public static T[] Jarr2o<T>(string json)
    {
        return JsonMapper.ToObject<T[]>(json);
    }

    /// <summary>
    /// The player coupons a sale gives, as text: the player's table price followed by
    /// "球员卷", e.g. "100球员卷".
    /// </summary>
    public static string 球员卷(Players player)
    {
        return PlayerData.dataConfig.Players[player.tid.ToString()].price + "球员卷";
    }
}
