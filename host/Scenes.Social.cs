// The Main scene's pages of friends and the friendly match, mail and tasks.
using UnityEngine;

public static partial class Scenes
{
    // UI Root/Main/Friends          hidden; HomeCtor.cs:506 and MailView.cs:473 UISwitch(..., "Friends", "Main");
    //                               FriendsListView.cs:24 goPa
    //   back                        FriendsListView.cs:75, FriendsInfo.cs:45 GameObject.Find("back"),
    //                               shared by the list and the detail
    //   FriendList [FriendsListView]  FriendsInfo.cs:218 (the detail's back shows it again)
    //     Scroll View/UIGrid        FriendsListView.cs:25 GameObject.Find("Scroll View"); FriendsListView.UIGrid
    //     Scroll Bar                FriendsListView.cs:27
    //     Buttons/input/NickName [UIInput]  FriendsListView.cs:28 (the search name; FriendsListView.NickName)
    //     Buttons/addBtn            FriendsListView.cs:100
    //     (friendBtn, pushFriendBtn, friendNumTxt and the row template _ItemModel: blank children
    //     named after the fields; a row's Lv, VIPLV, Pow, ite/Logo, ite/LName, bt1/Tpow, bt2 are
    //     created where FriendsListView.cs:220-227 looks them up)
    //   FriendInfo [FriendsInfo]    hidden; FriendsListView.cs:26
    //     CardLeft/Card1..Card11    FriendsInfo.cs:41 the team's card slots (ChangePlayerView.CardBox.AddChild)
    //     FC [FightFormationCom]    FriendsInfo.FC, no ChangePlayer behind it; its layouts by formation
    //                               name, 442/<position> for each position of the Formation table
    //                               (CardBox.SetData, ChangePlayerView.cs:554-568)
    //     Labels/remain, Lv, Team, Pow, rank1..rank5, Buttons/FightButton, ContactBox [ContactShow]:
    //                               created where FriendsInfo.cs:58-112 looks them up
    static partial void SocialPages(GameObject main)
    {
        var friends = Path(main, "Friends", false);
        Path(friends, "back", true);
        var listGo = Path(friends, "FriendList", true);
        var list = listGo.AddComponent<FriendsListView>();
        Wire(list, ref list.UIGrid, Path(listGo, "Scroll View/UIGrid", true).transform);
        Path(listGo, "Scroll Bar", true);
        Wire(list, ref list.NickName, Path(listGo, "Buttons/input/NickName", true).AddComponent<UIInput>());
        Path(listGo, "Buttons/addBtn", true);

        var infoGo = Path(friends, "FriendInfo", false);
        var info = infoGo.AddComponent<FriendsInfo>();
        Wire(info, ref info._StarCraftView, null);
        for (int i = 1; i <= 11; i++)
            Path(infoGo, "CardLeft/Card" + i, true);
        var fc = info.FC;
        Wire(fc, ref fc._ChangePlayer, null);
        foreach (var pos in new[] { "LST", "RST", "LSMF", "LDMF", "RDMF", "RSMF", "LSB", "LCB", "RCB", "RSB", "GK" })
            Path(fc.gameObject, "442/" + pos, true);

        MailPage(main);
        TaskPage(main);
    }

