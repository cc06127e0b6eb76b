/*
 * Plays the campaign map, stage sweeps and the ranked ladder through GameProcess host commands,
 * and checks one equipment sum directly on game types. Before each match the engine's Random is
 * seeded with 7, and the counts asserted afterwards (energy, money, tickets, tries, gems) follow
 * from the data the server returns for the users "demo", "veteran" and "rookie". AtSweep is shared
 * setup that leaves veteran on the sweep page of stage 1-1. SweepSpendsATicketAndEnergy starts a
 * second process, so its ten-sweep case begins from the same untouched data as the single sweep.
 */
using System.Linq;
using Xunit;

/// <summary>The campaign map, stage (its match) and sweep; the ranked ladder.</summary>
public class MapTests
{
    /// <summary>
    /// Scene-path prefixes for the campaign map and the ladder's first page.
    /// </summary>
    const string Map = "UI Root/Main/GameMap/";
    const string Rank = "UI Root/Main/Rank/_Page1/";

    /// <summary>The sweep page of stage 1-1 for veteran (level 16, twelve tickets, ten tries).</summary>
    static GameProcess AtSweep()
    {
        var game = GameProcess.InHall("veteran");
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Challenge", "wait 2");
        // C1's Oc opens the stage panel, and _RaidsButton then opens its sweep page. The wait lets
        // that page fill before labels are read.
        game.Run("click " + Map + "Maps/M1/c/C1/Oc", "click " + Map + "Raids/_RaidsButton", "wait 1");
        return game;
    }

    [Fact]
    public void StageFromTheMapIsPlayedAndTheHallReopensOnTheMap()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Challenge", "wait 2");
        var chapter = game.Run("show " + Map + "Maps/M1/c");
        Assert.Contains("S3", chapter);                     // 1-1 has three stars
        Assert.DoesNotContain("Lock", chapter);             // 1-1 .. 1-3 are open
        Assert.Equal("第一章 一箭封喉", game.Label(Map + "mapname"));

        // Elite mode: the luck points; chapter two is open, its second stage locked.
        game.Run("click " + Map + "buttonChange", "wait 1");
        Assert.Equal("[ffff00]幸运点7/90[-]", game.Label(Map + "_LuckStar/T"));
        Assert.Contains("sprite=\"gk10\"", game.Run("show " + Map + "Maps/M1/c/C1"));
        game.Run("click " + Map + "buttonChange", "click " + Map + "buttonR", "wait 1");
        Assert.Equal("第二章 梅开二度", game.Label(Map + "mapname"));
        Assert.Contains("Lock", game.Run("show " + Map + "Maps/M2/c/C2"));
        game.Run("click " + Map + "buttonL", "wait 1");

        // The boss stage costs 36 energy of the 30 the role has; below level 15 there is no sweep.
        game.Run("click " + Map + "Maps/M1/c/C3/Oc", "click " + Map + "Raids/Challenge");
        Assert.Contains("体力不足!", game.Run("show UI Root/PanelToast(Clone)"));
        // Try is used because clicking the disabled sweep button returns the host's refusal text,
        // which Run would fail on.
        Assert.Contains("can't be clicked", game.Try("click " + Map + "Raids/_RaidsButton"));
        game.Run("click " + Map + "Raids/_BackButton");

        game.Run("click " + Map + "Maps/M1/c/C1/Oc");
        Assert.Equal("Dock Rovers", game.Label(Map + "Raids/_TeamName"));
        Assert.Equal("挑战次数10/10", game.Label(Map + "Raids/_Frequency"));
        game.Seed(7);
        game.Run("click " + Map + "Raids/Challenge", "wait 2");
        Assert.Equal("Fight", game.Get("UnityEngine.Application", "loadedLevelName"));
        // The module is 2 for a map stage and 3 for a ladder match (see the ladder test). 101 is
        // this stage's level id.
        Assert.Equal(2, game.Get("PlayerData", "tempData.module"));
        Assert.Equal(101, game.Get("PlayerData", "tempData.levelId"));
        game.Run("wait 3");
        Assert.Contains("teamNameR  label=\"Dock Rovers\"", game.Run("show UI Root/Main/FightStart"));
        // Each line-up shows its own side (FightFormationCom with no ChangePlayer of the team page).
        Assert.Equal("[36ff82]Leo Hart[-]", game.Label("UI Root/Main/FightStart/LeftFC/442/RST/name"));
        Assert.Equal("[36ff82]Hal Crow[-]", game.Label("UI Root/Main/FightStart/RightFC/442/RST/name"));
        // The result screens open once the fightResult reply (ac) has come.
        game.PlayToResult();
        Assert.True((bool)game.Get("PlayerData", "isAC"));

