using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Delayed calls for StartCoroutine.
/// </summary>
public static class WaitFunc
{
    /// <summary>
    /// Waits delay seconds of game time (scaled by Time.timeScale), then calls act.
    /// </summary>
    public static IEnumerator IEStart(float delay, Action act)
    {
        yield return new WaitForSeconds(delay);
        act();
    }
}
