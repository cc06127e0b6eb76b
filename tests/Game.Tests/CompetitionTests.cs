/*
 * Plays the cup, the league and the leaderboards from the main hall, each test on the account
 * passed to InHall, whose data give the state under test. cupfan's team strength of 584,
 * cuprookie's level and leaguer's finished cup and season are the cases. PlayOut starts a match
 * and waits in five-second steps until the match or its replay reports the end, so the steps after
 * it see the end screens. The league test then reads the fixture list from PlayerData and works
 * out the expected points from the actual score, so it does not depend on who won.
 */
using System.Linq;
using Xunit;

/// <summary>The cup, the league, the leaderboards, played from the main hall.</summary>
public class CompetitionTests
{
    /// <summary>
    /// Page prefixes under the main UI root. Each ends in a slash so a child path can be appended.
    /// </summary>
    const string Cup = "UI Root/Main/Cup/";
    const string League = "UI Root/Main/League/";
    const string Board = "UI Root/Main/Leaderboard/";

    /// <summary>Plays the match on until it is over: the result reply (isAC) for a played match, the end for a replay.</summary>
    static void PlayOut(GameProcess game, bool replay)
    {
        game.Run("click UI Root/Main/FightStart/startFight");
        // The loop waits at most 600 seconds in steps of 5, so at most 120 waits. A replay reads
        // finished on the PlayerController instance's FightCtor, and a played match reads
        // PlayerData.isAC. If neither turns true, the loop just stops and the caller's asserts
        // decide.
        for (int t = 0; t < 600 && !(bool)game.Get(replay ? "PlayerController" : "PlayerData", replay ? "_thisInst._FightCtor.finished" : "isAC"); t += 5)
            game.Run("wait 5");
    }

    [Fact]
    public void CupSignUpTakesTheCupOfTheTeamsStrength()
    {
        // cupfan: level 15, a team of 584 (the 大众杯's band is below 3000).
        using var game = GameProcess.InHall("cupfan");
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Cup");
        Assert.Equal("Dock Rovers", game.Label(Cup + "Main/cup0/teamNameTxt"));
        // cup1 is above the team's strength of 584, so asking for it shows the low-strength toast
        // instead of the join page.
        game.Run("click " + Cup + "Main/cup1/cupBtn");
        Assert.Contains("您的战斗力太低了 请参加低级杯赛吧！", game.Run("show UI Root"));

        game.Run("click " + Cup + "Main/cup0/cupBtn");
        Assert.Equal("大众杯", game.Label(Cup + "Join/dynamic/cupNameTxt"));
        Assert.Equal("战斗力 584", game.Label(Cup + "Join/dynamic/leftInfo/fpTxt"));
        game.Run("click " + Cup + "Join/joinBtn");
        Assert.Contains("参与成功!", game.Run("show UI Root"));
        Assert.Equal("已参与", game.Label(Cup + "Join/joinBtn/text"));
        // After joining, the sign-up records the same 584 that the join page showed, and the join
        // button loses its click.
        Assert.Equal(584, game.Get("PlayerData", "cupData.cupMain.joinTeam.fightPoint"));
        Assert.DoesNotContain("joinBtn [click]", game.Run("show " + Cup + "Join"));
    }

    [Fact]
    public void CupSignUpBelowLevel15IsRefused()
    {
        // cuprookie's server has not finished a cup yet: the history is empty.
        using var game = GameProcess.InHall("cuprookie");
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Cup", "click " + Cup + "Main/cup0/cupBtn", "click " + Cup + "Join/joinBtn");
        Assert.Contains("您级别需要15级才能参与哦！", game.Run("show UI Root"));
        // The refused sign-up leaves joinTeam null.
        Assert.Null(game.Get("PlayerData", "cupData.cupMain.joinTeam"));
    }

