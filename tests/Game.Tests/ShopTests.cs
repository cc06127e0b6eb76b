/*
 * Plays hall screens through a GameProcess, clicking paths under UI Root and reading labels and
 * PlayerData fields to follow gems, coins, items and players as each purchase, draw or hire goes
 * through or is refused. GameProcess.InHall starts the game in the main hall, optionally as a
 * named user with other data such as rich or lessee. Run takes command strings such as click,
 * press, type, wait and show, and each game is disposed at the end of its test by using. Mall and
 * Lease hold the shared path prefixes.
 */
using Xunit;

/// <summary>Shop and VIP page, recharge, card draw, player market and lease, atlases, played from the hall.</summary>
public class ShopTests
{
    /// <summary>
    /// Both prefixes end with a slash so child names can be appended directly.
    /// </summary>
    const string Mall = "UI Root/Main/Mall/";
    const string Lease = "UI Root/Main/Lease/dynamic/";

    [Fact]
    public void MallBuysAGoodAndRefusesWhatTheGemsDoNotCover()
    {
        using var game = GameProcess.InHall();
        // Opening the mall and its items tab selects a good whose daily limit reads 5.
        game.Run("click UI Root/Main/MainHall/MallButton", "click " + Mall + "Page/Buttons/RButton/道具");
        Assert.Equal("Energy Drink", game.Label(Mall + "Page/Info/Labels/lName"));
        Assert.Equal("今日限购 5件", game.Label(Mall + "Page/Info/Labels/lcount2"));

        // two at 300 gems each with 500 gems: the game refuses before sending anything
        game.Run("click " + Mall + "Page/Buttons/BuyButton", "click " + Mall + "DialogBuy/ButtonAdd");
        // One click of ButtonAdd from the starting count of 1 gives 2 × 300 = 600 gems, more than
        // the 500 held.
        Assert.Equal("600", game.Label(Mall + "DialogBuy/Money"));
        game.Run("click " + Mall + "DialogBuy/ButtonYes");
        Assert.Equal("宝石不足", game.Label("UI Root/PanelToast(Clone)/_LabelMessage"));
        // The unchanged 500 shows the refusal left the role's gems alone.
        Assert.Equal(500, game.Get("PlayerData", "roleInfo.rmb"));

        // a long press keeps counting, up to the day's limit of 5 and down to 1
        game.Run("press " + Mall + "DialogBuy/ButtonAdd 1");
        // The one-second press climbs to the limit of 5, so 5 × 300 = 1,500, shown with a
        // thousands separator; the matching press on ButtonCut goes back to 1 and 300.
        Assert.Equal("1,500", game.Label(Mall + "DialogBuy/Money"));
        game.Run("press " + Mall + "DialogBuy/ButtonCut 1");
        Assert.Equal("300", game.Label(Mall + "DialogBuy/Money"));
        // Buying one drink spends 300 of 500 gems, leaving 200, and the day's remaining count
        // falls from 5 to 4.
        game.Run("click " + Mall + "DialogBuy/ButtonYes", "wait 1");
        Assert.Contains("购买成功", game.Run("show UI Root"));
        Assert.Equal("200", game.Label(Mall + "Page/Labels/RMB"));
        Assert.Equal("今日限购 4件", game.Label(Mall + "Page/Info/Labels/lcount2"));
        dynamic drinks = game.Get("PlayerData", "roleInfo.items");
        Assert.Equal(4, (int)drinks[0].num);

        game.Run("click " + Mall + "Page/Buttons/VIPButton");
        Assert.Equal("VIP2", game.Label(Mall + "Page2/Labels/VipTo"));
        Assert.Equal("0/200", game.Label(Mall + "Page2/Labels/VipProgress"));
    }

    [Fact]
    public void RechargeOrdersButThePaymentCheckAnswersUnpaid()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Recharge", "wait 1");
        // The wait lets the recharge list load before the item2 labels are read.
        Assert.Equal("×680", game.Label("UI Root/Main/Recharge/dynamic/item2/numTxt"));
        Assert.Equal("¥ 68元", game.Label("UI Root/Main/Recharge/dynamic/item2/BuyBtn/Label"));

        // the order is made; the platform payment never answers
        game.Run("click UI Root/Main/Recharge/dynamic/item2/BuyBtn", "wait 2");
        // The buy click stores the order id in PlayerData.orderId, and no dialog shows while
        // nothing has answered the payment.
        Assert.Equal("order-1", game.Get("PlayerData", "orderId"));
        Assert.DoesNotContain("Dialog(Clone)", game.Run("show UI Root"));

