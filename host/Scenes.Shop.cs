// The Main scene's pages of the shop and VIP page, recharge, the card draw, the
// player market and lease and the atlases.
using UnityEngine;

public static partial class Scenes
{
    // UI Root/Main/Mall [MallView]  hidden; HomeCtor.cs:404 UISwitch(..., "Mall", "Main") (enterSVIP
    //                               HomeCtor.cs:99 too)
    //   Page                        MallView._Page, the goods page
    //     Buttons/RButton/装备, 道具  the tabs, named by the Shop table's tag; MallView.cs:117 walks
    //                               them in order, "装备" is the first one chosen (MallView.cs:131)
    //     mallList/Item1            hidden; the good template the lists clone (MallView.cs:103)
    //     mallList/UIScroll/item0, item1  the list of the i-th tab (MallView.cs:138)
    //   Page2                       MallView._Page2, the VIP page
    //     Buttons/RButton/1..3      the VIP level tabs, each with its "active" mark (MallView.cs:719,781)
    //   DialogBuy                   hidden; MallView._dialogBuyGo, the quantity dialog
    // UI Root/Main/Recharge [RechargeView]  hidden; HomeCtor.cs:206, PlayerInfoBar.cs:206, MallView.cs:164
    //   back                        RechargeView.cs:14 GameObject.Find("back")
    //   PopReward [StarPopRewardView]  hidden; RechargeView.cs:19
    // UI Root/Main/OpenBox [OpenBoxView]  hidden; HomeCtor.cs:195 UISwitch(..., "OpenBox", "Main")
    //   back                        OpenBoxView.cs:28 GameObject.Find("back")
    //   PopFlash10 [OpenBoxFlash]   hidden; OpenBoxView._PopFlash10, the ten-card reveal
    //   PopFlash1 [OpenBoxFlashOne] hidden; OpenBoxView._PopFlash1, the one-card reveal
    //   PlayerInfoBar [PlayerInfoBar]  OpenBoxView._PlayerInfoBar
    //   flashCard1, flashCard2      hidden; OpenBoxView.flashCard1/2, the free cards' flash
    // UI Root/Main/ExChange [ExChangeView]  hidden; MainHallView.cs:151 (球员市场/Items/bt1)
    //   back                        ExChangeView.cs:37
    //   dynamic/Scroll View/UIGrid  ExChangeView.UIGrid
    //   _ItemModel/box/s1, s2       the positions' labels of the cell template, which
    //                               ExChangeView.cs:186,196 finds with GetComponentInChildren<UILabel>
    //   dynamic/Scroll Bar          ExChangeView.cs:22 GameObject.Find("Scroll Bar")
    //   dynamic/DropContent         hidden; the position filter (ExChangeView.cs:23), its buttons
    //     All, FW ... GK/sActive    ExChangeView.cs:43,101 (the marks hidden)
    // UI Root/Main/Lease [LeaseView]  hidden; MainHallView.cs:162,170 (球员市场/Items/bt2)
    //   back                        LeaseView.cs:26
    //   DialogRefresh, DialogHelp   hidden; LeaseView.cs:21-22
    // UI Root/Main/ContactPokedex [ContactPokedex]  hidden; MainHallView.cs:114 (图鉴选择/Items/bt3),
    //                               LeaseView.cs:130
    //   back                        ContactPokedex.cs:36 GameObject.Find("back")
    //   dynamic/Scroll View/UIGrid  ContactPokedex.UIGrid
    //   dynamic/Scroll Bar          ContactPokedex.cs:21 GameObject.Find("Scroll Bar")
    // Prefabs/Toast/ContactPop [ContactPop]  the prefab ContactPokedex.cs:146 (ContactShow.cs:78 too)
    //                               clones under UI Root
    // UI Root/Main/Pokedex [PokedexView]  hidden; MainHallView.cs:100 (图鉴选择/Items/bt1)
    //   back                        PokedexView.cs:26
    //   dynamic/leftItem/playerItem hidden; the card template (PokedexView.cs:31), C1 [CardShow] and mask
    //   dynamic/leftItem/Scroll View/UIGrid  PokedexView.cs:28
    //   dynamic/DropContent         hidden; the filter list, PokedexView.cs:38-55:
    //     Buttons/最近获得, FW ... GK  one button a filter, named by what ShowCard filters on
    // UI Root/Main/CardAtlas [CardAtlasView]  hidden; MainHallView.cs:121 (图鉴选择/Items/bt4)
    //   Buttons/back                CardAtlasView.cs:19
    //   CardLeft/Card0              the chosen card's slot (CardAtlasView.cs:25, CardBox walks its children)
    //   CardScroll/Item             hidden; the card template (CardAtlasView.cs:53)
    //   (the pages' labels, the cells of the lists: created where the code looks them up; the
    //   item templates ExChangeView._ItemModel, ContactPokedex._ItemModel/_TeamModel and the
    //   reveals' _model are blank children named after the fields)
    static partial void ShopPages(GameObject main)
    {
        var mall = Path(main, "Mall", false);
        var mallView = mall.AddComponent<MallView>();
        var page = Path(mall, "Page", true);
        Wire(mallView, ref mallView._Page, page);
        Path(page, "Buttons/RButton/装备", true);
        Path(page, "Buttons/RButton/道具", true);
        Path(page, "mallList/Item1", false);
        Path(page, "mallList/UIScroll/item0", true);
        Path(page, "mallList/UIScroll/item1", true);
        var page2 = Path(mall, "Page2", false);
        Wire(mallView, ref mallView._Page2, page2);
        for (int vip = 1; vip <= 3; vip++)
            Path(page2, "Buttons/RButton/" + vip + "/active", false);
        Wire(mallView, ref mallView._dialogBuyGo, Path(mall, "DialogBuy", false));

        var recharge = Path(main, "Recharge", false);
        recharge.AddComponent<RechargeView>();
        Path(recharge, "back", true);
        Path(recharge, "PopReward", false).AddComponent<StarPopRewardView>();

        var openBox = Path(main, "OpenBox", false);
        var openBoxView = openBox.AddComponent<OpenBoxView>();
        Path(openBox, "back", true);
        Wire(openBoxView, ref openBoxView._PopFlash10, Path(openBox, "PopFlash10", false).AddComponent<OpenBoxFlash>());
        Wire(openBoxView, ref openBoxView._PopFlash1, Path(openBox, "PopFlash1", false).AddComponent<OpenBoxFlashOne>());
        Wire(openBoxView, ref openBoxView._PlayerInfoBar, Path(openBox, "PlayerInfoBar", true).AddComponent<PlayerInfoBar>());
        Wire(openBoxView, ref openBoxView.flashCard1, Path(openBox, "flashCard1", false));
        Wire(openBoxView, ref openBoxView.flashCard2, Path(openBox, "flashCard2", false));

        var exChange = Path(main, "ExChange", false);
        var exChangeView = exChange.AddComponent<ExChangeView>();
        Path(exChange, "back", true);
        Wire(exChangeView, ref exChangeView.UIGrid, Path(exChange, "dynamic/Scroll View/UIGrid", true).transform);
        Path(exChangeView._ItemModel, "box/s1/Content", true).AddComponent<UILabel>();
        Path(exChangeView._ItemModel, "box/s2/Content", true).AddComponent<UILabel>();
        Path(exChange, "dynamic/Scroll Bar", true);
        Path(exChange, "dynamic/DropContent", false);
        foreach (var pos in new[] { "All", "FW", "ST", "AMF", "SMF", "DMF", "SB", "CB", "GK" })
            Path(exChange, "dynamic/DropContent/" + pos + "/sActive", false);

        var lease = Path(main, "Lease", false);
        lease.AddComponent<LeaseView>();
        Path(lease, "back", true);
        Path(lease, "DialogRefresh", false);
        Path(lease, "DialogHelp", false);

        var contact = Path(main, "ContactPokedex", false);
        var contactPokedex = contact.AddComponent<ContactPokedex>();
        Path(contact, "back", true);
        Wire(contactPokedex, ref contactPokedex.UIGrid, Path(contact, "dynamic/Scroll View/UIGrid", true).transform);
        Path(contact, "dynamic/Scroll Bar", true);
        ((GameObject)Resources.Load("Prefabs/Toast/ContactPop")).GetComponent<ContactPop>();

        var pokedex = Path(main, "Pokedex", false);
        pokedex.AddComponent<PokedexView>();
        Path(pokedex, "back", true);
        var playerItem = Path(pokedex, "dynamic/leftItem/playerItem", false);
        Path(playerItem, "C1", true).AddComponent<CardShow>();
        Path(playerItem, "mask", false);
        Path(pokedex, "dynamic/leftItem/Scroll View/UIGrid", true);
        Path(pokedex, "dynamic/DropContent", false);
        foreach (var filter in new[] { "最近获得", "FW", "ST", "AMF", "SMF", "DMF", "SB", "CB", "GK" })
            Path(pokedex, "dynamic/DropContent/Buttons/" + filter, true);

        var cardAtlas = Path(main, "CardAtlas", false);
        cardAtlas.AddComponent<CardAtlasView>();
        Path(cardAtlas, "Buttons/back", true);
        Path(cardAtlas, "CardLeft/Card0", true);
        Path(cardAtlas, "CardScroll/Item", false);
    }
}
