/*
 * Plays the star alliance screens through GameProcess: creating an alliance and its squad,
 * changing formation, players and stamina, raiding from the map, technology, ranking, summons and
 * the idle logout. InStarCraft opens the alliance from the hall for a given user and hands the
 * game to the caller's using, which disposes it. Name and Power read one slot of
 * starCraftResp.team.players, a dictionary keyed by position codes such as RST or LSB, through
 * dynamic. Star money starts at 3,000 for the user star, as the map, technology and summon tests
 * show.
 */
using System.Collections;
using System.Linq;
using Xunit;

/// <summary>
/// The star alliance, from the hall at level 25: the users "star" (an alliance), "starnew"
/// (eleven star friends, no alliance yet) and "starfew" (three star friends).
/// </summary>
public class StarCraftTests
{
    /// <summary>
    /// The prefix ends with a slash so child paths can be appended.
    /// </summary>
    const string S = "UI Root/Main/StarCraft/";

    static GameProcess InStarCraft(string user = "star")
    {
        var game = GameProcess.InHall(user);
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/InterstellarAlliance");
        return game;
    }

    [Fact]
    public void CreatingAnAllianceTakesTenStarFriendsAndFillsTheSquad()
    {
        // starfew has three star friends, fewer than ten, so creation is refused; its game is
        // disposed before starnew starts.
        using (var few = InStarCraft("starfew"))
            Assert.Contains("需要10个好友才能创建星际联盟!", few.Run("click " + S + "Create/CreateStar", "show UI Root"));

        using var game = InStarCraft("starnew");
        // arrowR changes the logo, the name is typed into NickName, and nextBtn leads to the squad
        // setup.
        game.Run("click " + S + "Create/CreateStar", "click " + S + "CreateLogo/dynamic/arrowR",
            "type " + S + "CreateLogo/NickName Nova Union", "click " + S + "CreateLogo/dynamic/nextBtn");
        Assert.Equal("Nova Union", game.Label(S + "CreateTeam/dynamic/nameTxt"));
        // Rigel stands in the first slot; the ten friends fill the others, one at a time.
        for (int slot = 2; slot <= 11; slot++)
            game.Run("click " + S + "CreateTeam/Scroll View/UIGrid/item0", "click " + S + "CreateTeam/CardLeft/L" + slot);
        Assert.Equal("Jay Quinn", game.Label(S + "CreateTeam/CardLeft/L11/lName"));
        // The eleventh friend takes Ada Vance's place through the popup; creating spends no change.
        game.Run("click " + S + "CreateTeam/Scroll View/UIGrid/item0", "click " + S + "CreateTeam/CardLeft/L2",
            "click " + S + "CreateTeam/TeamPop/dynamic/okBtn");
        Assert.Equal("Kit Ames", game.Label(S + "CreateTeam/CardLeft/L2/lName"));
        Assert.Equal("Ada Vance", game.Label(S + "CreateTeam/Scroll View/UIGrid/item0/lName"));

        game.Run("click " + S + "CreateTeam/Create/dynamic/CreateStar");
        Assert.Equal("Nova Union", game.Label(S + "PlayerInfoBar/Labels/TName"));
        Assert.Equal("Nova Union", game.Label(S + "Map/MapScroll/StarData/MyStar/info/nameTxt"));
        // In PlayerData the card placed in L2 is stored under the RST key.
        Assert.Equal("Kit Ames", Name(game, "RST"));
    }

    static string Name(GameProcess game, string slot)
    {
        // players is cast to the non-generic IDictionary and indexed by the slot code, and the
        // entry is read through dynamic.
        var players = (IDictionary)game.Get("PlayerData", "starCraftResp.team.players");
        dynamic p = players[slot];
        return p.name;
    }

