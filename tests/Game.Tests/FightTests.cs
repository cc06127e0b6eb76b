using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The match, role creation: a new account's first match, then its role.</summary>
public class FightTests
{
    const string Mask = "click UI Root/Main/BeginnersGuideDialog(Clone)/_spriteMask";
    const string Line = "show UI Root/Main/BeginnersGuideDialog(Clone)/Dialog/LabelContent";

    /// <summary>
    /// Clicks the guide's talks away as they come until the scene is left (the mask is hidden
    /// between talks); returns the talk (FightGuideAction's step) of each line that showed.
    /// </summary>
    static List<int> PlayUntil(GameProcess game, string level, int seconds)
    {
        var talks = new List<int>();
        string last = "";
        for (int t = 0; t < seconds && (string)game.Get("UnityEngine.Application", "loadedLevelName") != level; t += 2)
        {
            // A new line (a page between lines keeps the last one on the dialog).
            string line = game.Try(Line);
            if (line.StartsWith("LabelContent") && !line.Contains("\"\"") && line != last)
            {
                last = line;
                talks.Add((int)game.Get("FightGuideAction", "_index"));
            }
            game.Try(Mask);
            game.Run("wait 2");
        }
        Assert.Equal(level, game.Get("UnityEngine.Application", "loadedLevelName"));
        return talks;
    }

    [Fact]
    public void NewAccountPlaysTheFirstMatchThenCreatesItsRole()
    {
        using var game = GameProcess.InHall("newbie");
        Assert.Equal("Fight", game.Get("UnityEngine.Application", "loadedLevelName"));
        game.Run("wait 5");
        Assert.Contains("startFight", game.Run("show UI Root/Main/FightStart"));
        game.Run("click UI Root/Main/FightStart/startFight", "wait 1");
        // The guide's match (DataConfig.guideBattle) as its talks tell it: the rival wins.
        Assert.Equal(new[] { 1, 1, 2, 3, 4, 5, 6, 6, 7, 8, 8, 8 }, PlayUntil(game, "Login", 400));
        const string Fc = "_thisInst._FightCtor.";
        Assert.Equal(2, game.Get("PlayerController", Fc + "myScore"));
        Assert.Equal(3, game.Get("PlayerController", Fc + "rivalScore"));
        // Role creation opens with the guide's talk 9 (FightGuideAction on the page).
        game.Run("wait 3");
        Assert.Contains("组建角色与球队", game.Run(Line));
        Assert.Equal(9, game.Get("FightGuideAction", "_index"));
        game.Run(Mask);
        var page = game.Run("show UI Root/Main/CreateRole");
        Assert.Contains("CreatePlayer", page);

        const string Player = "click UI Root/Main/CreateRole/CreatePlayer/";
        game.Run(Player + "Sprite/Buttons/headR", Player + "Sprite/Buttons/hairR", Player + "Sprite/Buttons/skinColorR", Player + "next");
        Assert.Contains("CreateTeam", game.Run("show UI Root/Main/CreateRole"));
        game.Run("click UI Root/Main/CreateRole/CreateTeam/rightL", "click UI Root/Main/CreateRole/CreateTeam/Logos/CT_btn2");
        // A blank name is sent as typed (CreateRoleCtor.cs:51) and the server refuses it.
        game.Run("type UI Root/Main/CreateRole/CreateTeam/name \"  \"");
        Assert.Contains("名字不能空！", game.Run("click UI Root/Main/CreateRole/CreateTeam/next") + game.Run("wait 1", "show UI Root"));
        Assert.Equal("Login", game.Get("UnityEngine.Application", "loadedLevelName"));
        game.Run("type UI Root/Main/CreateRole/CreateTeam/name Harbour Kings", "click UI Root/Main/CreateRole/CreateTeam/next", "wait 3");
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Contains("TName  label=\"Harbour Kings\"", game.Run("show UI Root/Main/MainHall/PlayerInfoBar"));
        Assert.Equal("Bayern", game.Get("PlayerData", "roleInfo.shirtLogo"));
        Assert.Equal(100003, game.Get("PlayerData", "roleInfo.teamLogo"));
    }

    [Fact]
    public void GrowthAfterAMatchShowsOnRoleAE()
    {
        // grower: the demo team, whose fightResult reply carries a Changes entry with growth.
        using var game = GameProcess.InHall("grower");
        const string Map = "UI Root/Main/GameMap/";
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Challenge", "wait 2", "click " + Map + "Maps/M1/c/C1/Oc");
        game.Seed(7);
        game.Run("click " + Map + "Raids/Challenge", "wait 3");
        game.PlayToResult();
        // The win screen, and over it RoleAE with the hero's gains (the Changes entry less the hall's roleGrowth).
        Assert.Contains("btn [click]", game.Run("show UI Root/Main/RoleAE"));
        game.Run("click UI Root/Main/RoleAE/btn", "wait 3");
        const string Bars = "UI Root/Main/RoleAE/RoleAbilityExp/Flash/";
        Assert.Equal("耐力", game.Label(Bars + "item1/name"));
        Assert.Equal("+4", game.Label(Bars + "item1/num"));
        Assert.Equal("+0", game.Label(Bars + "item4/num"));
        Assert.Contains("flash", game.Run("show " + Bars + "item5"));   // shoot is full: its star
        Assert.Null(game.Get("PlayerData", "roleGrowthResp"));
        game.Run("click UI Root/Main/RoleAE/RoleAbilityExp/goThroughBtn", "wait 5");
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Contains("ProtagonistUpgrade", game.Run("show UI Root/Main"));
    }

