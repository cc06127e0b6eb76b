/*
 * Follows the same flow as the money dialog, but for energy. It replaces any open dialog held in
 * Dialog._DialogGo, shows the price and remaining buys from buyEnergy and the VIP table's
 * energyCount, and locks the Yes button when the limit is reached.
 */
using System;
using UnityEngine;

public class DialogEnergy : Dialog
{
    public UILabel _LabelMessage2;
    public UISprite _VIPLV;
    public static DialogEnergy Show(Action<bool> press = null, bool threeButton = false)
    {
        var prefab = Resources.Load("Prefabs/Dialog/DialogEnergy") as GameObject;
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

        var dialogYes = go.GetComponent<DialogEnergy>();

        dialogYes.StartCoroutine(ToastAnimation(go));
        dialogYes.PressYes = press;

        int vipCount = 3;
        // Price steps up by 50 for every two purchases: buyEnergy 0 costs 50, 2 costs 100 and 4
        // costs 150.
        dialogYes._LabelMessage.text = "花费[ffc600]" + ((PlayerData.roleInfo.buyEnergy / 2 + 1) * 50) + "[-]";
        if (PlayerData.roleInfo.vip > 0)
        {
            // The daily limit is a base of 3 plus the VIP table's energyCount.
            vipCount += int.Parse(PlayerData.dataConfig.Vip["" + PlayerData.roleInfo.vip].energyCount);
        }
        dialogYes._LabelMessage2.text = "今天剩余购买次数：" + (vipCount - PlayerData.roleInfo.buyEnergy) + "/" + vipCount;
        dialogYes._VIPLV.spriteName = "s" + PlayerData.roleInfo.vip;
        dialogYes.threeButton = threeButton;

        // A zero or negative remaining count disables the collider so the button cannot be
        // pressed, and greys it instantly.
        if (vipCount - PlayerData.roleInfo.buyEnergy <= 0)
        {
            dialogYes._ButtonYes.collider.enabled = false;
            TweenColor.Begin(dialogYes._ButtonYes, 0f, Color.grey);
        }
        else
        {
            dialogYes._ButtonYes.collider.enabled = true;
            TweenColor.Begin(dialogYes._ButtonYes, 0f, Color.white);
        }
        return dialogYes;
    }
}
