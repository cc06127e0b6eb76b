// The Main scene's pages of the bag, hero growth and the tactics tree.
using UnityEngine;

public static partial class Scenes
{
    // UI Root/Main/Bag [BagView]    hidden; HomeCtor.cs:343 UISwitch(..., "Bag", "Main")
    //   back                        BagView.cs:59 GameObject.Find("back") (PopComposeView.cs:75,121 too)
    //   dynamic                     BagView._Content (BagView.cs:50)
    //     btn/btn0..btn3            the four tabs: BagView.cs:53 GameObject.Find("btn"+i), BagView.cs:109
    //     rightContent0..3          hidden; the detail panel of each tab (BagView.cs:120)
    //       suitPop                 hidden; the set popup of rightContent0 (BagView.cs:482)
    //     numItemTxt                BagView.cs:80
    //     Scroll View/UIGrid        BagView.cs:47 GameObject.Find("Scroll View"); BagView.UIGrid
    //     Scroll Bar                BagView.cs:48
    //   pop/PopReward [StarPopRewardView]  hidden; BagView.cs:49
    //   pop/PopSell [PopSellView]   hidden; BagView._popSellView, PopSellView._BagView
    //   pop/PopPlayer [PopPlayerView]  hidden; BagView._popPlayerView, PopPlayerView._BagView
    //   pop/PopCompose [PopComposeView]  hidden; BagView._popComposeView, PopComposeView._BagView
    //                               (no code opens it)
    //     quan                      PopComposeView.cs:44
    //   (cardBig [CardView] of rightContent2, the tab cells: created where BagView looks them up;
    //   the cell template BagView._ItemModel is a blank child named after the field)
    // UI Root/Main/ProtagonistUpgrade [ProtagonistUpgradeView]
    //                               hidden; HomeCtor.cs:135 UISwitch(..., "ProtagonistUpgrade", "Main"),
    //                               ProtagonistUpgradeView.cs:256
    //   dynamic/Txt/txt1..txt6, nameTxt, fightPointTxt, pos1, pos2
    //                               the labels Awake collects by name (ProtagonistUpgradeView.cs:36,138)
    //   dynamic/Exp/<growth key>    the six bars, named by the roleGrowth keys (ProtagonistUpgradeView.cs:39,169)
    //   Buttons/back, Buttons/AddOne (hidden)  ProtagonistUpgradeView.cs:42,47
    //   Buttons/right/<growth key>  the six growth buttons; the name is the growth request's
    //                               throughName (ProtagonistUpgradeView.cs:48,59)
    //   doubleTime/Button           the double-growth card (ProtagonistUpgradeView.cs:118,120)
    //   Pop                         hidden; the breakthrough popup, ProtagonistUpgradeView._Pop
    //                               (ProtagonistUpgradeView.cs:119,330)
    // UI Root/Main/Tactics [Tactics]  hidden; HomeCtor.cs:447 UISwitch(..., "Tactics", "Main")
    //   back                        Tactics.cs:80 GameObject.Find("back")
    //   dynamic/tPoint, att_btn, def_btn, fm_btn   Tactics.cs:44-47 GameObject.Find
    //   dynamic/info_btn, re_btn    Tactics.cs:96-97
    //   dynamic/Scroll View         Tactics.cs:48
    //     tAtt, tDef, tFm           Tactics.tAtt/tDef/tFm: the three trees, only the attack one shown
    //                               (items "item"+tid created where Tactics.cs:504,549,591 look them up)
    //   dynamic/tAttTitle, tDefTitle, tFmTitle   their titles, likewise
    //   TacticsGuide [TacticsGuide] hidden; Tactics.popGuide, opened by info_btn (Tactics.cs:166)
    static partial void BagPages(GameObject main)
    {
        var bag = Path(main, "Bag", false);
        var bagView = bag.AddComponent<BagView>();
        Path(bag, "back", true);
        var dynamic = Path(bag, "dynamic", true);
        Wire(bagView, ref bagView._Content, dynamic);
        for (int i = 0; i < 4; i++)
        {
            Path(dynamic, "btn/btn" + i, true);
            Path(bag, "dynamic/rightContent" + i, false);
        }
        Path(bag, "dynamic/rightContent0/suitPop", false);
        Path(bag, "dynamic/numItemTxt", true);
        Wire(bagView, ref bagView.UIGrid, Path(bag, "dynamic/Scroll View/UIGrid", true).transform);
        Path(bag, "dynamic/Scroll Bar", true);
        Path(bag, "pop/PopReward", false).AddComponent<StarPopRewardView>();
        var sell = Path(bag, "pop/PopSell", false).AddComponent<PopSellView>();
        Wire(bagView, ref bagView._popSellView, sell);
        Wire(sell, ref sell._BagView, bagView);
        var player = Path(bag, "pop/PopPlayer", false).AddComponent<PopPlayerView>();
        Wire(bagView, ref bagView._popPlayerView, player);
        Wire(player, ref player._BagView, bagView);
        var compose = Path(bag, "pop/PopCompose", false).AddComponent<PopComposeView>();
        Wire(bagView, ref bagView._popComposeView, compose);
        Wire(compose, ref compose._BagView, bagView);

        var growth = Path(main, "ProtagonistUpgrade", false);
        var growthView = growth.AddComponent<ProtagonistUpgradeView>();
        foreach (var name in new[] { "txt1", "txt2", "txt3", "txt4", "txt5", "txt6", "nameTxt", "fightPointTxt", "pos1", "pos2" })
            Path(growth, "dynamic/Txt/" + name, true);
        foreach (var key in new[] { "strength", "shoot", "through", "pass", "defence", "save" })
        {
            Path(growth, "dynamic/Exp/" + key, true);
            Path(growth, "Buttons/right/" + key, true);
        }
        Path(growth, "Buttons/back", true);
        Path(growth, "Buttons/AddOne", false);
        Path(growth, "doubleTime/Button", true);
        Wire(growthView, ref growthView._Pop, Path(growth, "Pop", false));

        var tacticsPage = Path(main, "Tactics", false);
        var tactics = tacticsPage.AddComponent<Tactics>();
        Path(tacticsPage, "back", true);
        foreach (var name in new[] { "tPoint", "att_btn", "def_btn", "fm_btn", "info_btn", "re_btn" })
            Path(tacticsPage, "dynamic/" + name, true);
        Wire(tactics, ref tactics.tAtt, Path(tacticsPage, "dynamic/Scroll View/tAtt", true));
        Wire(tactics, ref tactics.tDef, Path(tacticsPage, "dynamic/Scroll View/tDef", false));
        Wire(tactics, ref tactics.tFm, Path(tacticsPage, "dynamic/Scroll View/tFm", false));
        Wire(tactics, ref tactics.tAttTitle, Path(tacticsPage, "dynamic/tAttTitle", true));
        Wire(tactics, ref tactics.tDefTitle, Path(tacticsPage, "dynamic/tDefTitle", false));
        Wire(tactics, ref tactics.tFmTitle, Path(tacticsPage, "dynamic/tFmTitle", false));
        var guide = Path(tacticsPage, "TacticsGuide", false);
        guide.AddComponent<TacticsGuide>();
        Wire(tactics, ref tactics.popGuide, guide);
    }
}
