// The Main scene's pages of the cup, the league and the leaderboards.
using UnityEngine;

public static partial class Scenes
{
    static partial void CompetitionPages(GameObject main)
    {
        CupPage(main);
        LeaguePage(main);
        LeaderboardPage(main);
    }

    // ---- the cup ----
    //
    // UI Root/Main/Cup              hidden; HomeCtor.cs:360,487 UISwitch(..., "Cup", "Main"); the views'
    //                               goPa (CupMainView.cs:18, CupJoinView.cs:21)
    //   back                        GameObject.Find("back") in each view's OnEnable (CupMainView.cs:64,
    //                               CupJoinView.cs:30, CupResultView.cs:16, CupCheckView.cs:56,
    //                               CupHistoryView.cs:36): one button shared by the five
    //   Main [CupMainView]          shown with the page; CupJoinView.cs:205 Cup/Main
    //     cup0 .. cup2              CupMainView.cs:37 GameObject.Find("cup" + i); their historyBtn, cupBtn,
    //                               teamLogo, teamNameTxt, fightPointTxt created where looked up
    //   Join [CupJoinView]          hidden; CupMainView._CupJoinView, the sign-up
    //     adjustBtn, joinBtn, isJoin  CupJoinView.cs:23-25 GameObject.Find
    //     players [FightFormationCom]  CupJoinView.cs:35, no ChangePlayer behind it
    //   History [CupHistoryView]    hidden; CupMainView._CupHistoryView
    //     btn/btn0 .. btn3          CupHistoryView.cs:20 GameObject.Find("btn" + i), :55 FindChild("btn/btn" + id);
    //                               before Result, so that a hidden tab is found before the bracket's btn<i>
    //     cup0 .. cup2              CupHistoryView.cs:71; teamItem<n>, playerItem<n> created where
    //                               Tools.showReward looks them up
    //   Result [CupResultView]      hidden; CupMainView._CupResultView, CupCheckView.cs:94 Cup/Result
    //     infoTxt, championTxt      CupResultView.cs:21,28 GameObject.Find
    //     group16, group8, group4, group2  CupResultView.cs:60 GameObject.Find("group" + num); their
    //                               socre/socre<i>, btn/btn<i>, team/team<i> created where looked up
    //   Check [CupCheckView]        hidden; CupResultView.cs:18 Cup/Check, the match and its replay
    //     playback_btn              CupCheckView.cs:59 GameObject.Find
    static void CupPage(GameObject main)
    {
        var cup = Path(main, "Cup", false);
        Path(cup, "back", true);

        var mainView = Path(cup, "Main", true).AddComponent<CupMainView>();
        for (int i = 0; i < 3; i++)
            Path(mainView.gameObject, "cup" + i, true);

        var joinGo = Path(cup, "Join", false);
        var join = joinGo.AddComponent<CupJoinView>();
        Path(joinGo, "adjustBtn", true);
        Path(joinGo, "joinBtn", true);
        Path(joinGo, "isJoin", true);
        var players = Path(joinGo, "players", true).AddComponent<FightFormationCom>();
        Wire(players, ref players._ChangePlayer, null);

        var historyGo = Path(cup, "History", false);
        var history = historyGo.AddComponent<CupHistoryView>();
        for (int i = 0; i < 4; i++)
            Path(historyGo, "btn/btn" + i, true);

        var resultGo = Path(cup, "Result", false);
        var result = resultGo.AddComponent<CupResultView>();
        Path(resultGo, "infoTxt", true);
        Path(resultGo, "championTxt", true);
        foreach (var n in new[] { 16, 8, 4, 2 })
            Path(resultGo, "group" + n, true);

        var checkGo = Path(cup, "Check", false);
        var check = checkGo.AddComponent<CupCheckView>();
        Path(checkGo, "playback_btn", true);

        Wire(mainView, ref mainView._CupJoinView, join);
        Wire(mainView, ref mainView._CupHistoryView, history);
        Wire(mainView, ref mainView._CupResultView, result);
        Wire(history, ref history._CupMainView, mainView);
        Wire(result, ref result._CupMainView, mainView);
        Wire(result, ref result._CupCheckView, check);
    }