        // Every fragment was played; each goal is a save the keeper lost.
        const string Fc = "_thisInst._FightCtor.";
        int fragments = (int)game.Get("PlayerController", Fc + "fragmentData.Count");
        // curF ends on the last fragment index (Count - 1), showing the fight stepped through
        // every fragment.
        Assert.Equal(fragments - 1, game.Get("PlayerController", Fc + "curF"));
        int my = (int)game.Get("PlayerController", Fc + "myScore"), rival = (int)game.Get("PlayerController", Fc + "rivalScore");
        // Sums saveFailNum over a team's players. For example, if myScore is 3, the rival players'
        // saves lost must also add up to 3.
        int SavesLost(string team) => ((System.Collections.IEnumerable)game.Get("PlayerController", Fc + team + ".players.Values"))
            .Cast<object>().Sum(p => (int)p.GetType().GetField("saveFailNum").GetValue(p));
        Assert.Equal(my, SavesLost("rivalTeam"));
        Assert.Equal(rival, SavesLost("myTeam"));
        Assert.True(my > rival, "seed 7 is a win");
        // The score label is formatted as "my - rival", taken from the two counters above.
        Assert.Equal(my + " - " + rival, game.Label("UI Root/Main/FightResult/dynamic/socre"));
        // The win screen waits for its button (LoadSceneTools holds the loaded Main till then).
        game.Run("wait 5");
        Assert.Contains("FightResult", game.Run("show UI Root/Main"));
        game.Run("click UI Root/Main/FightResult/dynamic/go_btn", "wait 3");
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Contains("Maps", game.Run("show " + Map));
        // The role had 30 energy before the match, and this stage's cost leaves 18.
        Assert.Equal(18, game.Get("PlayerData", "roleInfo.energy"));
    }

    [Fact]
    public void SweepSpendsATicketAndEnergy()
    {
        using var game = AtSweep();
        // veteran starts with 12 tickets and 10 tries. Ten sweeps cost 120 energy, so one costs
        // 12.
        Assert.Equal("扫荡卷 [2bde02]12[-]", game.Label(Map + "Reward/_EnergyCard"));
        Assert.Equal("消耗能量 [008bf6]120[-]", game.Label(Map + "Reward/_ten"));

        game.Run("click " + Map + "Reward/_buttonOne", "wait 1");
        Assert.Equal("金钱 ×600", game.Label(Map + "Reward/PopReward/UIGrid/item1/item/txt"));
        // One sweep takes energy from 150 to 138, tickets from 12 to 11, and tries from 10 to 9,
        // and money rises by 600 to 25600.
        Assert.Equal("剩余能量 [008bf6]138[-]", game.Label(Map + "Reward/_Energy"));
        Assert.Equal("扫荡卷 [2bde02]11[-]", game.Label(Map + "Reward/_EnergyCard"));
        Assert.Equal("挑战次数9/10", game.Label(Map + "Reward/_Frequency"));
        Assert.Equal(25600, game.Get("PlayerData", "roleInfo.money"));
        // Ten sweeps need ten tries left.
        Assert.Contains("can't be clicked", game.Try("click " + Map + "Reward/_buttonTen"));

        // With ten tries left, ten sweeps: ten times the reward, energy, tickets and tries.
        using var ten = AtSweep();
        ten.Run("click " + Map + "Reward/_buttonTen", "wait 1");
        Assert.Equal("金钱 ×6000", ten.Label(Map + "Reward/PopReward/UIGrid/item1/item/txt"));
        // Ten sweeps take energy from 150 to 30, tickets from 12 to 2 and tries to 0, and pay
        // 6000, ten times the single reward.
        Assert.Equal("剩余能量 [008bf6]30[-]", ten.Label(Map + "Reward/_Energy"));
        Assert.Equal("扫荡卷 [2bde02]2[-]", ten.Label(Map + "Reward/_EnergyCard"));
        Assert.Equal("挑战次数0/10", ten.Label(Map + "Reward/_Frequency"));
    }

    [Fact]
    public void LadderChallengeIsPlayedAndTheHallReopensOnTheLadder()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Qualifying", "wait 2");
        Assert.Equal("当前排名[ffff00]57[-]位", game.Label(Rank + "Labels/MyRank"));
        Assert.Equal("剩余挑战次数2/6", game.Label(Rank + "Labels/ChallengeCount"));
        Assert.Equal("Dock Rovers", game.Label(Rank + "Buttons/TopButton/item1/Tname"));
        Assert.DoesNotContain("bt", game.Run("show " + Rank + "Buttons/TopButton/item4"));   // our own row

        game.Run("click " + Rank + "Buttons/Helper");
        // The help dialog shows the rank bracket that contains rank 57.
        Assert.Equal("(51名-101名)", game.Label(Rank + "DialogHelp/LMyRank2"));
        game.Run("click " + Rank + "DialogHelp/ButtonCancel");

        // The rank reward lists its player card (RewardData.GetData).
        game.Run("click " + Rank + "Buttons/ReceiveAwards", "wait 1");
        Assert.Equal("Vic Lane", game.Label(Rank + "Dialog/item2/LName"));
        // Claiming the rank reward raises money to 26000.
        Assert.Equal(26000, game.Get("PlayerData", "roleInfo.money"));
        game.Run("click " + Rank + "Dialog/ButtonNo");

        game.Run("click " + Rank + "Buttons/AddChance", "click UI Root/Dialog(Clone)/_ButtonYes", "wait 1");
        // Buying chances refills the tries to 6/6 and charges gems, leaving 400.
        Assert.Equal("剩余挑战次数6/6", game.Label(Rank + "Labels/ChallengeCount"));
        Assert.Equal(400, game.Get("PlayerData", "roleInfo.rmb"));

        game.Run("click " + Rank + "Buttons/PlayerList", "wait 1", "click UI Root/Main/Rank/_Page2/Buttons/RButton/扑救榜");
        Assert.Equal("Olly Park", game.Label("UI Root/Main/Rank/_Page2/Buttons/TopButton/UIScroll/item5/UIScroll/Group/Item1(Clone)/Tname"));
        game.Run("click UI Root/Main/Rank/_Page2/Buttons/BackButton");

        // Opened again, one countdown runs (the first stopped with the page).
        game.Run("click " + Rank + "Buttons/BackButton", "click UI Root/Main/MainHall/Buttons/BButton/Qualifying", "wait 5");
        // After five seconds the countdown reads five seconds below an hour. The page was closed
        // and reopened first, so this shows that only one countdown is running.
        Assert.Equal("[i]59:55[-]", game.Label(Rank + "Labels/RankTime"));

        game.Seed(7);
        // Challenging item1 starts a ladder match (module 3). When the match ends, the hall
        // reopens on the Rank page's _Page1.
        game.Run("click " + Rank + "Buttons/TopButton/item1/bt", "wait 2");
        Assert.Equal(3, game.Get("PlayerData", "tempData.module"));
        game.PlayTheMatch();
        Assert.Contains("_Page1", game.Run("show UI Root/Main/Rank"));
    }

    [Fact]
    public void LadderIsClosedBelowLevelTen()
    {
        using var game = GameProcess.InHall("rookie");
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Qualifying");
        // rookie is below level 10, so the Qualifying button shows a toast instead of opening the
        // Rank page, which stays inactive.
        Assert.Contains("您级别需要10级哦！", game.Run("show UI Root/PanelToast(Clone)"));
        Assert.Contains("not active", game.Try("show UI Root/Main/Rank"));
    }

    [Fact]
    public void EquipRatesAddEachWornPiece()
    {
        // Built directly from game types, without a GameProcess. getEquipPre reads the shoot_Pre
        // strings of the worn pieces and adds them: 0 + 0.05 + 0.02 = 0.07. The result is compared
        // to 6 decimal places because the floating-point sum is not exact.
        var fp = new FightPlayers { players = new Players() };
        fp.players.huwan = new Equip { shoot_Pre = "0" };
        fp.players.qiushan = new Equip { shoot_Pre = "0.05" };
        fp.players.qiuxie = new Equip { shoot_Pre = "0.02" };
        Assert.Equal(0.07, fp.getEquipPre("shootPre"), 6);
    }
}
