// The Main scene's page of the star alliance.
using UnityEngine;

public static partial class Scenes
{
    // UI Root/Main/StarCraft [StarCraftView]
    //                               hidden; HomeCtor.cs:304 UISwitch(..., "StarCraft", "Main") (also
    //                               MailView.cs:446, BeStrongView.cs:157); StarCraftView.OnEnable
    //                               shows the panels below that fit (StarCraftView.cs:44-63)
    //   back                        the page's one back button, which each panel takes over when it
    //                               shows: GameObject.Find("back") (StarCraftCreateView.cs:14,
    //                               StarCraftMainView.cs:30, StarCraftCreateTeamView.cs:304,
    //                               StarCraftScienceView.cs:49, StarCraftRankView.cs:26,
    //                               StarCraftCallView.cs:16, FriendsInfo.cs:45)
    //   Create [StarCraftCreateView]          hidden; StarCraftView._StarCraftCreateView
    //     CreateStar                StarCraftCreateView.cs:17 GameObject.Find("CreateStar")
    //   CreateLogo [StarCraftCreateLogoView]  hidden; StarCraftView._StarCraftCreateLogoView
    //     dynamic/logo, arrowL, arrowR, nextBtn, Lineup   StarCraftCreateLogoView.cs:20-36
    //     Shading, NickName [UIInput]   the fields' blank children (the name is typed into NickName)
    //     LineupList                StarCraftCreateLogoView._LineupGo: the formation list
    //                               (ChangePlayerView.cs:939-943), which Awake flips to hidden
    //       Scroll/C1               hidden: the row template AddLine clones into Scroll/Line
    //   CreateTeam [StarCraftCreateTeamView]  hidden; StarCraftView._StarCraftCreateTeamView: the
    //                               squad, in create mode (StarCraftView.cs:134) or to manage it (:215)
    //     Scroll View/UIGrid        StarCraftCreateTeamView.cs:55 GameObject.Find("Scroll View");
    //                               StarCraftCreateTeamView.UIGrid: the star friends, item0.. (:478)
    //     _ItemModel                the friend template (a blank child named after the field);
    //       s1/Label, s2/Label      the position labels it reads with GetComponentInChildren (:493,501)
    //     CardLeft/L1..L11          the eleven pitch cards (CardBox.AddChild, StarCraftCreateTeamView.cs:60)
    //     FC [FightFormationCom]    StarCraftCreateTeamView.FC, whose "442"... layouts CardBox.SetData
    //                               reads (ChangePlayerView.cs:554); no team page behind it here
    //                               (FightFormationCom._ChangePlayer stays null, FightFormationCom.cs:56)
    //     dynamic/levelTxt, fpTxt, logo, nameTxt, Shading, Lineup   StarCraftCreateTeamView.cs:57-66,288-289
    //     Create                    StarCraftCreateTeamView._Create; Create/dynamic/CreateStar (:316)
    //     Admin                     StarCraftCreateTeamView._Admin; Admin/dynamic/numTxt, recoverBtn (:323-325)
    //     LineupList                StarCraftCreateTeamView._LineupGo, as above
    //     TeamPop [StarTeamPopView] hidden; StarCraftCreateTeamView._StarTeamPopView: the swap popup
    //                               (dynamic/back, okBtn, posTxt, numTxt, playerL, playerR ...: StarTeamPopView.cs:17-66)
    //   MainMenu [StarCraftMainView]          hidden; StarCraftView._StarCraftMainView
    //     dynamic/Btn/btn1..btn4    manage, technology, ranking, summons (StarCraftMainView.cs:11-21)
    //   Map [StarCraftMapView]      hidden; StarCraftView._StarCraftMapView
    //     MapScroll [UIScrollView]  StarCraftView._ScrollView, which the map recentres (StarCraftMapView.cs:131)
    //       StarData                StarCraftMapView.StarData: Star1..Star16 (the rivals, by id), MyStar
    //                               (StarCraftMapView.cs:47-70,140)
    //   PopLook [StarPopLookView]   hidden; StarCraftView._StarPopLookView: back, Content/... (StarPopLookView.cs:17-44)
    //   Science [StarCraftScienceView]        hidden; StarCraftView._StarCraftScienceView:
    //                               leftBtn/Btn1..3, rightContent/ScienceItem1..3 (StarCraftScienceView.cs:30,96)
    //   Rank [StarCraftRankView]    hidden; StarCraftView._StarCraftRankView
    //     Scroll View/UIGrid        StarCraftRankView.cs:20 GameObject.Find("Scroll View"); StarCraftRankView.UIGrid
    //     downContent/...           StarCraftRankView.cs:30-40 (rows from the blank _ItemModel)
    //   Call [StarCraftCallView]    hidden; StarCraftView._StarCraftCallView: card0..card2/callBtn (StarCraftCallView.cs:18-23)
    //   Notice [StarCraftNoticeView]          hidden; StarCraftView._StarCraftNoticeView: NoticeText, NoticeText2
    //   PlayerInfoBar [StarCraftPlayerInfoBar] hidden; StarCraftView._StarCraftPlayerInfoBar: Labels/...
    //                               (StarCraftPlayerInfoBar.cs:25-37; _rankSocre is Labels/Energy, _Money Labels/Money)
    //   PopReward [StarPopRewardView]         hidden; StarCraftView._StarPopRewardView: back, Mask, UIGrid
    //   FriendsInfo [FriendsInfo]   hidden; StarCraftView._FriendsInfo: a rival's squad
    //     CardLeft/L1..L11          FriendsInfo.cs:41 (CardBox.AddChild)
    //     FC [FightFormationCom]    FriendsInfo.FC, as CreateTeam's
    static partial void StarCraftPages(GameObject main)
    {
        var page = Path(main, "StarCraft", false);
        var view = page.AddComponent<StarCraftView>();
        Path(page, "back", true);

        var create = Path(page, "Create", false).AddComponent<StarCraftCreateView>();
        Wire(create, ref create._StarCraftView, view);
        Wire(view, ref view._StarCraftCreateView, create);
        Path(create.gameObject, "CreateStar", true);

        var logo = Path(page, "CreateLogo", false).AddComponent<StarCraftCreateLogoView>();
        Wire(logo, ref logo._StarCraftView, view);
        Wire(view, ref view._StarCraftCreateLogoView, logo);
        Wire(logo, ref logo._LineupGo, StarLineupList(logo.gameObject));

        var team = Path(page, "CreateTeam", false).AddComponent<StarCraftCreateTeamView>();
        Wire(team, ref team._StarCraftView, view);
        Wire(view, ref view._StarCraftCreateTeamView, team);
        Wire(team, ref team.UIGrid, Path(team.gameObject, "Scroll View/UIGrid", true).transform);
        Path(team._ItemModel, "s1/Label", true).AddComponent<UILabel>();
        Path(team._ItemModel, "s2/Label", true).AddComponent<UILabel>();
        StarCards(team.gameObject);
        Wire(team.FC, ref team.FC._ChangePlayer, null);
        Wire(team, ref team._Create, Path(team.gameObject, "Create", true));
        Wire(team, ref team._Admin, Path(team.gameObject, "Admin", true));
        Wire(team, ref team._LineupGo, StarLineupList(team.gameObject));
        var pop = Path(team.gameObject, "TeamPop", false).AddComponent<StarTeamPopView>();
        Wire(pop, ref pop._StarCraftView, view);
        Wire(team, ref team._StarTeamPopView, pop);

        var menu = Path(page, "MainMenu", false).AddComponent<StarCraftMainView>();
        Wire(menu, ref menu._StarCraftView, view);
        Wire(view, ref view._StarCraftMainView, menu);

        var map = Path(page, "Map", false).AddComponent<StarCraftMapView>();
        Wire(map, ref map._StarCraftView, view);
        Wire(view, ref view._StarCraftMapView, map);
        var scroll = Path(map.gameObject, "MapScroll", true);
        Wire(view, ref view._ScrollView, scroll.AddComponent<UIScrollView>());
        Wire(map, ref map.StarData, Path(scroll, "StarData", true).transform);

        var look = Path(page, "PopLook", false).AddComponent<StarPopLookView>();
        Wire(look, ref look._StarCraftView, view);
        Wire(view, ref view._StarPopLookView, look);

        var science = Path(page, "Science", false).AddComponent<StarCraftScienceView>();
        Wire(science, ref science._StarCraftView, view);
        Wire(view, ref view._StarCraftScienceView, science);

        var rank = Path(page, "Rank", false).AddComponent<StarCraftRankView>();
        Wire(rank, ref rank._StarCraftView, view);
        Wire(view, ref view._StarCraftRankView, rank);
        Wire(rank, ref rank.UIGrid, Path(rank.gameObject, "Scroll View/UIGrid", true).transform);

        var call = Path(page, "Call", false).AddComponent<StarCraftCallView>();
        Wire(call, ref call._StarCraftView, view);
        Wire(view, ref view._StarCraftCallView, call);

        var notice = Path(page, "Notice", false).AddComponent<StarCraftNoticeView>();
        Wire(notice, ref notice._StarCraftView, view);
        Wire(view, ref view._StarCraftNoticeView, notice);

        var bar = Path(page, "PlayerInfoBar", false).AddComponent<StarCraftPlayerInfoBar>();
        Wire(bar, ref bar._rankSocre, Path(bar.gameObject, "Labels/Energy", true).AddComponent<UILabel>());
        Wire(bar, ref bar._Money, Path(bar.gameObject, "Labels/Money", true).AddComponent<UILabel>());
        Wire(view, ref view._StarCraftPlayerInfoBar, bar);

        var reward = Path(page, "PopReward", false).AddComponent<StarPopRewardView>();
        Wire(reward, ref reward._StarCraftView, view);
        Wire(view, ref view._StarPopRewardView, reward);

        var info = Path(page, "FriendsInfo", false).AddComponent<FriendsInfo>();
        Wire(info, ref info._StarCraftView, view);
        Wire(view, ref view._FriendsInfo, info);
        Wire(info.FC, ref info.FC._ChangePlayer, null);
        StarCards(info.gameObject);
    }

    /// <summary>The formation list a Lineup reads (ChangePlayerView.cs:939-943), its row template hidden.</summary>
    static GameObject StarLineupList(GameObject owner)
    {
        var list = Path(owner, "LineupList", true);
        Path(list, "Scroll/C1", false);
        return list;
    }

    /// <summary>CardLeft with the eleven pitch cards a CardBox collects (ChangePlayerView.cs:427).</summary>
    static void StarCards(GameObject owner)
    {
        for (int i = 1; i <= 11; i++)
            Path(owner, "CardLeft/L" + i, true);
    }
}
