// The Main scene's pages of team management, the player details and the formation atlas,
// player training and the equipment upgrade, and the old team page the code still names.
using UnityEngine;

public static partial class Scenes
{
    // UI Root/Main/ChangePlayer [ChangePlayerView]
    //                               hidden; HomeCtor.cs:315 UISwitch(..., "ChangePlayer", "Main"), the
    //                               training pages' back (UpEquip.cs:1316, UpgradeLevel.cs:793, UpgradeStar.cs:320)
    //   Buttons/back, autoFm, Lineup, AtlasFm, PlayerStrengthen, PlayerInfo, CardSell
    //                               ChangePlayerView.cs:47-54
    //   players/<formation name without "-">/<position>
    //                               hidden; the layouts setData places the lineup cards by
    //                               (ChangePlayerView.cs:341-352): one a row of the Formation table
    //   CardLeft/LC1..LC11          the lineup's cards (CardBox.AddChild, ChangePlayerView.cs:165); the
    //                               "L" in the name marks a lineup card for ChangePlayerDrop.cs:33, and
    //                               the guides find them by name (TeamGuideAction.cs:62, PlayerUpGuide.cs:56)
    //   PanelCard [UIPanel]         ChangePlayerView.cs:56, the bench's box
    //     C1                        hidden; the bench card template (CardBox.InitCard, ChangePlayerView.cs:446)
    //     Right [UITable]           the bench cards (ChangePlayerView.cs:450)
    //   Labels/Limit, SMoney, Pow, Lv  ChangePlayerView.cs:57-58, 234-235
    //   SellPage                    hidden; the sale dialog (ChangePlayerView.cs:60, SellPage):
    //     C1 [CardShow], Buttons/ButtonYes, Buttons/back  (DialogPageBase.cs:31-32)
    //   _LineupGo                   hidden; the formation list the Lineup button toggles
    //                               (ChangePlayerView.Lineup, ChangePlayerView.cs:851-856):
    //     Scroll [UIPanel], Scroll/C1 (hidden: the row template), Scroll/Line, Root/Mask, Root/BG
    //   (_PageBarUI: a blank child named after the field; ContactBox [ContactShow] and the cards'
    //   face, status, s1, s2 ... created where the code looks them up)
    static partial void TeamPages(GameObject main)
    {
        var page = Path(main, "ChangePlayer", false);
        var view = page.AddComponent<ChangePlayerView>();
        foreach (var name in new[] { "back", "autoFm", "Lineup", "AtlasFm", "PlayerStrengthen", "PlayerInfo", "CardSell" })
            Path(page, "Buttons/" + name, true);
        Layouts(Path(page, "players", false));
        for (int i = 1; i <= 11; i++)
            Path(page, "CardLeft/LC" + i, true);
        Path(page, "PanelCard", true).AddComponent<UIPanel>();
        Path(page, "PanelCard/C1", false);
        Path(page, "PanelCard/Right", true).AddComponent<UITable>();
        foreach (var name in new[] { "Limit", "SMoney", "Pow", "Lv" })
            Path(page, "Labels/" + name, true);
        var sell = Path(page, "SellPage", false);
        Path(sell, "C1", true).AddComponent<CardShow>();
        Path(sell, "Buttons/ButtonYes", true);
        Path(sell, "Buttons/back", true);
        var lineup = Path(page, "_LineupGo", false);
        Wire(view, ref view._LineupGo, lineup);
        Path(lineup, "Scroll", true).AddComponent<UIPanel>();
        Path(lineup, "Scroll/C1", false);
        Path(lineup, "Scroll/Line", true);
        Path(lineup, "Root/Mask", true);
        Path(lineup, "Root/BG", true);

        TrainingPages(main, view);
        InfoPages(main);
        OldTeamPages(main);
    }

