/*
 * Plays the friends list, friend info and friendly match, the mail tabs and the task pages from
 * the hall through GameProcess, checking labels, shown trees and PlayerData counts after each
 * step. The path constants build on each other, so Rows, MailRows and Daily are full prefixes for
 * grid rows. The last test skips the game process and feeds a reply straight to
 * DataFactory.Handle.
 */
using System.Linq;
using Xunit;

/// <summary>Friends and the friendly match, mail, tasks, played from the main hall.</summary>
public class SocialTests
{
    const string Friends = "UI Root/Main/Friends/";
    const string List = Friends + "FriendList/";
    const string Rows = List + "Scroll View/UIGrid/";
    const string Info = Friends + "FriendInfo/";
    const string Mail = "UI Root/Main/Mail/";
    const string MailRows = Mail + "Scroll View/UIGrid/";
    const string Task = "UI Root/Main/Task/";
    /// <summary>
    /// Daily points into the second scroll item's group, where the daily task rows sit once the
    /// daily tab is chosen.
    /// </summary>
    const string Daily = Task + "Buttons/TopButton/UIScroll/item1/UIScroll/Group/";


    [Fact]
    public void FriendsSearchAddDeleteAndView()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/Friends");
        // The count reads friends over the limit, 2 of 45 at the start.
        Assert.Equal("好友 2/45", game.Label(List + "friendNumTxt"));
        Assert.Equal("Northside Rovers", game.Label(Rows + "item1/ite/LName"));

        game.Run("type " + List + "Buttons/input/NickName Valley Athletic");
        // type fills the nickname field; the add button then sends the request, and the toast is
        // found in the show output of UI Root.
        Assert.Contains("好友请求已发送!", game.Run("click " + List + "Buttons/addBtn", "show UI Root"));

        // Deleting item1 needs the confirmation dialog; afterwards both the label and
        // friendResp.friends drop to one.
        game.Run("click " + Rows + "item1/bt1", "click UI Root/Dialog(Clone)/_ButtonYes");
        // After a delete the label ends with an NGUI [-] tag, so it is compared with the tag
        // included.
        Assert.Equal("好友 1/45[-]", game.Label(List + "friendNumTxt"));
        Assert.Equal(1, game.Get("PlayerData", "friendResp.friends.Count"));

        // On the push list, adding the first row changes its button caption to 已添加.
        game.Run("click " + List + "pushFriendBtn", "click " + Rows + "item0/bt1");
        Assert.Equal("已添加", game.Label(Rows + "item0/bt1/Tpow"));

