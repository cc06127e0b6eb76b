using UnityEngine;

/// <summary>
/// Effect prefabs: match effects from Resources/Effect/Fight/&lt;name&gt;/&lt;name&gt; (where SkillBase
/// finds a skill's SkillInfo), UI effects from Resources/Effect/UI/&lt;path&gt;.
/// </summary>
public static class MyEffect
{
    /// <summary>
    /// Plays a match effect at host. fixedPos leaves it where it starts; otherwise it is
    /// parented to host and moves with it. ground puts it on the pitch (y = 0). The caller
    /// destroys it.
    /// </summary>
    public static GameObject Play(GameObject host, bool fixedPos, string effName, bool ground)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Effect/Fight/" + effName + "/" + effName)) as GameObject;
        Vector3 pos = host.transform.position;
        if (ground)
        {
            pos.y = 0;
        }
        if (!fixedPos)
        {
            go.transform.parent = host.transform;
        }
        go.transform.position = pos;
        return go;
    }

    /// <summary>
    /// Plays a match effect that follows host and is destroyed after life seconds.
    /// </summary>
    public static GameObject PlayFollor(GameObject host, string effName, float life)
    {
        GameObject go = Play(host, false, effName, false);
        Object.Destroy(go, life);
        return go;
    }

    /// <summary>
    /// Adds a UI effect under parent at its origin; with t above 0 it is destroyed after t
    /// seconds, otherwise the caller destroys it.
    /// </summary>
    public static GameObject AddUI(GameObject parent, string path, float t = 0)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Effect/UI/" + path)) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        if (t > 0)
        {
            Object.Destroy(go, t);
        }
        return go;
    }

    /// <summary>
    /// Shows a full-screen UI effect (e.g. "GOAL") over the match UI for 2 seconds.
    /// </summary>
    public static void PlayUI(string name)
    {
        AddUI(GameObject.Find("UI Root"), name, 2);
    }

    /// <summary>
    /// The match camera's black transition.
    /// </summary>
    public static void StartBlackScene()
    {
        MainCameraManage._ThisInst.StartBlackScene();
    }

    /// <summary>
    /// Shakes the match camera for maxLife seconds.
    /// </summary>
    public static void StartShock(float maxLife)
    {
        ShakeScreen shake = MainCameraManage._ThisInst.GetComponent<ShakeScreen>();
        if (shake == null)
        {
            shake = MainCameraManage._ThisInst.gameObject.AddComponent<ShakeScreen>();
        }
        shake.StartShock(maxLife);
    }
}
