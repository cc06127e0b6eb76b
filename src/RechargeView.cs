/*
 * Shows the recharge screen: the current balance, the exchange rate and six purchase entries from
 * PlayerData.rechargeListResp. A purchase runs in three steps: an order request to the server,
 * native payment, then a server check. A buy click stores its entry in reRmb, requests an order,
 * then calls AndroidSDK.Pay with PlayerData.orderId; the payment result string goes to
 * rechargeCheck, which asks the server to confirm and branches on PlayerData.rechargeState. reRmb
 * is shared by all later callbacks, so a newer click replaces it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RechargeView : MonoBehaviour
{
    [HideInInspector]
    public UILabel rmbTxt, rateTxt;
    /// <summary>
    /// Entry for the purchase in progress; it is set before any request so the callbacks can show
    /// getNum plus giveNum and report the price.
    /// </summary>
    RechargeData reRmb;
    StarPopRewardView _PopRewardView;
    /// <summary>
    /// Static, so code outside this view can set it; it is cleared when the reward popup opens, so
    /// the popup shows once per setting.
    /// </summary>
    public static bool ifFirstRechargeReward = false;

    void Awake()
    {
        // Found by global name, so an object named "back" must exist when Awake runs.
        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = backHandle;
        rmbTxt = transform.FindChild("dynamic/rmbTxt").GetComponent<UILabel>();
        rateTxt = transform.FindChild("dynamic/rateTxt").GetComponent<UILabel>();

        _PopRewardView = transform.FindChild("PopReward").GetComponent<StarPopRewardView>();
    }


    void OnEnable()
    {

        RechargeListResp rechargeListResp = PlayerData.rechargeListResp;

        rmbTxt.text = "" + PlayerData.roleInfo.rmb;
        rateTxt.text = "兑换比例 1:" + rechargeListResp.rate;

        // Fixed at six, so rechargeList must hold at least six entries and children
        // "dynamic/item0" to "dynamic/item5" must exist; the handlers parse these names back into
        // indices.
        for (int i = 0; i < 6; i++)
        {
            RechargeData rechargeData = rechargeListResp.rechargeList[i];
            Transform uiTransform = transform.FindChild("dynamic/item" + i);
            UILabel numTxt = uiTransform.FindChild("numTxt").GetComponent<UILabel>();
            UILabel infoTxt = uiTransform.FindChild("infoTxt").GetComponent<UILabel>();
            UILabel buyBtnLabel = uiTransform.FindChild("BuyBtn/Label").GetComponent<UILabel>();
            GameObject buyBtn = uiTransform.FindChild("BuyBtn").gameObject;
            numTxt.text = "×" + rechargeData.getNum;
            // rmb is stored in hundredths, and dividing by 100.0 keeps the fraction, e.g. 600
            // shows "¥ 6元" and 650 shows "¥ 6.5元".
            buyBtnLabel.text = "¥ " + (rechargeData.rmb / 100.0) + "元";
            if (rechargeData.giveNum > 0)
            {
                infoTxt.text = "赠送" + rechargeData.giveNum + "宝石";
            }
            else
            {
                infoTxt.text = "";
            }
            UIEventListener.Get(buyBtn).onClick = rechargeHandle;
        }
    }

    void rechargeQQHandle(GameObject obj)
    {
        // The button's parent is named "itemN", so dropping the first four characters leaves N.
        int index = int.Parse(obj.transform.parent.name.Substring(4));
        RechargeData rechargeData = PlayerData.rechargeListResp.rechargeList[index];
        reRmb = rechargeData;
        AndroidSDK.Pay("",reRmb.rmb, rechargeQQCheck, "1");
    }

    // 腾讯接口
    void rechargeQQCheck(string s)
    {
        if (s == "成功")
        {
            RechargeCheckQQReq rechargeReq = new RechargeCheckQQReq();
            rechargeReq.name = "rechargeCheckQQ";

            List<object> reqList = new List<object>();
            reqList.Add(rechargeReq);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                if (PlayerData.rechargeState > 0)
                {
                    // The amount shown adds the base and bonus counts, e.g. getNum 60 and giveNum
                    // 6 show 66.
                    int getNum = reRmb.getNum + reRmb.giveNum;
                    Dialog.Show("已成功充值[ffff00]" + getNum + "[-]宝石,您的元宝余额为[ffff00]" + PlayerData.roleInfo.rmb + "[-]!", "确定", "", (bool b) =>
                    {
                        if (ifFirstRechargeReward)
                        {
                            ifFirstRechargeReward = false;
                            NGUITools.SetActive(_PopRewardView.gameObject, true);
                        }
                    }, false);
                    Umeng.GA.Pay(reRmb.rmb / 100.0, Umeng.GA.PaySource.平台渠道, getNum);
                }
                else if (PlayerData.rechargeState == 0)
                {
                    // A zero state means the payment is not settled yet, so the check is sent
                    // again through rechargeCheck.
                    rechargeCheck("成功");
                }
                else if (PlayerData.rechargeState < 0)
                {
                    Dialog.Show("充值失败 请重试!", "确定", "取消", null, false);
                }
            }, false, true);


        }
        else
        {
            switch (s)
            {
                case "取消":
                    break;
                case "支付失败":
                    Dialog.Show("充值失败 请重试!", "确定", "取消", null, false);
                    break;

                case "未知":
                    break;
            }
        }
    }

    void rechargeHandle(GameObject obj)
    {
        // BuyBtn is a child of "itemN", so the parent name gives the index into rechargeList.
        int index = int.Parse(obj.transform.parent.name.Substring(4));
        RechargeData rechargeData = PlayerData.rechargeListResp.rechargeList[index];
        reRmb = rechargeData;

        RechargeOrderReq rechargeReq = new RechargeOrderReq();
        rechargeReq.name = "rechargeOrder";
        rechargeReq.rmb = rechargeData.rmb;
        rechargeReq.id = rechargeData.id;
        // The order request carries the token returned by AndroidSDK.GetTXToken.
        rechargeReq.args = AndroidSDK.GetTXToken();

        List<object> reqList = new List<object>();
        reqList.Add(rechargeReq);
        NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
        {
            // Payment starts only when AndroidSDK.jo is non-null; otherwise the order request
            // finishes with no payment step.
            if (AndroidSDK.jo != null)
            {
                // Uses the orderId held in PlayerData after the order response and routes the
                // result string to rechargeCheck; the last argument is the base gem count as text.
                AndroidSDK.Pay(PlayerData.orderId, reRmb.rmb,rechargeCheck, "" + reRmb.getNum);
            }
        }, false, true);
    }

    void rechargeCheck(string s)
    {
        // Only "成功" starts the server check; "支付失败" shows a retry dialog, and "取消", "未知" or any
        // other string does nothing.
        if (s == "成功")
        {
            RechargeCheckReq rechargeReq = new RechargeCheckReq();
            rechargeReq.name = "rechargeCheck";
            rechargeReq.orderId = PlayerData.orderId;
            
            List<object> reqList = new List<object>();
            reqList.Add(rechargeReq);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                // rechargeState is read after the response: above zero is success, zero re-sends
                // the check, and below zero shows the failure dialog.
                if (PlayerData.rechargeState > 0)
                {
                    int getNum = reRmb.getNum + reRmb.giveNum;
                    // The first-recharge reward popup opens only once this dialog is closed, and
                    // only while the static flag is still set.
                    Dialog.Show("已成功充值[ffff00]" + getNum + "[-]宝石,您的元宝余额为[ffff00]" + PlayerData.roleInfo.rmb + "[-]!", "确定", "", (bool b) =>
                    {
                        if (ifFirstRechargeReward)
                        {
                            ifFirstRechargeReward = false;
                            NGUITools.SetActive(_PopRewardView.gameObject, true);
                        }
                    }, false);
                    // Reports the payment in whole currency units, rmb/100.0, together with the
                    // total gem count.
                    Umeng.GA.Pay(reRmb.rmb / 100.0, Umeng.GA.PaySource.平台渠道, getNum);
                }
                else if (PlayerData.rechargeState == 0)
                {
                    // Re-sends the check for the same PlayerData.orderId, repeating until a
                    // response leaves a nonzero state.
                    rechargeCheck("成功");
                }
                else if (PlayerData.rechargeState < 0)
                {
                    Dialog.Show("充值失败 请重试!", "确定", "取消", null, false);
                }
            }, false, true);


        }
        else
        {
            switch (s)
            {
                case "取消":
                    break;
                case "支付失败":
                    Dialog.Show("充值失败 请重试!", "确定", "取消", null, false);
                    break;

                case "未知":
                    break;
            }
        }
    }
    void backHandle(GameObject obj)
    {
        // Leaves the screen through Tools.UISwitch, passing these two names.
        Tools.UISwitch(gameObject, "MainHall", "Main");
    }
}