    // ---- the duels (FightPlayers.tackle, headOff, save), called directly ----

    /// <summary>A fragment of our attack (tactic 1, formation 1, no tactics or buffs) and its match.</summary>
    static FightCtor Match()
    {
        Fresh.Start();
        // The duels' draws (Random.value) come as 0.95, 0.75, 0.76, 0.69.
        UnityEngine.Random.InitState(10);
        PlayerData.dataConfig.Tactics["1"] = new TacticsConf { tid = "1", targetDefTactics = "2" };
        PlayerData.dataConfig.Formation["1"] = new FormationConf { tid = "1", shoot = "0", pass = "0", through = "0", defen = "0", save = "0" };
        PlayerData.roleInfo = new RoleInfoResp { formations = new List<Formation> { new Formation { tid = 1, level = 1, use = true } }, tactical = new List<Tactical>() };
        PlayerData.fightResp = new FightResp { fmTid = 1, fmLevel = 1, tactical = new List<Tactical>() };
        // The duels read the match only; they show their odds on FightMainUI's panel (SetPKPanel).
        var fc = new FightCtor();
        Engine.AddComponent<FightMainUI>(Path(new GameObject("UI Root"), "Main"), m => m._FightCtor = fc);
        fc.myTeam = new UseTeam();
        fc.rivalTeam = new UseTeam();
        fc.fragmentData.Add(new FragmentData { tid = 1, isSelf = true });
        return fc;
    }

    static GameObject Path(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A player of one side, with his scripted moves (AI names).</summary>
    static FightPlayers Player(FightCtor fc, bool attacker, string id, string ai, int value)
    {
        var own = attacker ? fc.myTeam : fc.rivalTeam;
        var p = new Players { id = id, name = id, quality = "1", through = value, pass = value, shoot = value, defen = value, save = value };
        p.clearNum();
        own.players[id] = p;
        return new FightPlayers
        {
            fC = fc, players = p, position = (attacker ? "A" : "B") + id, myTeam = own, rivalTeam = attacker ? fc.rivalTeam : fc.myTeam,
            ais = new List<List<AIData>> { new List<AIData> { new AIData { ai = ai } } },
        };
    }

    static PersonAi OnPitch(FightPlayers fp)
    {
        var pai = new GameObject(fp.position).AddComponent<PersonAi>();
        pai.fp = fp;
        return pai;
    }

    [Fact]
    public void TackleAndInterceptionGoToTheStrongerSideOnlyAgainstADribble()
    {
        var fc = Match();
        int energy = 100;
        var carrier = OnPitch(Player(fc, true, "fw", "T1", 10));
        var cb = Player(fc, false, "cb", "D1", 99);
        // A carrier who is not dribbling past (no Dribbles yet) always gets by.
        Assert.False(cb.tackle(carrier, ref energy));
        Assert.Equal(1, cb.players.shovelFailNum);
        Assert.Equal(1, fc.myTeam.players["fw"].throughSucNum);
        carrier.Dribbles();
        Assert.True(cb.tackle(carrier, ref energy));
        Assert.Equal(1, cb.players.shovelSucNum);
        Assert.Equal(-1 + 2, fc.rivalTeam.morale);
        // A pass: a weak interceptor wins 3 in 100 (0.76 < 0.97), a strong one at best one in two (0.69 > 0.5).
        var passer = OnPitch(Player(fc, true, "mf", "P1", 99));
        var dm = Player(fc, false, "dm", "D1", 10);
        Assert.False(dm.headOff(passer, ref energy));
        Assert.Equal(1, dm.players.stealsFailNum);
        var weakPasser = OnPitch(Player(fc, true, "sb", "P1", 10));
        Assert.True(cb.headOff(weakPasser, ref energy));
        Assert.Equal(1, fc.myTeam.players["sb"].passFailNum);
        Assert.Equal(4, fc.fragmentData[0].triggerNum);
        // Buff points are percentage points: 10 of them move the odds by 0.1 (FightPlayers.cs:793).
        double odds = cb.getE(weakPasser, 0, "pass", "defen", "passPre", "headOffPre", 0.5);
        Assert.Equal(odds + 0.1, cb.getE(weakPasser, 10, "pass", "defen", "passPre", "headOffPre", 0.5), 6);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void OnlyAKeeperWithASaveMoveCanStopAShot()
    {
        var fc = Match();
        int energy = 100;
        var striker = OnPitch(Player(fc, true, "fw", "S1", 10));
        var keeper = Player(fc, false, "gk", "D1", 99);
        Assert.False(keeper.save(striker, ref energy));
        Assert.Equal(1, keeper.players.saveFailNum);
        Assert.Equal(1, fc.myTeam.players["fw"].shootSucNum);
        Assert.True(fc.fragmentData[0].isShoot);
        keeper.ais[0][0].ai = "K1";
        Assert.True(keeper.save(striker, ref energy));
        Assert.Equal(1, keeper.players.saveSucNum);
        Assert.Equal(1, fc.myTeam.players["fw"].shootFailNum);
        Assert.Null(Engine.LastException);
    }
}