    // UI Root/Main/Mail [MailView]  hidden; HomeCtor.cs:418,432 UISwitch(..., "Mail", "Main"), and
    //                               HomeCtor.InitData after a cup replay (openPage "Mail", MailView.cs:518)
    //   BackButton                  MailView.cs:53 GameObject.Find("BackButton")
    //   dynamic/Buttons/btn0..btn4  the five tabs (MailView.cs:25-49), each with its "new" mark (MailView.cs:98-102)
    //   Scroll View/UIGrid          MailView.cs:20 GameObject.Find("Scroll View"); MailView.UIGrid
    //   _ItemModel                  the row template: btnL, btnR and Award/award1..award4 hidden; the code
    //                               only switches them on (MailView.cs:210-235, 262-350); info, New,
    //                               time, the buttons' Tpow created where looked up
    //   PopReward [StarPopRewardView]  hidden; MailView.cs:21, the claim's reward popup
    //     back, Mask                StarPopRewardView.cs:20-21 (the cells' template: a blank _ItemModel)
    static void MailPage(GameObject main)
    {
        var mailGo = Path(main, "Mail", false);
        var mail = mailGo.AddComponent<MailView>();
        Path(mailGo, "BackButton", true);
        for (int i = 0; i < 5; i++)
            Path(mailGo, "dynamic/Buttons/btn" + i + "/new", false);
        Wire(mail, ref mail.UIGrid, Path(mailGo, "Scroll View/UIGrid", true).transform);
        Path(mail._ItemModel, "btnL", false);
        Path(mail._ItemModel, "btnR", false);
        for (int i = 1; i <= 4; i++)
            Path(mail._ItemModel, "Award/award" + i, false);
        PopReward(mailGo);
    }

    /// <summary>The reward popup StarPopRewardView under page (MailView.cs:21, TaskView.cs:22); no alliance behind it.</summary>
    static void PopReward(GameObject page)
    {
        var popGo = Path(page, "PopReward", false);
        var pop = popGo.AddComponent<StarPopRewardView>();
        Wire(pop, ref pop._StarCraftView, null);
        Path(popGo, "back", true);
        Path(popGo, "Mask", true);
    }

    // UI Root/Main/Task [TaskView]  hidden; HomeCtor.cs:394,478 UISwitch(..., "Task", "Main");
    //                               TaskView._Page is the page itself
    //   Buttons/BackButton          TaskView.cs:53
    //   Buttons/RButton/主线任务, 每日任务  the tabs, each with its "new" mark (TaskView.cs:54,65,87,264);
    //                               the i-th tab's list is the scroll "item"+i (TaskView.cs:78)
    //   Buttons/TopButton/Item1     hidden: the row template the lists clone (TaskView.cs:57,111); its
    //                               Award/award1..award3 the reward slots, each with TContent (TaskView.cs:304,329)
    //   Buttons/TopButton/UIScroll/item0, item1 [UIScrollView]  the lists (TaskView.cs:78, Scroll):
    //     Scrollbar, UIScroll [UIPanel]/Group [UITable]; item1's hidden until its tab is chosen
    //     (Scroll.Show, TaskView.cs:155,342)
    //   Element/prompt              TaskView.cs:23, shown when the tab has no task
    //   PopReward [StarPopRewardView]  hidden; TaskView.cs:22
    static void TaskPage(GameObject main)
    {
        var taskGo = Path(main, "Task", false);
        var task = taskGo.AddComponent<TaskView>();
        Wire(task, ref task._Page, taskGo);
        Path(taskGo, "Buttons/BackButton", true);
        Path(taskGo, "Buttons/RButton/主线任务/new", false);
        Path(taskGo, "Buttons/RButton/每日任务/new", false);
        var item = Path(taskGo, "Buttons/TopButton/Item1", false);
        for (int i = 1; i <= 3; i++)
            Path(item, "Award/award" + i + "/TContent", true);
        item.transform.Find("Award").gameObject.AddComponent<UITable>();
        for (int i = 0; i < 2; i++)
        {
            var scroll = Path(taskGo, "Buttons/TopButton/UIScroll/item" + i, true);
            scroll.AddComponent<UIScrollView>();
            Path(scroll, "Scrollbar", i == 0);
            Path(scroll, "UIScroll", true).AddComponent<UIPanel>();
            Path(scroll, "UIScroll/Group", i == 0).AddComponent<UITable>();
        }
        Wire(task, ref task._prompt, Path(taskGo, "Element/prompt", true));
        PopReward(taskGo);
    }
}