    // ---- the league ----
    //
    // UI Root/Main/League           hidden; HomeCtor.cs:171 UISwitch(..., "League", "Main"), and again after
    //                               the league's match (LeagueMain.cs:205 HomeCtor.openPage = "League")
    //   back                        GameObject.Find("back") in LeagueEnter.cs:19, LeagueMain.cs:45,
    //                               LeagueScore.cs:25, LeagueInfo.cs:33, FriendsInfo.cs:45: shared
    //   Enter [LeagueEnter]         shown with the page: the season summary (dynamic/OK, info, pao)
    //     dynamic/shengji           hidden; LeagueEnter.cs:37 shows it for a promotion
    //   Main [LeagueMain]           hidden; LeagueEnter.cs:67,75 League/Main: the fixtures
    //   Score [LeagueScore]         hidden; LeagueMain.cs:65 League/Score: the table
    //   Info [LeagueInfo]           hidden; LeagueScore.cs:27 League/Info: a rival's fixtures
    //     (each of the three: Scroll View/UIGrid, its UIGrid, LeagueMain.cs:41 GameObject.Find("Scroll View");
    //     Scroll Bar, LeagueMain.cs:42; the row template _ItemModel made for the null field)
    //   FriendInfo [FriendsInfo]    hidden; LeagueInfo.cs:35, a rival's team (LeagueInfo.cs:112-127)
    //   DialogHelp [LeagueHelp]     hidden; LeagueMain.cs:252
    //     ButtonCancel              LeagueHelp.cs:12 GameObject.Find
    static void LeaguePage(GameObject main)
    {
        var league = Path(main, "League", false);
        Path(league, "back", true);

        var enter = Path(league, "Enter", true);
        enter.AddComponent<LeagueEnter>();
        Path(enter, "dynamic/shengji", false);

        var mainGo = Path(league, "Main", false);
        var mainView = mainGo.AddComponent<LeagueMain>();
        Wire(mainView, ref mainView.UIGrid, LeagueList(mainGo));

        var scoreGo = Path(league, "Score", false);
        var score = scoreGo.AddComponent<LeagueScore>();
        Wire(score, ref score.UIGrid, LeagueList(scoreGo));

        var infoGo = Path(league, "Info", false);
        var info = infoGo.AddComponent<LeagueInfo>();
        Wire(info, ref info.UIGrid, LeagueList(infoGo));

        TeamInfo(Path(league, "FriendInfo", false));

        var help = Path(league, "DialogHelp", false);
        help.AddComponent<LeagueHelp>();
        Path(help, "ButtonCancel", true);
    }

    /// <summary>A league list's Scroll View/UIGrid (returned) and Scroll Bar under page.</summary>
    static Transform LeagueList(GameObject page)
    {
        Path(page, "Scroll Bar", true);
        return Path(page, "Scroll View/UIGrid", true).transform;
    }

    /// <summary>
    /// A FriendsInfo (a team looked up with lookFriend) on go, as the friends page's: no alliance
    /// behind it; CardLeft's eleven cards (FriendsInfo.cs:41); FC's layouts by formation name,
    /// 442/<position> (CardBox.SetData, ChangePlayerView.cs:554-568), no ChangePlayer behind it.
    /// </summary>
    static void TeamInfo(GameObject go)
    {
        var info = go.AddComponent<FriendsInfo>();
        Wire(info, ref info._StarCraftView, null);
        for (int i = 1; i <= 11; i++)
            Path(go, "CardLeft/Card" + i, true);
        var fc = info.FC;
        Wire(fc, ref fc._ChangePlayer, null);
        foreach (var pos in new[] { "LST", "RST", "LSMF", "LDMF", "RDMF", "RSMF", "LSB", "LCB", "RCB", "RSB", "GK" })
            Path(fc.gameObject, "442/" + pos, true);
    }

    // ---- the leaderboards ----
    //
    // UI Root/Main/Leaderboard [LeaderboardView]  hidden; HomeCtor.cs:370 UISwitch(..., "Leaderboard", "Main")
    //                               from the hall's 排行榜 button (MainHallView.Qualifying)
    //   _MainPage                   LeaderboardView._MainPage (made for the null field): the boards
    //                               (LeaderBoardView.cs:75-103: Labels/prompt, Buttons/BackButton, ...)
    //     Buttons/RButton/球队等级榜, 球队战力榜, 主角战力榜  the tabs, paired by order with
    //     Buttons/TopButton/UIScroll/item0 .. item2   (Scrollbar, UIScroll/Group), the first shown
    //     Buttons/TopButton/Item1   hidden: the row template (LeaderBoardView.cs:81)
    //     Buttons/TopButton/TopItem/myPop  the player's own row (LeaderBoardView.cs:82)
    //   FriendInfo [FriendsInfo]    hidden; LeaderBoardView.cs:24, the team of a row
    //     back                      FriendsInfo.cs:45 GameObject.Find("back")
    static void LeaderboardPage(GameObject main)
    {
        var page = Path(main, "Leaderboard", false);
        var board = page.AddComponent<LeaderboardView>();
        string[] tabs = { "球队等级榜", "球队战力榜", "主角战力榜" };
        for (int i = 0; i < tabs.Length; i++)
        {
            Path(board._MainPage, "Buttons/RButton/" + tabs[i], true);
            Path(board._MainPage, "Buttons/TopButton/UIScroll/item" + i + "/Scrollbar", i == 0);
            Path(board._MainPage, "Buttons/TopButton/UIScroll/item" + i + "/UIScroll/Group", i == 0);
        }
        Path(board._MainPage, "Buttons/TopButton/Item1", false);

        var info = Path(page, "FriendInfo", false);
        TeamInfo(info);
        Path(info, "back", true);
    }
}
