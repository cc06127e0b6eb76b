/*
 * Opens the money purchase dialog from its prefab under UI Root, first destroying whatever dialog
 * Dialog._DialogGo still holds so only one stays open. It then fills in the price and the
 * purchases left from PlayerData.roleInfo, and disables and greys the Yes button once none remain.
 */
using System;
using UnityEngine;

public class DialogBuyMoney : Dialog
{
    public UILabel _LabelMessage2;
    public UISprite _VIPLV;

    public static DialogBuyMoney Show(Action<bool> press = null, bool threeButton = false)
    {
        var prefab = Resources.Load("Prefabs/Dialog/DialogBuyMoney") as GameObject;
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

        var dialogYes = go.GetComponent<DialogBuyMoney>();

        dialogYes.StartCoroutine(ToastAnimation(go));
        dialogYes.PressYes = press;

        int vipCount = 3;
        // Price rises by 25 for each purchase already made today: buyMoney 0 costs 50, buyMoney 2
        // costs 100.
        dialogYes._LabelMessage.text = "花费[ffc600]" + (PlayerData.roleInfo.buyMoney * 25 + 50) + "[-]";
        if (PlayerData.roleInfo.vip > 0)
        {
            // The daily limit is a base of 3 plus the VIP table's moneyCount for the player's
            // level; VIP 0 gets only the base.
            vipCount += int.Parse(PlayerData.dataConfig.Vip["" + PlayerData.roleInfo.vip].moneyCount);
        }
        // Example: a VIP level whose moneyCount is 2 gives a limit of 5, and after 2 purchases
        // this reads 3/5.
        dialogYes._LabelMessage2.text = "今天剩余购买次数：" + (vipCount - PlayerData.roleInfo.buyMoney) + "/" + vipCount;
        dialogYes._VIPLV.spriteName = "s" + PlayerData.roleInfo.vip;
        dialogYes.threeButton = threeButton;

        // A zero duration makes TweenColor apply the colour at once, while the collider toggle
        // decides whether clicks reach the button.
        if (vipCount - PlayerData.roleInfo.buyMoney <= 0)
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