    [Fact]
    public void CupHistoryBracketAndTheFinalsReplay()
    {
        // leaguer's cup has been played (state 3).
        using var game = GameProcess.InHall("leaguer");
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Cup", "click " + Cup + "Main/cup0/historyBtn", "click " + Cup + "History/btn/btn1");
        Assert.Equal("5月3日 晚场", game.Label(Cup + "History/btn/btn1/txt"));
        Assert.Equal("Canal Town", game.Label(Cup + "History/cup0/teamNameTxt"));
        // Only cup0 has a finished history here, so cup1 does not appear on the history page.
        Assert.DoesNotContain("cup1", game.Run("show " + Cup + "History"));

        game.Run("click " + Cup + "back", "click " + Cup + "Main/cup0/cupBtn");
        // With the cup already played, the cup button opens the bracket (Result) page instead of
        // the join page.
        Assert.Equal("大众杯 5月4日 上午场 晋级形势图", game.Label(Cup + "Result/infoTxt"));
        // Each round shows the teams that reached it, in bracket order.
        Assert.Equal("Brand City", game.Label(Cup + "Result/group8/team/team2/teamNameTxt"));
        Assert.Equal("Bridge Albion", game.Label(Cup + "Result/group2/team/team1/teamNameTxt"));
        Assert.Equal("Dock Rovers", game.Label(Cup + "Result/championTxt"));

        game.Run("click " + Cup + "Result/group2/btn/btn0");
        // The widget name socre is used as it stands. The 2:1 here matches the replay's end scores
        // checked below.
        Assert.Equal("2:1", game.Label(Cup + "Check/dynamic/socre"));
        Assert.Equal("Bridge Albion", game.Label(Cup + "Check/dynamic/rivalNameText"));
        game.Run("click " + Cup + "Check/playback_btn", "wait 3");
        // The playback loads the Fight scene within the three-second wait.
        Assert.Equal("Fight", game.Get("UnityEngine.Application", "loadedLevelName"));
        PlayOut(game, true);
        Assert.Equal(2, game.Get("PlayerController", "_thisInst._FightCtor.myScore"));
        Assert.Equal(1, game.Get("PlayerController", "_thisInst._FightCtor.rivalScore"));

        // Back in the hall the cup page opens on the bracket again.
        game.Run("click UI Root/Main/FightEnd/dynamic/back_btn", "wait 3");
        // The back button on the end screen returns to the Main scene, and the cup page reopens on
        // the bracket with the same champion.
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Contains("championTxt  label=\"Dock Rovers\"", game.Run("show " + Cup + "Result"));
    }

