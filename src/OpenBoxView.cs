/*
 * Drives a three-card summon screen whose state lives in PlayerData.openBoxInfoResp. Cards 0 and 1
 * can be free on a timer, with a per-day count. Card 2 is always paid. showCard draws a card and
 * starts either a blink timer or a once-a-second countdown. The buttons pick a free or paid call,
 * callReq sends it, and the response updates counts and timers before a result popup opens. When a
 * popup's bc callback runs, both cards are redrawn. Every Invoke timer is cancelled on disable and
 * rebuilt on enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenBoxView : MonoBehaviour
{
    GameObject cardBtn0;
    GameObject cardBtn1;
    GameObject cardBtn2;

    UILabel timeTxt0;
    UILabel timeTxt1;

    public OpenBoxFlash _PopFlash10;
    public OpenBoxFlashOne _PopFlash1;

    public PlayerInfoBar _PlayerInfoBar;

    public GameObject flashCard1;
    public GameObject flashCard2;


    void Awake()
    {
        GameObject go = GameObject.Find("back");
        UIEventListener.Get(go).onClick = backHandle;

        cardBtn0 = transform.FindChild("card0/callBtn").gameObject;
        UIEventListener.Get(cardBtn0).onClick = btn0Handle;
        cardBtn1 = transform.FindChild("card1/callBtn").gameObject;
        UIEventListener.Get(cardBtn1).onClick = btn1Handle;
        cardBtn2 = transform.FindChild("card2/callBtn").gameObject;
        UIEventListener.Get(cardBtn2).onClick = btn2Handle;


        // Both popups share flashBc, so whichever popup runs its bc callback redraws the cards and
        // refreshes the info bar.
        _PopFlash10.bc = flashBc;
        _PopFlash1.bc = flashBc;
    }

    void OnEnable()
    {
        showCard(0);
        showCard(1);
    }


    /// <summary>
    /// The cost shown is 10 + i * 90, giving 10 for card 0 and 100 for card 1, which matches the
    /// thresholds in the button handlers.
    /// </summary>
    void showCard(int i)
    {
        // Stops any earlier blink for this card, so redrawing does not stack repeating timers.
        CancelInvoke("flashHandler" + i);
        OpenBoxData data = PlayerData.openBoxInfoResp.openBoxData[i];
        var t = transform.FindChild("card" + i + "/Content/txt1").GetComponent<UILabel>();
        var t2 = transform.FindChild("card" + i + "/Content/txt2").GetComponent<UILabel>();
        var icoGo = transform.FindChild("card" + i + "/Content/ico").gameObject;
        if (data.num == 0)
        {
            t.text = "消耗 [ffff00]" + (10 + i * 90) + "[-]";
            t2.text = "今日免费次数 [969696]0[-]";
            NGUITools.SetActive(icoGo, true);
        }
        else
        {
            if (data.time <= 0)
            {
                t.text = "[ff00ff]免费[-]";
                t2.text = "今日免费次数 [969696]" + data.num + "[-]";
                NGUITools.SetActive(icoGo, false);
                // Blinking is skipped while the guide is at step 2.
                if (PlayerData.getGuideResp.step != 2)
                {
                    InvokeRepeating("flashHandler" + i, 0f, 3f);
                }
            }
            else
            {
                t.text = "消耗 [ffff00]" + (10 + i * 90) + "[-]";
                t2.text = Tools.getTimeChinese(data.time) + " 后免费";
                NGUITools.SetActive(icoGo, true);
                // The countdown handlers write to this label, so it is stored per card.
                if (i == 0)
                {
                    timeTxt0 = t2;
                }
                else
                {
                    timeTxt1 = t2;
                }
                InvokeRepeating("timeHandler" + i, 0, 1f);
            }
        }
    }

    /// <summary>
    /// Repeats every 3 seconds and lights the highlight for 1 second of each cycle.
    /// </summary>
    void flashHandler0()
    {
        flashCard1.SetActive(true);
        Invoke("flashHandlerFalse0", 1f);
    }

    void flashHandler1()
    {
        flashCard2.SetActive(true);
        Invoke("flashHandlerFalse1", 1f);
    }

    void flashHandlerFalse0()
    {
        flashCard1.SetActive(false);
    }

    void flashHandlerFalse1()
    {
        flashCard2.SetActive(false);
    }

    /// <summary>
    /// The label shows the current time, and the time is then decremented in the shared data. For
    /// example, from 2 the label shows 2 and the time becomes 1. Next the label shows 1 and the
    /// time becomes 0, which stops the timer and redraws the card as free.
    /// </summary>
    void timeHandler0()
    {
        timeTxt0.text = Tools.getTimeChinese(PlayerData.openBoxInfoResp.openBoxData[0].time--) + " 后免费";
        if (PlayerData.openBoxInfoResp.openBoxData[0].time <= 0)
        {
            CancelInvoke("timeHandler0");
            showCard(0);
        }
    }

    void timeHandler1()
    {
        timeTxt1.text = Tools.getTimeChinese(PlayerData.openBoxInfoResp.openBoxData[1].time--) + " 后免费";
        if (PlayerData.openBoxInfoResp.openBoxData[1].time <= 0)
        {
            CancelInvoke("timeHandler1");
            showCard(1);
        }
    }

    /// <summary>
    /// Summon type is the card index plus one. A free call needs both a remaining count and an
    /// expired timer; otherwise at least 10 currency is needed, or a recharge dialog opens.
    /// </summary>
    void btn0Handle(GameObject go)
    {
        OpenBoxData data = PlayerData.openBoxInfoResp.openBoxData[0];
        if (data.num > 0 && data.time <= 0)
        {
            callReq(1, false);
        }
        else
        {
            if (PlayerData.roleInfo.rmb < 10)
            {
                Dialog.Show("宝石不足无法召唤，是否前往充值？", "确定", "取消", (value) =>
                {
                    if (value)
                    {
                        Tools.UISwitch(gameObject, "Recharge", "Main");
                    }
                }, false);
                return;
            }
            callReq(1, true);
        }
    }

    void btn1Handle(GameObject go)
    {
        OpenBoxData data = PlayerData.openBoxInfoResp.openBoxData[1];
        if (data.num > 0 && data.time <= 0)
        {
            callReq(2, false);
        }
        else
        {
            if (PlayerData.roleInfo.rmb < 100)
            {
                Dialog.Show("宝石不足无法召唤，是否前往充值？", "确定", "取消", (value) =>
                {
                    if (value)
                    {
                        Tools.UISwitch(gameObject, "Recharge", "Main");
                    }
                }, false);
                return;
            }
            callReq(2, true);
        }
    }

    /// <summary>
    /// The third card has no free path and needs 980 currency.
    /// </summary>
    void btn2Handle(GameObject go)
    {
        if (PlayerData.roleInfo.rmb < 980)
        {
            Dialog.Show("宝石不足无法召唤，是否前往充值？", "确定", "取消", (value) =>
            {
                if (value)
                {
                    Tools.UISwitch(gameObject, "Recharge", "Main");
                }
            }, false);
            return;
        }
        callReq(3, true);
    }

    void callReq(int type, bool isSpend=true)
    {
        // A full bag stops the call before any request or analytics event.
        if (Limit.BagFull())
        {
            DialogLimit.Show(gameObject, (v) => { });
            return;
        }
        OpenBoxCallReq req = new OpenBoxCallReq();
        req.name = "openBoxCall";
        req.type = type;
        req.isSpend = isSpend;
        // Paid calls report a buy and a use event with the item code and price for the type.
        if (isSpend)
        {
            switch (type)
            {
                case 1:
                    Umeng.GA.Buy("10003", 1, 10);
                    Umeng.GA.Use("10003", 1, 10);
                        break;
                case 2:
                        Umeng.GA.Buy("10004", 1, 100);
                        Umeng.GA.Use("10004", 1, 100);
                        break;
                case 3:
                        Umeng.GA.Buy("10005", 1, 980);
                        Umeng.GA.Use("10005", 1, 980);
                        break;
            }
        }

        List<object> list;
        // At guide step 2, the guide advance to step 3 is sent in the same batch as the call.
        if (PlayerData.getGuideResp.step == 2)
        {

            SetGuideReq req2 = new SetGuideReq();
            req2.name = "setGuide";
            req2.step = 3;
            list = new List<object> { req, req2 };
        }
        else
        {
            list = new List<object>() { req };
        }

        NetWorkBase.NetWorkFunc.Req(list, (data) =>
        {
            if (PlayerData.getGuideResp.step == 2)
            {
                PlayerData.getGuideResp.step = 3;
            }

            // A non-null reward means success. A paid call only refreshes the info bar, because
            // its card state is unchanged.
            if (PlayerData.openBoxCallResp.reward != null)
            {
                if (isSpend)
                {
                    _PlayerInfoBar.InitData();
                }
                else
                {
                    // The countdown ticks once per second, so type 1 waits 600 seconds and uses
                    // one free count. Type 2 waits 259200 seconds (72 hours) and keeps its count.
                    if (type == 1)
                    {
                        PlayerData.openBoxInfoResp.openBoxData[type - 1].num--;
                        PlayerData.openBoxInfoResp.openBoxData[type - 1].time = 600;
                    }
                    else
                    {
                        PlayerData.openBoxInfoResp.openBoxData[type - 1].time = 259200;

                    }
                    showCard(type - 1);
                }
                showFlash(type);
            }
            else
            {
                // The server refused the free call, so its remaining time replaces the local one
                // and the card restarts its countdown.
                Toast.Show("免费时间还没有到!");
                PlayerData.openBoxInfoResp.openBoxData[type - 1].time = PlayerData.openBoxCallResp.time;
                showCard(type - 1);
            }


        }, false, true);

    }

    void showFlash(int type)
    {

        // Both highlights are hidden and every timer is cancelled, including the countdowns. They
        // stay stopped until flashBc or OnEnable calls showCard again.
        flashHandlerFalse0();
        flashHandlerFalse1();
        CancelInvoke();


        if (type == 3)
        {
            NGUITools.SetActive(_PopFlash10.gameObject, true);
        }
        else
        {
            _PopFlash1.type = type;
            NGUITools.SetActive(_PopFlash1.gameObject, true);
        }
    }

    static System.Action<bool> vi;

    /// <summary>
    /// Runs as the popups' bc callback. It refreshes the currency bar and redraws both timed cards,
    /// which restarts their timers.
    /// </summary>
    void flashBc()
    {
        _PlayerInfoBar.InitData();
        showCard(0);
        showCard(1);
    }

    void backHandle(GameObject go)
    {
        Tools.UISwitch(this.gameObject, "MainHall", "Main");
    }

    /// <summary>
    /// Prevents countdowns and blinks from running while hidden; OnEnable rebuilds them from the
    /// stored times.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

}
