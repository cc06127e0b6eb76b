using System;
using UnityEngine;

/// <summary>
/// The "bag full" dialog. Yes ("去整理") reports true, leaves the screen parent and opens the
/// page to tidy up: the team page when the substitutes are full, else the bag. No reports false.
/// </summary>
public class DialogLimit : Dialog
{
    /// <summary>
    /// Only one dialog exists at a time: any open dialog is destroyed immediately before this one
    /// takes the shared slot.
    /// </summary>
    public static DialogLimit Show(GameObject parent, Action<bool> callback)
    {
        var prefab = Resources.Load("Prefabs/Dialog/DialogLimit") as GameObject;
        var go = Instantiate(prefab) as GameObject;
        if (Dialog._DialogGo != null)
        {
            DestroyImmediate(Dialog._DialogGo);
        }
        Dialog._DialogGo = go;
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        NGUITools.SetActive(go, true);

        var dialog = go.GetComponent<DialogLimit>();
        dialog.StartCoroutine(ToastAnimation(go));
        dialog._LabelMessage.text = Limit.FullMessage;
        dialog._LabelYes.text = "去整理";
        dialog._LabelNo.text = "取消";
        // Both buttons show, as Dialog does in three-button mode; the close button reports
        // nothing.
        dialog.threeButton = true;
        dialog._ButtonNo.SetActive(true);
        dialog._ButtonYes.transform.localPosition = new Vector3(-130, -127, 0);

        // The page is chosen before the callback runs, since the callback may change the screens.
        string page = Limit.bagPerson <= PlayerData.roleInfo.players.Count - PlayerData.playersFormation["11"].players.Count ? "ChangePlayer" : "Bag";
        dialog.PressYes = (v) =>
        {
            if (callback != null)
            {
                callback(v);
            }
            if (v)
            {
                Tools.UISwitch(parent, page, "Main");
            }
        };
        return dialog;
    }
}
