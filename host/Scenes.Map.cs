// The campaign map with its stage and sweep pages and the ranked ladder: pages of the
// Main scene.
using UnityEngine;

public static partial class Scenes
{
    // ---- Main: the campaign map ----
    //
    // UI Root/Main
    //   GameMap [GameMapView]       hidden; HomeCtor.cs:266,273 UISwitch(..., "GameMap", "Main"), and
    //                               HomeCtor.InitData opens it again after a stage's match
    //                               (RaidsView.cs:246 HomeCtor.openPage = "GameMap")
    //     Buttons/LuckStar          GameMapView.cs:56, opens the luck point help:
    //     Buttons/GuideLuckStar     hidden; GameMapView.cs:50-54 (its Black closes it)
    //     Maps/M1 .. M10            GameMapView.cs:68,278 one chapter each (arrMapName), only the
    //                               current one shown (MapBox.ShowMap)
    //       c/C1 .. C3              GameMapView.cs:421-425: the stage slots, counted from c's children
    //         Oc [UISprite gk5]     GameMapView.cs:466,587: the stage button, its picture swapped
    //                               gk5/gk10 by the mode (SetPic); Oc/S1..S3 its stars (hidden,
    //                               GameMapView.cs:580)
    //         Lock                  GameMapView.cs:478, shown until the stage opens (SetOpen)
    //     Raids [RaidsView]         hidden; GameMapView._RaidsView, shown by RaidsView.Show
    //       Challenge               RaidsView._Challenge, the stage's challenge button, which the
    //                               guides find by name (FirstMapGuide.cs:59, TaskGuideAction.cs:116)
    //     PlayerInfoBar [PlayerInfoBar]  the map's resource bar, RewardView._playerInfoBar (refreshed
    //                               by RewardView.InitData, which RaidsView.cs:99 calls before the
    //                               sweep page first wakes: the bar is the page's, awake with it)
    //     Reward [RewardView]       hidden; GameMapView._RewardView, RaidsView._Reward: the sweep
    //       PopReward [StarPopRewardView]  hidden; RewardView._StarPopRewardView, shown after a sweep
    //                               (type 0: its _StarCraftView is left unset)
    //   (buttonBack, buttonL, buttonR, buttonChange/c1,c2, mapname, _LuckStar and the stage and sweep
    //   pages' labels and buttons: made for their fields or where the code looks them up)
    static partial void MapPages(GameObject main)
    {
        var page = Path(main, "GameMap", false);
        Path(page, "Buttons/GuideLuckStar", false);
        for (int m = 1; m <= 10; m++)
        {
            for (int c = 1; c <= 3; c++)
            {
                var slot = Path(page, "Maps/M" + m + "/c/C" + c, true);
                Path(slot, "Oc", true).AddComponent<UISprite>().spriteName = "gk5";
                for (int s = 1; s <= 3; s++)
                    Path(slot, "Oc/S" + s, false);
                Path(slot, "Lock", true);
            }
        }

        var raidsGo = Path(page, "Raids", false);
        var raids = Engine.AddComponent<RaidsView>(raidsGo, v => v._Challenge = Path(raidsGo, "Challenge", true));
        var bar = Path(page, "PlayerInfoBar", true).AddComponent<PlayerInfoBar>();
        var reward = Path(page, "Reward", false);
        var pop = Path(reward, "PopReward", false).AddComponent<StarPopRewardView>();
        Wire(pop, ref pop._StarCraftView, null);
        var rewardView = Engine.AddComponent<RewardView>(reward, v =>
        {
            v._RaidsView = raids;
            v._playerInfoBar = bar;
            v._StarPopRewardView = pop;
        });
        Wire(raids, ref raids._Reward, rewardView);
        Engine.AddComponent<GameMapView>(page, v =>
        {
            v._RaidsView = raids;
            v._RewardView = rewardView;
        });

        RankPage(main);
    }

    // ---- Main: the ranked ladder ----
    //
    // UI Root/Main
    //   Rank [RankView]             hidden; HomeCtor.cs:384 UISwitch(..., "Rank", "Main") from the hall's
    //                               Qualifying button (level 10, MainHallView.cs:188), and again after
    //                               a challenge's match (RankView.cs:536 HomeCtor.openPage = "Rank")
    //     _Page1                    RankView._Page1: the ladder (RankView.cs:81-95 Labels, Buttons)
    //       Buttons/TopButton/item1 .. item4   RankView.cs:182: one challenge row per child
    //       Dialog                  hidden; the rank reward (RankView.cs:94), item1..item3
    //       DialogHelp              hidden; the help (RankView.cs:95), Award/a1..a3 its reward icons (:368)
    //     _Page2                    hidden; RankView._Page2: the six player boards
    //       Buttons/RButton/进球榜 .. 扑救榜   RankView.cs:580-596, paired by order with
    //       Buttons/TopButton/UIScroll/item0 .. item5   (Scrollbar, UIScroll/Group), the first shown
    //       Buttons/TopButton/Item1 hidden: the row template (RankView.cs:568)
    static void RankPage(GameObject main)
    {
        var page = Path(main, "Rank", false);
        var rank = page.AddComponent<RankView>();
        var page1 = rank._Page1;
        for (int i = 1; i <= 4; i++)
            Path(page1, "Buttons/TopButton/item" + i, true);
        Path(page1, "Dialog", false);
        var help = Path(page1, "DialogHelp", false);
        for (int i = 1; i <= 3; i++)
            Path(help, "Award/a" + i, true);
        help.transform.Find("Award").gameObject.AddComponent<UITable>();

        var page2 = rank._Page2;
        page2.SetActive(false);
        string[] boards = { "进球榜", "助攻榜", "突破榜", "铲断榜", "拦截榜", "扑救榜" };
        for (int i = 0; i < boards.Length; i++)
        {
            Path(page2, "Buttons/RButton/" + boards[i], true).AddComponent<UISprite>();
            Path(page2, "Buttons/TopButton/UIScroll/item" + i + "/Scrollbar", i == 0);
            Path(page2, "Buttons/TopButton/UIScroll/item" + i + "/UIScroll/Group", i == 0).AddComponent<UITable>();
        }
        Path(page2, "Buttons/TopButton/Item1", false);
    }
}