    // UI Root/Main/Player           hidden; ChangePlayerView.cs:89 UISwitch(..., "Player", "Main");
    //                               UpEquip.cs:54, UpgradeLevel.cs:120, UpgradeStar.cs:24 goPa
    //   UpEquip [UpEquip]           shown first, on each visit (ChangePlayerView.cs:90, the pages' back
    //                               hides it); UpgradeLevel.cs:773, UpgradeStar.cs:325 by name
    //     back                      UpEquip.cs:79 GameObject.Find("back") (each page has its own: only
    //                               the shown page's is found)
    //     Scroll View/UIGrid        UpEquip.cs:68 GameObject.Find("Scroll View"); UpEquip.UIGrid
    //     dynamic/upBtn/Label, upgradeBtn, Mask (hidden), pageBtn/btn1, btn2, btn/btn0..btn4 (each
    //                               with ef/txt), infoTxt, leftItem/...   UpEquip.cs:56-150
    //     EquipPop [EquipPopView]   hidden; UpEquip._EquipPopView, the "replace?" dialog
    //     _ItemModel [BoxCollider]  the gear cell template; setCollider needs the collider (UpEquip.cs:751)
    //   UpgradeLevel [UpgradeLevel] hidden; UpEquip.cs:1297, UpgradeStar.cs:336 by name
    //     back, Scroll View/UIGrid  UpgradeLevel.cs:139,145 GameObject.Find
    //     dynamic/pageBtn/btn1, btn2, leftItem, moneyTxt, useTxt, levelBtn, levelAllBtn, infoTxt
    //     flashLevel                hidden; UpgradeLevel.flashLevel
    //     _ItemModel [CardShow]     the bench player cell template (UpgradeLevel.cs:512)
    //   UpgradeStar [UpgradeStar]   hidden; UpEquip.cs:1311, UpgradeLevel.cs:785, PopSelPlayerView.cs:84
    //     back, dynamic/pageBtn/btn1, btn2, leftItem, rightItem, selPlayerBtn, fuseBtn, Star,
    //     moneyTxt, useTxt          UpgradeStar.cs:34-58
    //     guangxingdian             hidden; UpgradeStar.cs:27
    //   PopSelPlayer [PopSelPlayerView]  hidden; UpgradeStar._PopSelPlayerView, the material picker
    //     back, Scroll Bar          PopSelPlayerView.cs:15,79 GameObject.Find
    //     Scroll View/UIGrid        PopSelPlayerView.UIGrid
    //     _ItemModel [CardShow]     the player cell template (PopSelPlayerView.cs:40)
    //   (the pages' _PlayerModel, _CardModel, the pop-up templates: blank children named after the
    //   fields; the labels of leftItem/rightItem created where the code looks them up)
    // UI Root/Main/EquipUpgrad [EquipUpgradView]
    //                               hidden; UpEquip.cs:158, BagView.cs:551 UISwitch(..., "EquipUpgrad", "Main")
    //   back                        EquipUpgradView.cs:37 GameObject.Find("back")
    //   quan                        hidden; the result flash (EquipUpgradView.cs:28)
    //   dynamic/rightContent0, rightContent1, pageBtn0, pageBtn1, equipModel, propTxt
    //                               EquipUpgradView.cs:29-33, 246, 277
    static void TrainingPages(GameObject main, ChangePlayerView team)
    {
        var panel = Path(main, "Player", false);

        var equipGo = Path(panel, "UpEquip", true);
        var equip = equipGo.AddComponent<UpEquip>();
        Wire(equip, ref equip._ChangePlayerView, team);
        Path(equipGo, "back", true);
        Wire(equip, ref equip.UIGrid, Path(equipGo, "Scroll View/UIGrid", true).transform);
        Path(equipGo, "dynamic/upBtn/Label", true);
        Path(equipGo, "dynamic/upgradeBtn", true);
        Path(equipGo, "dynamic/Mask", false);
        Path(equipGo, "dynamic/pageBtn/btn1", true);
        Path(equipGo, "dynamic/pageBtn/btn2", true);
        for (int i = 0; i < 5; i++)
            Path(equipGo, "dynamic/btn/btn" + i + "/ef/txt", true);
        var pop = Path(equipGo, "EquipPop", false).AddComponent<EquipPopView>();
        Wire(equip, ref equip._EquipPopView, pop);
        equip._ItemModel.AddComponent<BoxCollider>();

        var levelGo = Path(panel, "UpgradeLevel", false);
        var level = levelGo.AddComponent<UpgradeLevel>();
        Wire(level, ref level._ChangePlayerView, team);
        Path(levelGo, "back", true);
        Wire(level, ref level.UIGrid, Path(levelGo, "Scroll View/UIGrid", true).transform);
        Wire(level, ref level.flashLevel, Path(levelGo, "flashLevel", false));
        level._ItemModel.AddComponent<CardShow>();

        var starGo = Path(panel, "UpgradeStar", false);
        var star = starGo.AddComponent<UpgradeStar>();
        Wire(star, ref star._ChangePlayerView, team);
        Path(starGo, "back", true);
        Path(starGo, "guangxingdian", false);

        var pickGo = Path(panel, "PopSelPlayer", false);
        var pick = pickGo.AddComponent<PopSelPlayerView>();
        Wire(star, ref star._PopSelPlayerView, pick);
        Wire(pick, ref pick._UpgradeStarView, star);
        Path(pickGo, "back", true);
        Path(pickGo, "Scroll Bar", true);
        Wire(pick, ref pick.UIGrid, Path(pickGo, "Scroll View/UIGrid", true).transform);
        pick._ItemModel.AddComponent<CardShow>();

        var upgrade = Path(main, "EquipUpgrad", false);
        upgrade.AddComponent<EquipUpgradView>();
        Path(upgrade, "back", true);
        Path(upgrade, "quan", false);
        foreach (var name in new[] { "rightContent0", "rightContent1", "pageBtn0", "pageBtn1", "equipModel", "propTxt" })
            Path(upgrade, "dynamic/" + name, true);
    }

