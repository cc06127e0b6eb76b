/*
 * Shows a single modal confirm dialog from a prefab and reports the player's choice to a bool
 * callback. Show builds the dialog under the UI Root, destroys any dialog still open, records the
 * new one in the static _DialogGo, and fills in the text, callback and button layout. The button
 * handlers wired in Awake invoke the callback and then destroy the dialog.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Dialog : MonoBehaviour
{
    /// <summary>
    /// The one dialog tracked as open. Show replaces it and RemoveLoad destroys it, so a second
    /// Show closes the first without invoking that dialog's callback.
    /// </summary>
    public static GameObject _DialogGo;

    public UILabel _LabelMessage;
    public UILabel _LabelYes;
    public UILabel _LabelNo;

    public GameObject _ButtonYes;
    public GameObject _ButtonNo;
    public GameObject _ButtonCancel;

    public bool threeButton;

    /// <summary>
    /// Yes passes true and No passes false. Cancel passes false only when threeButton is off.
    /// </summary>
    public Action<bool> PressYes;

    void Awake()
    {
        UIEventListener.Get(_ButtonNo).onClick = (_go) =>
        {
            if (PressYes != null)
                PressYes(false);
            RemoveLoad();
        };

        UIEventListener.Get(_ButtonYes).onClick = (_go) =>
        {
            if (_DialogGo == gameObject)
                _DialogGo = null;
            if (PressYes != null)
                PressYes(true);
            Destroy(gameObject);
        };

        UIEventListener.Get(_ButtonCancel).onClick = (_go) =>
        {
            // In three-button mode Cancel closes the dialog without invoking the callback, so
            // callers can tell it apart from an explicit No.
            if (!threeButton && PressYes != null)
                PressYes(false);
            RemoveLoad();
        };
    }

    public static Dialog Show(string msg, string labelYes = "确定", string labelNo = "取消", Action<bool> press = null, bool threeButton = false)
    {
        var obj = Resources.Load(@"Prefabs/Dialog/Dialog") as GameObject;
        var dialogGo = Instantiate(obj) as GameObject;
        if (_DialogGo != null)
            DestroyImmediate(_DialogGo);
        _DialogGo = dialogGo;
        dialogGo.transform.parent = GameObject.Find("UI Root").transform;
        dialogGo.transform.localPosition = Vector3.zero;
        dialogGo.transform.localScale = Vector3.one;
        NGUITools.SetActive(dialogGo, true);

        var go = dialogGo.GetComponent<Dialog>();
        go._LabelMessage.text = msg;
        go.StartCoroutine(ToastAnimation(dialogGo));

        go.PressYes = press;
        go._LabelYes.text = labelYes;
        go._LabelNo.text = labelNo;

        go.threeButton = threeButton;

        // Three buttons show No and move Yes left to make room. Otherwise No is hidden and Yes is
        // centred at x 0.
        if (threeButton)
        {
            go._ButtonNo.SetActive(true);
            go._ButtonYes.transform.localPosition = new Vector3(-130, -127, 0);
        }
        else
        {
            go._ButtonNo.SetActive(false);
            go._ButtonYes.transform.localPosition = new Vector3(0, -127, 0);
        }

        return go;
    }

    public static IEnumerator ToastAnimation(GameObject go)
    {
        TweenScale.Begin(go, 0f, new Vector3(1, 1, 1));
        yield return null;
    }

    public static void RemoveLoad()
    {
        Destroy(_DialogGo);
    }


}
