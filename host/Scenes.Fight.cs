// The match scene and the role creation page of the Login scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // ---- Fight: the match ----
    //
    // Main Camera [Camera, MainCameraManage]  MainCameraManage._ThisInst (MyEffect.cs:70, CameraLook.cs:25)
    // Scripts [FightCtor, PlayerController, Parade, SkillBase, FightScene]
    //                               FightFragmentInfo.cs:69 GameObject.Find("Scripts").GetComponent<FightCtor>();
    //                               PlayerController.cs:45 GetComponent<Parade>() on the same object
    //   Team1, Team2                PlayerController.cs:213-214 transform.Find: the fragment's players
    //   Team1p, Team2p              Parade.cs:17-18, the walk-on (not started by any job)
    //   PlayerMode                  hidden; PlayerController._PlayerMode, cloned per player
    //                               (PlayerController.cs:179-184): "Player" [PersonAi, PersonLooks] with
    //     Player/myBall, Player/Skin  PersonAi.myBall, PersonLooks.cs:24
    //     Player/Shadow [PersonShadow]  the shadow under each player, following it (PersonShadow._Player)
    //   FightSound [FightSound]     the crowd, louder as the ball nears a goal (FightSound.ballFly)
    // Soccer [SoccerRoot]           BallFly.cs:44,73 GameObject.Find("Soccer"); SoccerRoot.ball
    //   Ball [BallFly, Rigidbody]   PlayerController.ballFly
    //   BallShadow [BallShadow]     BallFly.shadow, following the ball (BallShadow.footBall)
    // AGoal, BGoal                  PersonAi.enemyGoal (Team1 attacks BGoal); at x = -20 / +20, where
    //                               SoccerRoot.cs:9 counts a goal
    // UI Root/Main [FightMainUI]    PlayerController.fightMainUI; FightMainUI.cs:47 transform.Find("Sprites/Logo1"),
    //                               its panels under UI Root/Main (PKPanel, jdtRoot, Morale, SkillPanel,
    //                               Sprites/SkillButton, Sprites/SpeedUpButton: FightMainUI.cs:255-665)
    //   Sprites/SkillButton, Sprite4  PlayerController.cs:28,62 GameObject.Find
    //   FightStart [FightStartView] hidden; FightCtor._FightStartView, shown by FightCtor.Init
    //     SelectTactical [SelectTacticalView]  hidden; FightStartView._SelectTacticalView
    //     TimeView [TimeView]       FightStartView._TimeView (hides itself outside friend/league/ladder)
    //     back_btn, tM, tR, tL      FightStartView.cs:42,144-146 GameObject.Find
    //     LeftFC, RightFC [FightFormationCom]  the two line-ups (FightStartView.cs:171-174), with no ChangePlayer
    //   FightFragmentInfo [FightFragmentInfo]  hidden; FightCtor._FightFragmentInfo, the tactic duels
    //   FightResult [FightResultView]  hidden; FightCtor._FightResultView, the win screen
    //     dynamic/myLogo, rivalLogo, socre, report_btn, go_btn  FightResultView.cs:35-40 GameObject.Find
    //   FightEnd [FightEndView]     hidden; FightResultView._FightEndView, the report
    //     dynamic/back_btn, myLogo, rivalLogo, socre, my/rival Shoot/Pass/Through/Control/Name/ShootNum Text
    //                               FightEndView.cs:15-57 GameObject.Find
    //   FightFail [FightFailResult] hidden; FightEndView._FightFailResult, the defeat screen
    //     dynamic/myLogo, rivalLogo, socre  FightFailResult.cs:13-15 GameObject.Find
    //   FightWeakl [FightWeaklResult]  hidden; FightFailResult._FightWeaklResult (btn1), the weak players
    //     dynamic/back_btn          FightWeaklResult.cs:14 GameObject.Find
    //   RoleAE [RoleAE]             hidden; FightCtor._RoleAE, shown after a win whose reply carries growth
    //     btn                       RoleAE.cs:56, opens RoleAbilityExp (RoleAE.cs:88)
    //     RoleAbilityExp            hidden; the six growth bars (clones of the blank _ItemModel) under Flash
    // UI Root/PlayerUI              StatusBar.cs:70, the players' status bars
    static partial void FightScene()
    {
        var camera = new GameObject("Main Camera");
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        var cameraManage = camera.AddComponent<MainCameraManage>();

        var scripts = new GameObject("Scripts");
        scripts.SetActive(false);
        var fc = scripts.AddComponent<FightCtor>();
        Path(scripts, "Team1", true);
        Path(scripts, "Team2", true);
        Path(scripts, "Team1p", false);
        Path(scripts, "Team2p", false);
        var mode = Path(scripts, "PlayerMode", false);
        var player = Path(mode, "Player", true);
        Path(player, "myBall", true);
        Path(player, "Skin", true);
        player.AddComponent<PersonLooks>();
        var ai = player.AddComponent<PersonAi>();
        Engine.AddComponent<PersonShadow>(Path(player, "Shadow", true), s => s._Player = ai);

        var soccer = new GameObject("Soccer");
        soccer.SetActive(false);
        var ballGo = Path(soccer, "Ball", true);
        ballGo.AddComponent<Rigidbody>();
        ballGo.AddComponent<SphereCollider>();
        var ballShadow = Engine.AddComponent<BallShadow>(Path(soccer, "BallShadow", true), s => s.footBall = ballGo.transform);
        var ball = Engine.AddComponent<BallFly>(ballGo, b => { b.sroot = soccer.transform; b.shadow = ballShadow; });
        Engine.AddComponent<FightSound>(Path(scripts, "FightSound", true), s => s.ballFly = ballGo);
        Engine.AddComponent<SoccerRoot>(soccer, s => s.ball = ball);
        var aGoal = new GameObject("AGoal");
        aGoal.transform.position = new Vector3(-20, 0, 0);
        var bGoal = new GameObject("BGoal");
        bGoal.transform.position = new Vector3(20, 0, 0);
        // BallFly and SkillBase ask these for a PersonAi and take null for "nobody"
        foreach (var go in new[] { soccer, ballGo, aGoal, bGoal })
            Engine.Complete(go);

        var root = new GameObject("UI Root");
        var main = Path(root, "Main", false);
        Path(root, "PlayerUI", true);
        Path(main, "Sprites/SkillButton", true);
        Path(main, "Sprite4", true);
        var tactical = Path(main, "TacticalSkill", true);
        var ui = Engine.AddComponent<FightMainUI>(main, m =>
        {
            m._FightCtor = fc;
            m._TacticalSkill = Engine.AddComponent<TacticalSkillUI>(tactical, null);
        });

        var start = Path(main, "FightStart", false);
        var select = Path(start, "SelectTactical", false);
        var time = Path(start, "TimeView", true);
        var startView = Engine.AddComponent<FightStartView>(start, v =>
        {
            v._FightCtor = fc;
            v._SelectTacticalView = select.AddComponent<SelectTacticalView>();
            v._TimeView = Engine.AddComponent<TimeView>(time, t => t._FightCtor = fc);
        });
        foreach (var n in new[] { "back_btn", "tM", "tR", "tL" })
            Path(start, n, true);
        Wire(startView.LeftFC, ref startView.LeftFC._ChangePlayer, null);
        Wire(startView.RightFC, ref startView.RightFC._ChangePlayer, null);

        var info = Path(main, "FightFragmentInfo", false).AddComponent<FightFragmentInfo>();

        // The names the result screens look up all over the scene, each under its own screen: the
        // lookup finds the one on the screen being shown.
        string[] logos = { "myLogo", "rivalLogo", "socre" };
        foreach (var n in logos.Concat(new[] { "report_btn", "go_btn" }))
            Path(main, "FightResult/dynamic/" + n, true);
        foreach (var n in logos.Concat(new[] { "back_btn", "myNameText", "rivalNameText" }))
            Path(main, "FightEnd/dynamic/" + n, true);
        foreach (var side in new[] { "my", "rival" })
            foreach (var n in new[] { "ShootText", "PassText", "ThroughText", "ControlText", "ShootNumText" })
                Path(main, "FightEnd/dynamic/" + side + n, true);
        foreach (var n in logos)
            Path(main, "FightFail/dynamic/" + n, true);
        Path(main, "FightWeakl/dynamic/back_btn", true);

        var weakl = Engine.AddComponent<FightWeaklResult>(Path(main, "FightWeakl", false), v => v._FightCtor = fc);
        var fail = Engine.AddComponent<FightFailResult>(Path(main, "FightFail", false), v =>
        {
            v._FightCtor = fc;
            v._FightWeaklResult = weakl;
        });
        var end = Engine.AddComponent<FightEndView>(Path(main, "FightEnd", false), v =>
        {
            v._FightCtor = fc;
            v._FightFailResult = fail;
            v._FightWeaklResult = weakl;
        });
        Wire(fail, ref fail._FightEndView, end);
        Wire(weakl, ref weakl._FightFailResult, fail);
        var result = Engine.AddComponent<FightResultView>(Path(main, "FightResult", false), v =>
        {
            v._FightCtor = fc;
            v._FightEndView = end;
        });
        Wire(end, ref end._FightResultView, result);
        var roleAEGo = Path(main, "RoleAE", false);
        Path(roleAEGo, "RoleAbilityExp", false);
        var roleAE = roleAEGo.AddComponent<RoleAE>();

        var skillBase = Engine.AddComponent<SkillBase>(scripts, s => s.mcManage = cameraManage);
        // One grass and one ball picture: FightScene.Show indexes them (FightScene.cs:80,89).
        var scene = Engine.AddComponent<FightScene>(scripts, s =>
        {
            s._Gress = new List<Texture2D> { new Texture2D(1, 1) };
            s._BallPics = new List<Texture2D> { new Texture2D(1, 1) };
        });
        Engine.AddComponent<Parade>(scripts, p =>
        {
            p._FightCtor = fc;
            p._PlayerMode = mode;
            p._MainCameraManage = cameraManage;
        });
        var pc = Engine.AddComponent<PlayerController>(scripts, p =>
        {
            p._FightCtor = fc;
            p.ballFly = ball;
            p._PlayerMode = mode;
            p.fightMainUI = ui;
            p.skillBase = skillBase;
            p._FightScene = scene;
        });
        Wire(ball, ref ball._playerController, pc);
        Wire(ui._TacticalSkill, ref ui._TacticalSkill._pc, pc);

        fc._PlayerController = pc;
        fc._FightStartView = startView;
        fc._FightFragmentInfo = info;
        Wire(fc, ref fc._FightResultView, result);
        Wire(fc, ref fc._RoleAE, roleAE);

        camera.SetActive(true);
        soccer.SetActive(true);
        main.SetActive(true);
        scripts.SetActive(true);
    }

    // ---- Login: the role creation page ----
    //
    // UI Root/Main/CreateRole [CreateRoleCtor, FightGuideAction]  hidden; UpdateNet.cs:39 UISwitch(...,
    //                                "CreateRole", "Main"); FightGuideAction's Start in the Login scene
    //                                gives the guide's talk 9 as the page opens (FightGuideAction.cs:61)
    //   CreatePlayer [CreatePlayerView]  CreateRoleCtor._CreatePlayerView, shown by CreateRoleCtor.Awake:
    //     head, hair, position, skinColor, next  CreatePlayerView.cs:67-71 GameObject.Find (labels, button)
    //     Sprite/Buttons/headL ... positionR      CreatePlayerView.cs:76-83, the arrows
    //   CreateTeam [CreateTeamView]      hidden; CreateRoleCtor._CreateTeamView:
    //     leftL, rightL, teamLogo, dice, next, prev, sportsGarment, teamName, CT_btn0..9 (each with bgE)
    //                                    CreateTeamView.cs:60-100 GameObject.Find; name [UIInput] the typed name
    //   Person [PersonLooks]             the model both views dress (CreatePlayerView.person)
    static partial void CreateRolePage(GameObject main)
    {
        var page = Path(main, "CreateRole", false);
        var person = Path(page, "PersonModel/Person", true);
        Path(person, "Skin", true);
        person.AddComponent<PersonLooks>();
        var model = person.transform.parent.gameObject;
        page.AddComponent<FightGuideAction>();

        Engine.AddComponent<CreateRoleCtor>(page, ctor =>
        {
            var playerPage = Path(page, "CreatePlayer", true);
            foreach (var n in new[] { "head", "hair", "position", "skinColor", "next" })
                Path(playerPage, n, true);
            ctor._CreatePlayerView = Engine.AddComponent<CreatePlayerView>(playerPage, v =>
            {
                v._CreateRoleCtor = ctor;
                v.personModel = model;
                v.person = person;
            });

            var teamPage = Path(page, "CreateTeam", false);
            foreach (var n in new[] { "leftL", "rightL", "teamLogo", "dice", "next", "prev", "sportsGarment", "teamName" })
                Path(teamPage, n, true);
            for (int i = 0; i < 10; i++)
                Path(teamPage, "Logos/CT_btn" + i + "/bgE", false);
            ctor._CreateTeamView = Engine.AddComponent<CreateTeamView>(teamPage, v =>
            {
                v._CreateRoleCtor = ctor;
                v.personModel = model;
                v.person = person;
            });
        });
    }
}