    // UI Root/Main/PlayerInfo [PlayerInfoView]
    //                               hidden; PlayerInfoView.cs:277 Find("Main/PlayerInfo"), shown by
    //                               PlayerInfoView.Show (ChangePlayerView.cs:99 and the atlases, friends)
    //   dynamic/Txt/<label>         the labels Awake collects by name and Init fills (PlayerInfoView.cs:48,
    //                               100-170): txt0..txt9, txtb0..txtb6, nameTxt, Lv, fightPointTxt,
    //                               infoTxt, pos1, pos2
    //   装备/itemModel1..4          PlayerInfoView.cs:44,306-309, the four gear slots
    //   Buttons/back, Buttons/Helper, DialogHelp (hidden)/ButtonCancel   PlayerInfoView.cs:46-69
    // UI Root/Main/Formation [FormationView]
    //                               hidden; ChangePlayerView.cs:93 UISwitch(..., "Formation", "Main")
    //   Buttons/back                FormationView.cs:26
    //   players/<formation>/<position>  hidden; the layouts (FormationView.cs:98), as on the team page
    //   PanelCard [UIPanel]/SelectBG, LC1 (hidden: the formation card template), Right
    //                               FormationView.cs:28-34
    //   Labels/Info, openInfo       FormationView.cs:31-32
    //   CardLeft/P1..P11            the position slots, each with lName (FormationView.cs:40-46,144)
    static void InfoPages(GameObject main)
    {
        var info = Path(main, "PlayerInfo", false);
        info.AddComponent<PlayerInfoView>();
        foreach (var name in new[] { "txt0", "txt1", "txt2", "txt3", "txt4", "txt5", "txt6", "txt7", "txt8", "txt9",
            "txtb0", "txtb1", "txtb2", "txtb3", "txtb4", "txtb5", "txtb6", "nameTxt", "Lv", "fightPointTxt", "infoTxt", "pos1", "pos2" })
            Path(info, "dynamic/Txt/" + name, true);
        for (int i = 1; i <= 4; i++)
            Path(info, "装备/itemModel" + i, true);
        Path(info, "Buttons/back", true);
        Path(info, "Buttons/Helper", true);
        Path(info, "DialogHelp", false);
        Path(info, "DialogHelp/ButtonCancel", true);

        var atlas = Path(main, "Formation", false);
        atlas.AddComponent<FormationView>();
        Path(atlas, "Buttons/back", true);
        Layouts(Path(atlas, "players", false));
        Path(atlas, "PanelCard", true).AddComponent<UIPanel>();
        Path(atlas, "PanelCard/SelectBG", true);
        Path(atlas, "PanelCard/LC1", false);
        Path(atlas, "PanelCard/Right", true);
        Path(atlas, "Labels/Info", true);
        Path(atlas, "Labels/openInfo", true);
        for (int i = 1; i <= 11; i++)
            Path(atlas, "CardLeft/P" + i + "/lName", true);
    }

    // The old team page, which no button of the hall opens:
    // UI Root/Main/TeamManage [TeamMain]  hidden; the page ChangePlayer.cs:245 and ChangeFormation.cs:43,48
    //                               switch back to
    //   FC [FightFormationCom]      TeamMain.FC, its layouts as the team page's
    //   (players, upgrade, changePlayer, back, curFormationTxt ...: TeamMain.cs:9-35 GameObject.Find,
    //   created where it looks them up)
    // UI Root/Main/ChangeFormation [ChangeFormation]  hidden; TeamMain.cs:75
    //   (_fmMode, UIGrid: blank children named after the fields; back, infoTxt found by name)
    // The old ChangePlayer component has no page of its own: the name TeamMain.cs:70 switches to,
    // "ChangePlayer", is the team page above (ChangePlayerView), which the hall opens.
    static void OldTeamPages(GameObject main)
    {
        var old = Path(main, "TeamManage", false);
        var teamMain = old.AddComponent<TeamMain>();
        var fc = Path(old, "FC", true).AddComponent<FightFormationCom>();
        Layouts(fc.gameObject);
        foreach (Transform layout in fc.transform)
            layout.gameObject.SetActive(false);
        Wire(teamMain, ref teamMain.FC, fc);
        Path(main, "ChangeFormation", false).AddComponent<ChangeFormation>();
    }

    /// <summary>
    /// One layout a row of the Formation table under parent, named as the code looks it up
    /// (the name without "-"), with a child for each of its positions.
    /// </summary>
    static void Layouts(GameObject parent)
    {
        foreach (var fc in PlayerData.dataConfig.Formation.Values)
            foreach (var pos in (fc.top + ";" + fc.mid + ";" + fc.after + ";" + fc.keeper).Split(';'))
                Path(parent, fc.name.Replace("-", string.Empty) + "/" + pos, true);
    }
}