    [Fact]
    public void ManagingTheSquadChangesFormationPlayerAndStamina()
    {
        using var game = InStarCraft();
        // btn1 opens squad management; C2 in the lineup list is 4-3-3, which is also saved to
        // starCraftResp.fmName.
        game.Run("click " + S + "MainMenu/dynamic/Btn/btn1",
            "click " + S + "CreateTeam/dynamic/Lineup", "click " + S + "CreateTeam/LineupList/Scroll/Line/C2");
        Assert.Equal("当前阵型 4-3-3", game.Label(S + "CreateTeam/dynamic/Lineup/Label"));
        Assert.Equal("4-3-3", game.Get("PlayerData", "starCraftResp.fmName"));

        // Lou Park comes on for Ada Vance: the day's one change is spent.
        game.Run("click " + S + "CreateTeam/Scroll View/UIGrid/item1", "click " + S + "CreateTeam/CardLeft/L2",
            "click " + S + "CreateTeam/TeamPop/dynamic/okBtn");
        Assert.Equal("Lou Park", game.Label(S + "CreateTeam/CardLeft/L2/lName"));
        Assert.Equal("Ada Vance", game.Label(S + "CreateTeam/Scroll View/UIGrid/item1/lName"));
        // One change leaves the counter at 0 of 4, so a second swap on L3 is refused with a toast.
        Assert.Equal("换阵次数0/4", game.Label(S + "CreateTeam/Admin/dynamic/numTxt"));
        Assert.Contains("今日换阵次数已用完!", game.Run("click " + S + "CreateTeam/Scroll View/UIGrid/item0",
            "click " + S + "CreateTeam/CardLeft/L3", "show UI Root"));

        // A stamina card: Eli Sato, worn out, gets 20 back.
        Assert.Equal("0", game.Label(S + "CreateTeam/CardLeft/L5/powerTxt"));
        // One recover card brings Eli Sato in L5 from 0 to 20 stamina, and ItemNum(18) reads 1
        // afterwards.
        game.Run("click " + S + "CreateTeam/Admin/dynamic/recoverBtn");
        Assert.Equal("20", game.Label(S + "CreateTeam/CardLeft/L5/powerTxt"));
        Assert.Equal(1, game.ItemNum(18));
    }


