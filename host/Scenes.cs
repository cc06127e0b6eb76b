// The scene loader: what the scene files would have held. For each scene the code loads, the root
// objects and which of the game's components sit at which path; only what the code itself looks
// for (GameObject.Find / transform.Find paths, public fields wired in the scene, pages that start
// hidden). Everything else appears through the engine stand-in's rules (a missing path is created
// blank, GetComponent adds, null public fields get blank children named after the field).
//
// How a scene is built: components go onto objects that are still inactive, so that their fields
// can be wired before Awake runs (Unity runs Awake when the object first becomes active); then
// the objects are switched on in the order the code needs.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    /// <summary>Builds the named scene; an unknown name builds nothing (and says so on stderr).</summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "Login": LoginScene(); break;
            case "Main": MainScene(); break;
            case "Fight": FightScene(); break;
            // "GetPic" (LoginView.cs) and "gameMain" (MainGameAction.cs) are loaded by code no job
            // reaches.
            default:
                Console.Error.WriteLine("scene loader: no scene \"" + name + "\" is built here; the scene is left empty");
                break;
        }
    }

    // ---- Login: boot, sign-in and server choice, game login ----
    //
    // UI Root/Main                  UpdateNet.cs:27 GameObject.Find("UI Root/Main"); Tools.UISwitch
    //                               switches pages by name under "Main" (Tools.cs:21-24)
    //   Update        [UpdateView]  hidden; UpdateNet.cs:60,66 shows it after the warning panel;
    //                               UpdateNet._UpdateView (UpdateNet.cs:9)
    //   Login         [SignUpView]  hidden; UpdateNet.cs:196 UISwitch(..., "Login", "Main")
    //     UpdateVersionDialog       hidden; SignUpView._updateVersionDialog, shown on an updateUrl
    //                               (SignUpView.cs:86)
    //   ServerSelection [LoginView] hidden; SignUpView.cs:81 UISwitch(this, "ServerSelection", "Main");
    //                               SignUpView._LoginView, LoginNet._LoginView
    //     Announcement              hidden; LoginView.cs:200, shown when there is one (LoginView.cs:224)
    //     SSelection                hidden; LoginView.cs:203, opened by ButtonSelect (LoginView.cs:217)
    //       TopButton/Item1         hidden: the server entry template the list clones (LoginView.cs:32,71)
    //   CreateRole                  hidden; the role creation page (in Scenes.Fight.cs), which
    //                               UpdateNet.cs:39 switches to for guide step 1
    // Scripts     [UpdateNet, LoginNet]  one object: UpdateNet.cs:199 transform.GetComponent<LoginNet>();
    //                               LoginNet._SignUpView, LoginNet._LoginView (LoginNet.cs:6-7)
    //   (忠告, 傻逼logo, the pages' labels and buttons: created where the code looks them up)
    // UmengManager [GameAnalytics, UmengManager]  analytics: GameAnalytics.Awake starts the session
    //                               once (GameAnalytics.cs:13), UmengManager.Start keeps its own root
    //                               for the game's life (UmengManager.cs:16 DontDestroyOnLoad)
    static void LoginScene()
    {
        var main = Path(new GameObject("UI Root"), "Main", true);

        var update = Path(main, "Update", false).AddComponent<UpdateView>();

        var serverSelection = Path(main, "ServerSelection", false);
        var loginView = serverSelection.AddComponent<LoginView>();
        Path(serverSelection, "Announcement", false);
        Path(serverSelection, "SSelection", false);
        Path(serverSelection, "SSelection/TopButton/Item1", false);

        var loginPage = Path(main, "Login", false);
        var signUp = loginPage.AddComponent<SignUpView>();
        Wire(signUp, ref signUp._LoginView, loginView);
        var dialog = Path(loginPage, "UpdateVersionDialog", false).AddComponent<UpdateVersionDialog>();
        Wire(signUp, ref signUp._updateVersionDialog, dialog);

        CreateRolePage(main);

        var scripts = new GameObject("Scripts");
        scripts.SetActive(false);
        var updateNet = scripts.AddComponent<UpdateNet>();
        Wire(updateNet, ref updateNet._UpdateView, update);
        var loginNet = scripts.AddComponent<LoginNet>();
        Wire(loginNet, ref loginNet._SignUpView, signUp);
        Wire(loginNet, ref loginNet._LoginView, loginView);
        scripts.SetActive(true);

        var umeng = new GameObject("UmengManager");
        umeng.AddComponent<GameAnalytics>();
        umeng.AddComponent<UmengManager>();
    }

    // ---- Main: the main hall ----
    //
    // UI Root/Main                  HomeCtor.cs:58 GameObject.Find("UI Root/Main"); pages switch
    //                               under "Main" (Tools.UISwitch)
    //   FirstRecharge               hidden; HomeCtor.cs:58, shown by FirstRecharge.Show
    //   MainHall [MainPageAnimation, MainHallView]
    //                               HomeCtor._MainHallView; the name is what PlayerInfoBar.cs:203 checks
    //     Buttons/BButton           MainHallView.cs:196 (its children get the press effect) and
    //                               MainPageAnimation._PBottom, the bottom menu whose buttons
    //                               MainPageAnimation.cs:255-264 looks up by name:
    //       Challenge               MainHallView.ButtonFight (the guides' "Challenge" opens the map:
    //                               FirstMapGuide.cs:39-50)
    //       Qualifying, Cup, League, InterstellarAlliance, Championships
    //                               ButtonQualifying, ButtonCup, League, InterstellarAlliance,
    //                               Championships: the level-locked items (MainHallView.cs:188-194,
    //                               the same menu names in MainPageAnimation.cs:226-232)
    //       Task, Tactical, Backpack, TeamManagement
    //                               TaskButton, Tactical, ButtonBag, ButtonTeam (TaskGuideAction.cs:28
    //                               "Task", TeamGuideAction.cs:36 "TeamManagement")
    //     Buttons/LButton           MainPageAnimation._PLeft, the side menu (MainPageAnimation.cs:351-354):
    //       Friends, Exchange, PlayerAtlas, Growth   the fields of the same names (GuideFix.cs:22-26)
    //     Buttons/RButton           MainPageAnimation._PRight
    //     Package                   MainHallView.OpenBox (the card-draw guide's "Package", OpenBoxGuide.cs:35)
    //     PlayerInfoBar [PlayerInfoBar]  the resource bar, directly under MainHall (PlayerInfoBar.cs:203)
    //     SettingPage [SettingPage] hidden; HomeCtor.cs:493 toggles it
    //     图鉴选择, 球员市场          hidden; MainHallView.cs:183-184, opened by PlayerAtlas / Exchange
    // Scripts     [HomeCtor]
    //   (the pages the hall switches to, Registry, Task, Mall ...: each job's, in Scenes.<Area>.cs)
    static void MainScene()
    {
        var main = Path(new GameObject("UI Root"), "Main", true);
        Path(main, "FirstRecharge", false);

        var hall = Path(main, "MainHall", false);
        var bottom = Path(hall, "Buttons/BButton", true);
        var left = Path(hall, "Buttons/LButton", true);
        var right = Path(hall, "Buttons/RButton", true);

        var anim = hall.AddComponent<MainPageAnimation>();
        Wire(anim, ref anim._PBottom, bottom);
        Wire(anim, ref anim._PLeft, left);
        Wire(anim, ref anim._PRight, right);

        var view = hall.AddComponent<MainHallView>();
        Wire(view, ref view.ButtonFight, Path(bottom, "Challenge", true));
        Wire(view, ref view.ButtonQualifying, Path(bottom, "Qualifying", true));
        Wire(view, ref view.ButtonCup, Path(bottom, "Cup", true));
        Wire(view, ref view.League, Path(bottom, "League", true));
        Wire(view, ref view.InterstellarAlliance, Path(bottom, "InterstellarAlliance", true));
        Wire(view, ref view.Championships, Path(bottom, "Championships", true));
        Wire(view, ref view.TaskButton, Path(bottom, "Task", true));
        Wire(view, ref view.Tactical, Path(bottom, "Tactical", true));
        Wire(view, ref view.ButtonBag, Path(bottom, "Backpack", true));
        Wire(view, ref view.ButtonTeam, Path(bottom, "TeamManagement", true));
        Wire(view, ref view.Friends, Path(left, "Friends", true));
        Wire(view, ref view.Exchange, Path(left, "Exchange", true));
        Wire(view, ref view.PlayerAtlas, Path(left, "PlayerAtlas", true));
        Wire(view, ref view.Growth, Path(left, "Growth", true));
        Wire(view, ref view.OpenBox, Path(hall, "Package", true));

        Path(hall, "PlayerInfoBar", true).AddComponent<PlayerInfoBar>();
        Path(hall, "SettingPage", false).AddComponent<SettingPage>();
        Path(hall, "图鉴选择", false);
        Path(hall, "球员市场", false);

        HallPages(main);
        TeamPages(main);
        BagPages(main);
        MapPages(main);
        CompetitionPages(main);
        SocialPages(main);
        ShopPages(main);
        EventPages(main);
        StarCraftPages(main);
        GuidePages(main);

        var scripts = new GameObject("Scripts");
        scripts.SetActive(false);
        var home = scripts.AddComponent<HomeCtor>();
        Wire(home, ref home._MainHallView, view);

        // HomeCtor first (HomeCtor._this, which the hall's refresh reads), then the hall:
        // MainPageAnimation wakes before MainHallView, whose OnEnable plays its animation.
        scripts.SetActive(true);
        hall.SetActive(true);
    }

    // The pages of each job, in Scenes.<Area>.cs: the pages the hall switches to by name under
    // UI Root/Main (Tools.UISwitch), with the view component each one carries.
    static partial void CreateRolePage(GameObject main);
    static partial void FightScene();
    static partial void HallPages(GameObject main);
    static partial void TeamPages(GameObject main);
    static partial void BagPages(GameObject main);
    static partial void MapPages(GameObject main);
    static partial void CompetitionPages(GameObject main);
    static partial void SocialPages(GameObject main);
    static partial void ShopPages(GameObject main);
    static partial void EventPages(GameObject main);
    static partial void StarCraftPages(GameObject main);
    static partial void GuidePages(GameObject main);

    // ---- helpers ----

    /// <summary>The object at path under parent (created as needed), set active or not.</summary>
    static GameObject Path(GameObject parent, string path, bool active)
    {
        var go = parent.transform.Find(path).gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Sets a field as the scene would have, and drops the blank child that the engine made for it
    /// while it was still null.
    /// </summary>
    static void Wire<T>(Component owner, ref T field, T value) where T : Object
    {
        var old = field;
        field = value;
        GameObject blank = old is GameObject g ? g : old is Component c ? c.gameObject : null;
        if (blank && blank != (value is GameObject vg ? vg : (value as Component)?.gameObject)
            && blank.transform.parent == owner.transform)
            Object.DestroyImmediate(blank);
    }
}
