/*
 * Static helpers that load UI prefabs and place them under UI Root: short toasts, loading panels,
 * a level-up view and a gold-card view. Toasts and loading panels run ToastAnimation, which shows
 * them at full size, waits, shrinks them over 0.3 seconds and destroys them. Panels created with
 * isStatic are held in _LodingLog, so a new one destroys the previous one and RemoveLoad can close
 * it early.
 */
using System.Collections;
using UnityEngine;

public class Toast : MonoBehaviour
{
    /// <summary>
    /// Only one static panel exists at a time; plain toasts are never stored here and may stack.
    /// </summary>
    public static GameObject _LodingLog;
    public UILabel _LabelMessage;

    private static void Show(string msg, float time, bool isStatic)
    {
        var pfb = Resources.Load("Prefabs/Toast/PanelToast") as GameObject;
        var go = Instantiate(pfb) as GameObject;
        if (isStatic)
        {
            if (Toast._LodingLog != null)
            {
                DestroyImmediate(Toast._LodingLog);
            }
            Toast._LodingLog = go;
        }
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        NGUITools.SetActive(go, true);

        var script = go.GetComponent<Toast>();
        script._LabelMessage.text = msg;
        script.StartCoroutine(ToastAnimation(go, time));
        // Clicking the Mask child closes the toast before its timer ends.
        UIEventListener.Get(script.transform.Find("Mask").gameObject).onClick = (d) =>
        {
            Destroy(go);
        };

        SoundDrive.Play("弹出消息声音");
        Debug.Log(msg);
    }
    private static void ShowLoding(string msg, float time, bool isStatic)
    {
        var pfb = Resources.Load("Prefabs/Loding/Loding") as GameObject;
        var go = Instantiate(pfb) as GameObject;
        if (isStatic)
        {
            if (Toast._LodingLog != null)
            {
                DestroyImmediate(Toast._LodingLog);
            }
            Toast._LodingLog = go;
        }
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        NGUITools.SetActive(go, true);

        var script = go.GetComponent<Toast>();
        script.StartCoroutine(ToastAnimation(go, time));
    }

    /// <summary>
    /// The level-up and gold-card views get no timer and are not tracked in _LodingLog.
    /// </summary>
    public static void ShowLevelUpgrade()
    {
        var pfb = Resources.Load("Prefabs/Toast/LevelView") as GameObject;
        var go = Instantiate(pfb) as GameObject;
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        NGUITools.SetActive(go, true);

        SoundDrive.Play("升级");

    }
    public static void ShowGoldCard()
    {
        var pfb = Resources.Load("Prefabs/Toast/GoldCardAE") as GameObject;
        var go = Instantiate(pfb) as GameObject;
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        NGUITools.SetActive(go, true);

    }


    public static void Show(string msg, float time)
    {
        Show(msg, time, false);
    }
    public static void Show(string msg)
    {
        Show(msg, 1.5f);
    }

    static IEnumerator ToastAnimation(GameObject go, float time)
    {
        // Scale is set to one at once before waiting. For example, Show(msg) stays up 1.5 seconds
        // and then takes 0.3 seconds to shrink, about 1.8 seconds in all.
        TweenScale.Begin(go, 0, Vector3.one);
        yield return new WaitForSeconds(time);
        TweenScale.Begin(go, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.3f);
        NGUITools.SetActive(go, false);
        Destroy(go);
    }

    public static void Loading()
    {
        // The loading panel stays up to 30 seconds unless RemoveLoad destroys it sooner.
        ShowLoding("载入中...", 30f, true);
    }
    public static void Loading(string msg)
    {
        // With a message, the toast prefab is used instead and kept as the static panel for up to
        // 15 seconds.
        Show(msg, 15f, true);
    }
    public static void RemoveLoad()
    {
        Destroy(_LodingLog);
    }
}