    [Fact]
    public void TheMapCollectsMoneyAndShowsARivalButATiredSquadCannotRaid()
    {
        using var game = InStarCraft();
        // MyStar holds 450 to collect; clicking it takes star money from 3,000 to 3,450 and
        // removes the money bubble.
        Assert.Equal("450", game.Label(S + "Map/MapScroll/StarData/MyStar/bg/money/txt"));
        game.Run("click " + S + "Map/MapScroll/StarData/MyStar");
        Assert.Equal("3,450", game.Label(S + "PlayerInfoBar/Labels/Money"));
        Assert.DoesNotContain("money", game.Run("show " + S + "Map/MapScroll/StarData/MyStar"));

        // Star3 costs 200 to raid, and with a worn-out squad the fight is refused while the Main
        // scene stays loaded.
        game.Run("click " + S + "Map/MapScroll/StarData/Star3");
        Assert.Equal("消耗星元：200", game.Label(S + "PopLook/Content/spendTxt"));
        Assert.Equal("特殊条件：敌方体力不减", game.Label(S + "PopLook/Content/ruleTxt"));
        Assert.Contains("球员体力不足 ， 请去球队管理恢复体力!", game.Run("click " + S + "PopLook/Content/FightButton", "show UI Root"));
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));

        // lookInfo shows the rival's lineup and power; backing out twice returns to the main menu,
        // whose btn1 is clickable again.
        game.Run("click " + S + "PopLook/Content/lookInfo");
        Assert.Equal("Orion", game.Label(S + "FriendsInfo/CardLeft/L1/lName"));
        Assert.Equal("520", game.Label(S + "FriendsInfo/Labels/Pow"));
        game.Run("click " + S + "back", "click " + S + "PopLook/back");
        Assert.Contains("btn1 [click]", game.Run("show " + S + "MainMenu"));
    }

    [Fact]
    public void ARestedSquadRaidsARivalAndComesBack()
    {
        using var game = InStarCraft();
        // Recovering stamina first is what lets the raid on Star3 start, unlike the refused one in
        // the map test.
        game.Run("click " + S + "MainMenu/dynamic/Btn/btn1", "click " + S + "CreateTeam/Admin/dynamic/recoverBtn", "click " + S + "back");
        // The match draws on the engine's random numbers; seed 7 is a win.
        game.Seed(7);
        // The seed is set before the click so the match draws from it from its first random
        // number.
        game.Run("click " + S + "Map/MapScroll/StarData/Star3", "click " + S + "PopLook/Content/FightButton", "wait 3");
        Assert.Equal(5, game.Get("PlayerData", "tempData.module"));
        Assert.Contains("teamNameL  label=\"Vega Union\"", game.Run("show UI Root/Main/FightStart"));
        game.PlayToResult();
        game.Run("wait 2", "click UI Root/Main/FightResult/dynamic/go_btn", "wait 3");

        // Back on the star map: Orion Works is gone, the loot and the new place are shown.
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        // Back on the map, star money reads 3,600 and the alliance rank reads 4.
        Assert.DoesNotContain("Orion Works", game.Run("show " + S + "Map"));
        Assert.Equal("3,600", game.Label(S + "PlayerInfoBar/Labels/Money"));
        Assert.Equal("联盟排名:4", game.Label(S + "PlayerInfoBar/Labels/rankTxt"));
        Assert.Equal(90, Power(game, "LSB"));
        Assert.Equal(100, Power(game, "LST"));
    }

    /// <summary>
    /// Reads the power field of one slot, the same way Name reads name.
    /// </summary>
    static int Power(GameProcess game, string slot)
    {
        var players = (IDictionary)game.Get("PlayerData", "starCraftResp.team.players");
        dynamic p = players[slot];
        return p.power;
    }

    [Fact]
    public void TechnologyUpgradesOneAtATimeAndUnlocksWhenDone()
    {
        using var game = InStarCraft();
        game.Run("click " + S + "MainMenu/dynamic/Btn/btn2");
        Assert.Equal("消耗星元:20", game.Label(S + "Science/rightContent/ScienceItem1/moneyTxt"));
        // Upgrading ScienceItem1 spends 20, taking 3,000 to 2,980, and starts a ten-minute timer
        // during which a second upgrade is refused.
        game.Run("click " + S + "Science/rightContent/ScienceItem1/levelBtn");
        Assert.Equal("2,980", game.Label(S + "PlayerInfoBar/Labels/Money"));
        Assert.Equal("剩余：0小时10分钟", game.Label(S + "Science/rightContent/ScienceItem1/timeTxt"));
        Assert.Contains("同时只能升级1个科技能!", game.Run("click " + S + "Science/rightContent/ScienceItem2/levelBtn", "show UI Root"));

        // Ten minutes on (a tap now and then keeps the idle logout away), the upgrade is fetched.
        for (int i = 0; i < 6; i++) game.Run("key Mouse0", "wait 100.5");
        Assert.Equal("LV.2", game.Label(S + "Science/rightContent/ScienceItem1/levelTxt"));
        Assert.Contains("levelBtn  sprite=\"升级\"", game.Run("show " + S + "Science/rightContent/ScienceItem2"));
    }

    [Fact]
    public void TheRankingShowsOurPlaceAndPaysItsRewardOnce()
    {
        using var game = InStarCraft();
        game.Run("click " + S + "MainMenu/dynamic/Btn/btn3");
        // Our place reads 3, with Orion Works shown at item1 of the list.
        Assert.Equal("3", game.Label(S + "Rank/downContent/rankingTxt"));
        Assert.Equal("Orion Works", game.Label(S + "Rank/Scroll View/UIGrid/item1/nameTxt"));
        // Taking the reward pays 1000 money, reaching 41000, and rewardStar loses its click so it
        // cannot be taken again.
        game.Run("click " + S + "Rank/downContent/rewardStar");
        Assert.Contains("金钱 ×1000", game.Run("show " + S + "PopReward"));
        Assert.Equal(41000, game.Get("PlayerData", "roleInfo.money"));
        Assert.DoesNotContain("[click]", game.Run("show " + S + "Rank/downContent/rewardStar"));
    }

    [Fact]
    public void ASummonCostsStarMoney()
    {
        using var game = InStarCraft();
        game.Run("click " + S + "MainMenu/dynamic/Btn/btn4");
        // card1 is refused outright; card0 is affordable once, leaving 600, which is below its
        // price, so the second try is refused.
        Assert.Contains("星元不足!", game.Run("click " + S + "Call/card1/callBtn", "show UI Root"));
        game.Run("click " + S + "Call/card0/callBtn");
        Assert.Equal("600", game.Label(S + "PlayerInfoBar/Labels/Money"));
        Assert.Equal("Nick Shaw", game.Label(S + "PopReward/UIGrid/item0/item/txt"));
        Assert.Contains("星元不足!", game.Run("click " + S + "Call/card0/callBtn", "show UI Root"));
    }

    [Fact]
    public void TheAllianceKeepsAliveAndLogsOutWhenIdle()
    {
        using var game = InStarCraft();
        // The keep-alive goes out at five minutes while the player keeps tapping.
        for (int i = 0; i < 3; i++) game.Run("key Mouse0", "wait 100.5");
        Assert.DoesNotContain("no data", game.Run("show UI Root"));
        // Two idle minutes: the game says goodbye and goes back to the hall.
        game.Run("wait 121");
        Assert.Equal("太长时间没操作了 重新进入星球世界吧!", game.Label("UI Root/Dialog(Clone)/_LabelMessage"));
        game.Run("click UI Root/Dialog(Clone)/_ButtonYes");
        Assert.Contains("InterstellarAlliance", game.Run("show UI Root/Main/MainHall"));
    }
}