        // the test stands in for the platform calling back "paid": the server's check says unpaid
        dynamic sdk = game.Get("AndroidSDK", "androidSDK");
        sdk.SendMessage("PayResults", "成功");
        game.Run("wait 1");
        Assert.Equal("充值失败 请重试!", game.Label("UI Root/Dialog(Clone)/_LabelMessage"));
        Assert.Equal(500, game.Get("PlayerData", "roleInfo.rmb"));
        Assert.Equal("500", game.Label("UI Root/Main/Recharge/dynamic/rmbTxt"));
    }

    [Fact]
    public void CardDrawRevealsAFreeCardSendsAPaidOneWithoutGemsToRechargeAndTenForTheGems()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Package", "wait 1");
        // card0 offers its free draw now, while card1 counts down 59 minutes 59 seconds to its
        // next free one.
        Assert.Equal("[ff00ff]免费[-]", game.Label("UI Root/Main/OpenBox/card0/Content/txt1"));
        Assert.Equal("59分钟59秒 后免费", game.Label("UI Root/Main/OpenBox/card1/Content/txt2"));

        // The free draw brings the role's player list to 15, and after OK the day's free count on
        // card0 reads 0.
        game.Run("click UI Root/Main/OpenBox/card0/callBtn", "wait 3");
        Assert.Equal("Vic Lane", game.Label("UI Root/Main/OpenBox/PopFlash1/item/player/lName"));
        Assert.Equal(15, game.Get("PlayerData", "roleInfo.players.Count"));
        game.Run("click UI Root/Main/OpenBox/PopFlash1/OK");
        Assert.Equal("今日免费次数 [969696]0[-]", game.Label("UI Root/Main/OpenBox/card0/Content/txt2"));

        // the ten-card draw costs 980 gems, the player has 500
        game.Run("click UI Root/Main/OpenBox/card2/callBtn");
        // With too few gems the ten-card draw asks first; Yes leads to the recharge page,
        // recognised by its 1:10 rate label.
        Assert.Equal("宝石不足无法召唤，是否前往充值？", game.Label("UI Root/Dialog(Clone)/_LabelMessage"));
        game.Run("click UI Root/Dialog(Clone)/_ButtonYes", "wait 1");
        Assert.Contains("rateTxt  label=\"兑换比例 1:10\"", game.Run("show UI Root/Main/Recharge"));

        // "rich" holds the 980 gems: ten cards show
        using var rich = GameProcess.InHall("rich");
        rich.Run("click UI Root/Main/MainHall/Package", "wait 1", "click UI Root/Main/OpenBox/card2/callBtn", "wait 8");
        // The ten cards are numbered item0 to item9, so item9 is the last one shown.
        Assert.Equal("Nick Shaw", rich.Label("UI Root/Main/OpenBox/PopFlash10/item9/player/lName"));
        Assert.Equal("520", rich.Label("UI Root/Main/OpenBox/PopFlash10/money"));
    }

    [Fact]
    public void MarketExchangesVouchersForAPlayer()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/Exchange", "click UI Root/Main/MainHall/球员市场/Items/bt1", "wait 1");
        const string item = "UI Root/Main/ExChange/dynamic/Scroll View/UIGrid/item1012/";
        // The name label carries an NGUI colour tag, so it is compared with the tag included.
        Assert.Equal("[04cb3c]Kai Brook", game.Label(item + "box/lName"));
        Assert.Equal("50", game.Label(item + "pointTxt"));

        // Confirming the dialog completes the exchange, after which the voucher total reads 100
        // and the role holds 15 players.
        game.Run("click " + item + "OK", "click UI Root/Dialog(Clone)/_ButtonYes", "wait 1");
        Assert.Equal("100", game.Label("UI Root/Main/ExChange/dynamic/pointTxt"));
        Assert.Equal(15, game.Get("PlayerData", "roleInfo.players.Count"));

        game.Run("click UI Root/Main/ExChange/dynamic/DropBar", "click UI Root/Main/ExChange/dynamic/DropContent/GK");
        // Filtering by GK leaves no exchangeable player, which the game reports as a toast.
        Assert.Equal("没有此位置的可兑换球员!", game.Label("UI Root/PanelToast(Clone)/_LabelMessage"));
    }

    [Fact]
    public void LeaseHiresRefreshesAndRefusesTooFewCoinsAndFullSlots()
    {
        using var game = GameProcess.InHall("lessee");
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/Exchange", "click UI Root/Main/MainHall/球员市场/Items/bt2", "wait 1");
        Assert.Equal("210", game.Label(Lease + "item0/Lease/moneyTxt"));
        Assert.Equal("1100", game.Label(Lease + "item1/Lease/moneyTxt"));

        // Hiring item0 for 210 takes coins to 790, so the 1100 offer on item1 is beyond them and
        // is refused with a toast.
        game.Run("click " + Lease + "item0/Lease/upBtn", "wait 1");
        Assert.Equal("790", game.Label(Lease + "Labels/Money"));
        Assert.Equal("剩余次数 [ffff00]20", game.Label(Lease + "item0/Leaseing/leaseNum"));
        game.Run("click " + Lease + "item1/Lease/upBtn");
        Assert.Equal("金币不足！", game.Label("UI Root/PanelToast(Clone)/_LabelMessage"));

        // The refresh is paid in gems, leaving 490, and brings Ben Ford to item1; hiring him takes
        // coins from 790 to 580, another 210.
        game.Run("click " + Lease + "refreshBtn", "click UI Root/Main/Lease/DialogRefresh/OK", "wait 1");
        Assert.Equal("490", game.Label(Lease + "Labels/RMB"));
        Assert.Equal("Ben Ford", game.Label(Lease + "item1/player/lName"));
        game.Run("click " + Lease + "item1/Lease/upBtn", "wait 1");
        Assert.Equal("580", game.Label(Lease + "Labels/Money"));
        // With two hires held, the refresh click yields the full-slots toast instead of the
        // confirmation dialog used above.
        game.Run("click " + Lease + "refreshBtn");
        Assert.Equal("租借位已满！", game.Label("UI Root/PanelToast(Clone)/_LabelMessage"));
    }

    [Fact]
    public void FollowingATeamCountsOnlyItsOwnMembers()
    {
        using var game = GameProcess.InHall("lessee");
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/Exchange", "click UI Root/Main/MainHall/球员市场/Items/bt2", "wait 1");
        // AttentionBtn on the lease page opens the team list, and item1 is the team checked below.
        game.Run("click " + Lease + "AttentionBtn", "click UI Root/Main/ContactPokedex/dynamic/Scroll View/UIGrid/item1");
        // team 1 lists 1002-1004; the player owns 1002 (bond "1") and 1012 (bond "12", which holds a "1")
        Assert.Equal("拥有球员：1", game.Label("UI Root/ContactPop(Clone)/dynamic/have"));

        // Following the team switches its button sprite to 撤销 and adds one entry to
        // leaseResp.attentionTeam.
        game.Run("click UI Root/ContactPop(Clone)/dynamic/AttentionBtn", "wait 1");
        Assert.Contains("AttentionBtn  sprite=\"撤销\"", game.Run("show UI Root/ContactPop(Clone)"));
        Assert.Equal(1, game.Get("PlayerData", "leaseResp.attentionTeam.Count"));
        game.Run("click UI Root/ContactPop(Clone)/back", "wait 0.1");
        // After going back, the team list row for item1 carries the Attention mark too.
        Assert.Contains("Attention", game.Run("show UI Root/Main/ContactPokedex/dynamic/Scroll View/UIGrid/item1"));
    }

    [Fact]
    public void AtlasesShowThePlayersByPositionAndTheTacticsCards()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/PlayerAtlas", "click UI Root/Main/MainHall/图鉴选择/Items/bt1", "wait 1");
        Assert.Equal("12/14", game.Label("UI Root/Main/Pokedex/dynamic/pointTxt"));
        // After the GK filter the left grid lists Olly Park but not Leo Hart, so the grid is
        // rebuilt per position.
        game.Run("click UI Root/Main/Pokedex/dynamic/DropBar", "click UI Root/Main/Pokedex/dynamic/DropContent/Buttons/GK");
        var cards = game.Run("show UI Root/Main/Pokedex/dynamic/leftItem/Scroll View/UIGrid");
        Assert.Contains("Olly Park", cards);
        Assert.DoesNotContain("Leo Hart", cards);

        // Going back and in again through bt4 opens the tactics card atlas on its first card.
        game.Run("click UI Root/Main/Pokedex/back", "click UI Root/Main/MainHall/Buttons/LButton/PlayerAtlas", "click UI Root/Main/MainHall/图鉴选择/Items/bt4", "wait 1");
        Assert.Equal("Shooting up for three rounds", game.Label("UI Root/Main/CardAtlas/Detaillabels/summary"));
        Assert.Equal("20%", game.Label("UI Root/Main/CardAtlas/Detaillabels/LabelItem7/Lvalue"));
        // Selecting the second card swaps both the summary text and the left card sprite to card2.
        game.Run("click UI Root/Main/CardAtlas/CardScroll/UIScroll/UIScroll/Group/Item(Clone)#2");
        Assert.Equal("Defence up for three rounds", game.Label("UI Root/Main/CardAtlas/Detaillabels/summary"));
        Assert.Contains("sprite=\"card2\"", game.Run("show UI Root/Main/CardAtlas/CardLeft/Card0"));
    }
}
