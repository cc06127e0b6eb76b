// The Main scene's pages of the events and gift codes and "get stronger".
using UnityEngine;

public static partial class Scenes
{
    // UI Root/Main/Activity [ActivityView]  hidden; HomeCtor.cs:116 UISwitch(..., "Activity", "Main")
    //                               (the hall's Day7 and Messages buttons, HomeCtor.cs:55,61)
    //   (frame/back, frame/btn/btn0..btn6, frame/titlePic, frame/time: created where
    //   ActivityView.cs:23,83,136-137 looks them up)
    //   FirstRecharge [FirstRechargeView]  hidden; the panel of type 1 (ActivityView.cs:151)
    //   CumulativeRecharge [CumulativeRechargeView]  hidden; type 2 (ActivityView.cs:159)
    //     Scroll View/UIGrid        CumulativeRechargeView.cs:21 GameObject.Find("Scroll View");
    //                               CumulativeRechargeView.UIGrid
    //     Scroll Bar                CumulativeRechargeView.cs:22
    //   ContinuityLogin [ContinuityLoginView]  hidden; type 3 (ActivityView.cs:165)
    //     Scroll View/UIGrid, Scroll Bar  ContinuityLoginView.cs:21-22; ContinuityLoginView.UIGrid
    //   Exchange [ActivityExchangeView]  hidden; type 4 (ActivityView.cs:172)
    //     Pop [ActivityExchangePopView]  hidden; ActivityExchangeView.cs:10, opened by btn
    //       Scroll View/UIGrid, Scroll Bar  ActivityExchangePopView.cs:17-18; ActivityExchangePopView.UIGrid
    //   PopReward [StarPopRewardView]  hidden; ContinuityLoginView.cs:18 (transform.parent) and
    //                               ActivityExchangePopView.cs:16 (transform.parent.parent)
    // UI Root/Main/ActivationCode [ActivationCodeView]
    //                               hidden; HomeCtor.cs:454 shows it over the hall (the hall's
    //                               ExchangeCode button)
    //   (dynamic/NickName, ecBtn, back: created where ActivationCodeView.cs:12-17 looks them up)
    //   PopReward [StarPopRewardView]  hidden; ActivationCodeView.cs:19
    //   ActivationCodeView._PlayerInfoBar: the hall's bar, which stays under the page
    // UI Root/Main/BeStrong [BeStrongView]  hidden; HomeCtor.cs:325 UISwitch(..., "BeStrong", "Main")
    //                               (the hall's CupWinner button)
    //   dynamic/Scroll/Scroll View  BeStrongView.cs:13 GameObject.Find("Scroll View"); the five
    //                               items' bars and go buttons under UIGrid (BeStrongView.cs:22-40,97-106)
    //   dynamic/Scroll/Scroll Bar   BeStrongView.cs:14
    //   (dynamic/back, dynamic/fightNum [FightNum]: created where BeStrongView.cs:17,46 looks them up)
    // The reward popups are type 0 (StarPopRewardView.type): their _StarCraftView is left unset.
    static partial void EventPages(GameObject main)
    {
        var activity = Path(main, "Activity", false);
        activity.AddComponent<ActivityView>();
        Path(activity, "FirstRecharge", false).AddComponent<FirstRechargeView>();
        var cumulativePage = Path(activity, "CumulativeRecharge", false);
        var cumulative = cumulativePage.AddComponent<CumulativeRechargeView>();
        Wire(cumulative, ref cumulative.UIGrid, Path(cumulativePage, "Scroll View/UIGrid", true).transform);
        Path(cumulativePage, "Scroll Bar", true);
        var loginPage = Path(activity, "ContinuityLogin", false);
        var login = loginPage.AddComponent<ContinuityLoginView>();
        Wire(login, ref login.UIGrid, Path(loginPage, "Scroll View/UIGrid", true).transform);
        Path(loginPage, "Scroll Bar", true);
        var exchange = Path(activity, "Exchange", false);
        exchange.AddComponent<ActivityExchangeView>();
        var popPage = Path(exchange, "Pop", false);
        var pop = popPage.AddComponent<ActivityExchangePopView>();
        Wire(pop, ref pop.UIGrid, Path(popPage, "Scroll View/UIGrid", true).transform);
        Path(popPage, "Scroll Bar", true);
        RewardPopup(activity);

        var code = Path(main, "ActivationCode", false);
        var codeView = code.AddComponent<ActivationCodeView>();
        Wire(codeView, ref codeView._PlayerInfoBar, main.transform.Find("MainHall/PlayerInfoBar").GetComponent<PlayerInfoBar>());
        RewardPopup(code);

        var strong = Path(main, "BeStrong", false);
        strong.AddComponent<BeStrongView>();
        Path(strong, "dynamic/Scroll/Scroll View", true);
        Path(strong, "dynamic/Scroll/Scroll Bar", true);
    }

    /// <summary>The hidden reward popup "PopReward" under page.</summary>
    static void RewardPopup(GameObject page)
    {
        var popup = Path(page, "PopReward", false).AddComponent<StarPopRewardView>();
        Wire(popup, ref popup._StarCraftView, null);
    }
}