    [Fact]
    public void LeagueSeasonTableRivalAndTheDaysLastMatch()
    {
        using var game = GameProcess.InHall("leaguer");
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/League");
        Assert.Contains("恭喜你晋级[ffff00]乙级[-]联赛", game.Label(League + "Enter/dynamic/info"));
        game.Run("click " + League + "Enter/dynamic/OK");
        // The 17 points follow from the record: 5 wins × 3 + 2 draws × 1 + 2 losses × 0 = 17.
        Assert.Equal("[ff0000]胜[-] 5 [009fff]平[-] 2 [F08080]负[-] 2   [40a070]比赛积分[-] 17[1aa0d0] 比赛排名[-] 3", game.Label(League + "Main/dynamic/mid/infoTxt"));
        Assert.Equal("Dock Rovers", game.Label(League + "Main/dynamic/nextRound/nameTxt"));
        game.Run("click " + League + "Main/dynamic/btn/helpBtn", "click " + League + "DialogHelp/ButtonCancel");

        game.Run("click " + League + "Main/dynamic/btn/rankBtn");
        Assert.Equal("Brand City", game.Label(League + "Score/Scroll View/UIGrid/item2/nameTxt"));
        game.Run("click " + League + "Score/Scroll View/UIGrid/item0/infoBtn");
        Assert.Equal("[ffff00]乙级[-]联赛[ffff00]Quay Athletic[-]的比赛详情", game.Label(League + "Info/dynamic/roundTxt"));
        game.Run("click " + League + "Info/dynamic/infoBtn");
        Assert.Equal("612", game.Label(League + "FriendInfo/Labels/Pow"));
        // Three backs close Info, Score and the help route in turn, returning to the main league
        // page, where the next match can be started.
        game.Run("click " + League + "back", "click " + League + "back", "click " + League + "back");
        Assert.Contains("nextBtn [click]", game.Run("show " + League + "Main"));

        // The day's last match (module 6), then the page again: the score in, no match left.
        game.Run("click " + League + "Main/dynamic/nextRound/nextBtn", "wait 3");
        // Starting the day's last match sets tempData.module to 6 before the match plays out.
        Assert.Equal(6, game.Get("PlayerData", "tempData.module"));
        PlayOut(game, false);
        game.Run("wait 2", "click UI Root/Main/FightResult/dynamic/go_btn", "wait 3");
        var fixtures = (System.Collections.IList)game.Get("PlayerData", "leagueDataResp.leagueData");
        // The tenth fixture holds the score of the match just played, as a "home:away" string read
        // by reflection from its homeScore field.
        var score = (string)fixtures[9].GetType().GetField("homeScore").GetValue(fixtures[9]);
        var goals = score.Split(':').Select(int.Parse).ToArray();
        Assert.Equal(score, game.Label(League + "Main/Scroll View/UIGrid/item9/left/roundTxt"));
        // The expected points are 17 plus 3 for a win, 1 for a draw or 0 for a loss. For example,
        // "2:1" gives 20 and "1:1" gives 18.
        Assert.Equal(17 + (goals[0] > goals[1] ? 3 : goals[0] == goals[1] ? 1 : 0), game.Get("PlayerData", "leagueDataResp.score"));
        Assert.Equal("今日剩余场次 [ff0000]0", game.Label(League + "Main/dynamic/mid/remainTxt"));
        var page = game.Run("show " + League + "Main/dynamic");
        Assert.Contains("infoTip", page);
        // With no match left today, the page shows infoTip in place of the nextRound block.
        Assert.DoesNotContain("nextRound", page);
    }

    [Fact]
    public void LeaderboardRowShowsTheTeamAndItsBackStaysOnTheBoard()
    {
        using var game = GameProcess.InHall("leaguer");
        game.Run("click UI Root/Main/MainHall/Qualifying");
        const string Tops = Board + "_MainPage/Buttons/TopButton/";
        // The board opens on the team board, with the account's own row (Brand City) in the top
        // item.
        Assert.Equal("Brand City", game.Label(Tops + "TopItem/myPop/Tname"));
        Assert.Contains("Tname  label=\"Quay Athletic\"", game.Run("show " + Tops + "UIScroll/item0/UIScroll/Group/Item1(Clone)#1"));
        game.Run("click " + Board + "_MainPage/Buttons/RButton/主角战力榜");
        Assert.Equal("主角战力榜", game.Label(Tops + "TopItem/Rankname"));
        Assert.Contains("Tname  label=\"Cole Grant\"", game.Run("show " + Tops + "UIScroll/item2/UIScroll/Group/Item1(Clone)#2"));

        game.Run("click " + Tops + "UIScroll/item2/UIScroll/Group/Item1(Clone)#2");
        // Clicking the row opens that player's team page with its strength. The comment names the
        // data file it comes from.
        Assert.Equal("5870", game.Label(Board + "FriendInfo/Labels/Pow"));   // Cole Grant's own team (lookFriend.r2.json)
        // The team's back leaves the board showing, and the league's rival page stays shut: the
        // league then opens on its season summary.
        game.Run("click " + Board + "FriendInfo/back");
        Assert.DoesNotContain("FriendInfo", game.Run("show " + Board));
        game.Run("click " + Board + "_MainPage/Buttons/BackButton", "click UI Root/Main/MainHall/Buttons/BButton/League");
        var league = game.Run("show " + League);
        Assert.Contains("Enter", league);
        // Closing the board and opening the league shows its Enter summary, not the Info page.
        Assert.DoesNotContain("Info", league);
    }
}