        // bt2 on a friend row opens FriendInfo, whose labels show power 612, rank 37 and 5
        // friendly matches left.
        game.Run("click " + List + "friendBtn", "click " + Rows + "item0/bt2");
        var info = game.Run("show " + Info + "Labels");
        Assert.Contains("Pow  label=\"612\"", info);
        Assert.Contains("rank1  label=\"37\"", info);
        Assert.Contains("剩余切磋次数 [ffff00]5", info);
        Assert.Equal("Nick Shaw", game.Label(Info + "CardLeft/Card1/lName"));
        game.Run("click " + Friends + "back");
        Assert.Contains("friendNumTxt", game.Run("show " + List));
    }

    [Fact]
    public void FriendlyMatchComesBackToTheFriend()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/Friends", "click " + Rows + "item0/bt2",
            "click " + Info + "Buttons/FightButton", "wait 5");
        // The FightButton loads the Fight scene; the wait gives the level time to load before
        // loadedLevelName is read.
        Assert.Equal("Fight", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Contains("teamNameR  label=\"Harbour United\"", game.Run("show UI Root/Main/FightStart"));
        // The friend's eleven is weak (lookFriend.json): the match is won, and the win screen leads
        // back (a loss leads to the defeat screen's pages).
        game.PlayToResult();
        // After the result, go_btn returns to Main and to the same friend's info, where the
        // remaining count has dropped from 5 to 4 both on screen and in roleInfo.frFightNum.
        game.Run("wait 2", "click UI Root/Main/FightResult/dynamic/go_btn", "wait 3");
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Equal("剩余切磋次数 [ffff00]4", game.Label(Info + "Labels/remain"));
        Assert.Equal(4, game.Get("PlayerData", "roleInfo.frFightNum"));
        Assert.Contains("Pow  label=\"612\"", game.Run("show " + Info + "Labels"));
    }

    [Fact]
    public void MailClaimsAcceptsAFriendAndLinksToTheFriend()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/MailButton");
        // The mail text wraps the event name in NGUI colour tags, so the whole tagged string is
        // compared.
        Assert.Equal("成功参加[00d232]Opening Week[-]活动，获得活动奖励。", game.Label(MailRows + "item0/info"));
        Assert.DoesNotContain("new", game.Run("show " + Mail + "dynamic/Buttons/btn0"));

        // Claiming the first system mail pays 1000 money, 25000 + 1000 = 26000, and removes the
        // mail so the next one moves up to item0.
        game.Run("click " + MailRows + "item0/btnR");
        Assert.Equal("金钱 ×1000", game.Label(Mail + "PopReward/UIGrid/item0/item/txt"));
        Assert.Equal(26000, game.Get("PlayerData", "roleInfo.money"));
        game.Run("click " + Mail + "PopReward/back");
        Assert.Equal("Welcome to the stand-in server.", game.Label(MailRows + "item0/info"));

        // On the friends tab btnR accepts the request, the mail stays in mails.friends with its
        // caption changed, and a second click opens that friend's info.
        game.Run("click " + Mail + "dynamic/Buttons/btn3", "click " + MailRows + "item0/btnR");
        Assert.Equal(1, game.Get("PlayerData", "mails.friends.Count"));
        Assert.Equal("切磋一下", game.Label(MailRows + "item0/btnR/Tpow"));
        game.Run("click " + MailRows + "item0/btnR");
        Assert.Equal("612", game.Label(Info + "Labels/Pow"));
        // Two backs leave the friend info and then the friends list.
        game.Run("click " + Friends + "back", "click " + Friends + "back");

        // The alliance mail leads to the alliance.
        game.Run("click UI Root/Main/MainHall/MailButton", "click " + Mail + "dynamic/Buttons/btn4",
            "click " + MailRows + "item0/btnR", "show UI Root/Main/StarCraft");
    }

    [Fact]
    public void MailCupReplayComesBackToTheCupTabThenTheLadder()
    {
        using var game = GameProcess.InHall();
        // The first replay on the cup tab loads the Fight scene.
        game.Run("click UI Root/Main/MainHall/MailButton", "click " + Mail + "dynamic/Buttons/btn1", "click " + MailRows + "item0/btnR");
        Assert.Equal("Fight", game.Get("UnityEngine.Application", "loadedLevelName"));
        // Try returns errors as text containing error: instead of failing, so the loop waits in
        // 5-second steps, at most 120 rounds up to 600, until FightEnd exists.
        for (int t = 0; t < 600 && game.Try("show UI Root/Main/FightEnd").Contains("error:"); t += 5)
            game.Run("wait 5");
        game.Run("click UI Root/Main/FightEnd/dynamic/back_btn", "wait 3");

        // Back in Main the cup tab is shown, and its rows are the cup mails.
        Assert.Contains("btn1  sprite=\"phb24\"", game.Run("show " + Mail + "dynamic/Buttons"));
        Assert.Equal("比赛回放", game.Label(MailRows + "item0/btnR/Tpow"));
        Assert.Equal("", game.Get("HomeCtor", "openPage"));

        // The ladder tab's replay leads to the Rank page.
        game.Run("click " + Mail + "dynamic/Buttons/btn2", "click " + MailRows + "item0/btnR", "show UI Root/Main/Rank");
    }

    [Fact]
    public void TasksShowBothTabsAndClaimAReward()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Task");
        Assert.Equal("First win", game.Label(Task + "Buttons/TopButton/UIScroll/item0/UIScroll/Group/Item1(Clone)/ite/LName"));
        game.Run("click " + Task + "Buttons/RButton/每日任务");
        Assert.Contains("Tpow  label=\"[38d601]已达成[-]\"", game.Run("show " + Daily));

        // Claiming a finished daily task pays 20 exp and 500 money, taking money from 25000 to
        // 25500 and exp to 170.
        game.Run("click " + Daily + "Item1(Clone)#1/Round");
        var pop = game.Run("show " + Task + "PopReward");
        Assert.Contains("经验 ×20", pop);
        Assert.Contains("金钱 ×500", pop);
        Assert.Equal(25500, game.Get("PlayerData", "roleInfo.money"));
        Assert.Equal(170, game.Get("PlayerData", "roleInfo.exp"));
        Assert.Equal("Daily training", game.Label(Daily + "Item1(Clone)/ite/LName"));
        game.Run("click " + Task + "PopReward/back", "click " + Task + "Buttons/BackButton");
        // Once the reward is taken, the hall's Task button no longer contains anything named
        // Label.
        Assert.DoesNotContain("Label", game.Run("show UI Root/Main/MainHall/Buttons/BButton/Task"));
    }

    [Fact]
    public void MistakesShowTheGamesOwnMessages()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/Registry/_Page/Buttons/BackButton", "click UI Root/Main/MainHall/Buttons/LButton/Friends");
        // An empty name and an unknown name each get their own toast from the add button.
        Assert.Contains("请输入玩家名!", game.Run("click " + List + "Buttons/addBtn", "show UI Root"));
        game.Run("type " + List + "Buttons/input/NickName Nobody");
        Assert.Contains("无此用户,请检查用昵称!", game.Run("click " + List + "Buttons/addBtn", "show UI Root"));
        game.Run("click " + Friends + "back");

        // With bagLimit at 0 the mail reward cannot fit, so the limit dialog shows and both system
        // mails remain.
        game.SetRole("bagLimit", 0);
        game.Run("click UI Root/Main/MainHall/MailButton", "click " + MailRows + "item0/btnR");
        Assert.Equal("背包或替补球员已满，请整理后再试！", game.Label("UI Root/DialogLimit(Clone)/_LabelMessage"));
        Assert.Equal(2, game.Get("PlayerData", "mails.systems.Count"));
        game.Run("click UI Root/DialogLimit(Clone)/_ButtonCancel", "click " + Mail + "BackButton");

        // At level 9 the daily tab is refused with its level-10 message; at 12 it opens, and the
        // claim hits the zero bag limit, leaving money at 25000.
        game.SetRole("level", 9);
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Task");
        Assert.Contains("每日任务10级开启!", game.Run("click " + Task + "Buttons/RButton/每日任务", "show UI Root"));
        game.SetRole("level", 12);
        game.Run("click " + Task + "Buttons/RButton/每日任务", "click " + Daily + "Item1(Clone)#1/Round");
        Assert.Equal("背包或替补球员已满，请整理后再试！", game.Label("UI Root/DialogLimit(Clone)/_LabelMessage"));
        Assert.Equal(25000, game.Get("PlayerData", "roleInfo.money"));
    }

    [Fact]
    public void ChangedMailJoinsACategoryThatWasEmpty()
    {
        Fresh.Start();
        // The friends list starts as null, so the Changes result has to create it rather than add
        // to it.
        PlayerData.mails = new MailResp { friends = null };
        var reply = LitJson.JsonMapper.ToObject<Response>(
            "{\"code\":\"OK\",\"result\":[{\"name\":\"Changes\",\"response\":{\"mails\":{\"friends\":[{\"id\":\"f9\",\"state\":1,\"type\":1,\"param1\":\"Valley Athletic\"}]}}}]}");
        DataFactory.GetInstence().Handle(reply);
        // Single also fails if the mail were added more than once.
        Assert.Equal("f9", PlayerData.mails.friends.Single().id);
    }
}
