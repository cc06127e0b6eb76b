/*
 * Opens the events, the gift code page and the get-stronger list from the main hall, and checks
 * rewards and refusals through labels, the toast and PlayerData. Each test runs its own
 * GameProcess in the hall. Refusals are read from one toast label, so each check reads the toast
 * left by the step just before it.
 */
using Xunit;

/// <summary>Events and gift codes, "get stronger", played from the main hall.</summary>
public class EventTests
{
    const string Activity = "UI Root/Main/Activity/";
    const string Code = "UI Root/Main/ActivationCode/";
    /// <summary>
    /// Single label of the toast that every refusal in these tests is checked against.
    /// </summary>
    const string Toast = "UI Root/PanelToast(Clone)/_LabelMessage";

    [Fact]
    public void EventsShowTheirPanelsAndClaimTodaysLoginReward()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Day7", "wait 2");
        Assert.Equal("First Top-up", game.Label(Activity + "frame/btn/btn1/Label"));
        Assert.Equal("Drink Exchange", game.Label(Activity + "frame/btn/btn4/Label"));
        Assert.Equal("金钱 ×10000", game.Label(Activity + "FirstRecharge/UIGrid/item0/item/txt"));

        game.Run("click " + Activity + "frame/btn/btn3");
        const string days = Activity + "ContinuityLogin/Scroll View/UIGrid/";
        // Before the claim the login day item1 has no claimed mark.
        Assert.DoesNotContain("已领取", game.Run("show " + days + "item1"));
        game.Run("click " + days + "item1/btn", "wait 1");
        Assert.Equal(520, game.Get("PlayerData", "roleInfo.rmb"));
        Assert.Equal("宝石 ×20", game.Label(Activity + "PopReward/UIGrid/item0/item/txt"));
        // After the claim the button's sprite switches to the claimed one.
        Assert.Contains("btn  sprite=\"已领取\"", game.Run("show " + days + "item1"));
    }

    [Fact]
    public void ExchangeTradesTheEventItemAndRefusesWhenTooFew()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Day7", "wait 2", "click " + Activity + "frame/btn/btn4", "click " + Activity + "Exchange/btn");
        const string pop = Activity + "Exchange/Pop/";
        const string offer = "click " + pop + "Scroll View/UIGrid/item0/content/Btn";
        // The event item count starts at 4. One exchange leaves 1, so an offer costs 3, and the
        // second try is refused with the count unchanged.
        Assert.Equal("4", game.Label(pop + "numTxt"));

        game.Run(offer, "wait 1");
        Assert.Equal("1", game.Label(pop + "numTxt"));
        Assert.Equal("[04cb3c]Training Book", game.Label(Activity + "PopReward/UIGrid/item0/item/txt"));

        game.Run("click " + Activity + "PopReward/back", offer);
        Assert.Equal("Energy Drink不足!", game.Label(Toast));
        Assert.Equal("1", game.Label(pop + "numTxt"));
    }

    [Fact]
    public void GiftCodeRewardsAndRefusesEmptyUnknownUsedOrExpiredCodes()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/ExchangeCode", "click " + Code + "dynamic/ecBtn");
        // Clicking with an empty input gives the enter-a-code toast without a server answer.
        Assert.Equal("请输激活码!", game.Label(Toast));
        foreach (var (code, toast) in new[] { ("NOPE", "激活码不存在!"), ("USED2024", "激活码已经使用过了!"), ("OLD2014", "激活码已经过期!") })
        {
            // Each refused code is typed into the same input, then checked against its own toast
            // after a one-second wait.
            game.Run("wait 2", "type " + Code + "dynamic/NickName " + code, "click " + Code + "dynamic/ecBtn", "wait 1");
            Assert.Equal(toast, game.Label(Toast));
        }
        // None of the refused codes changed the money, which stays at 25000.
        Assert.Equal(25000, game.Get("PlayerData", "roleInfo.money"));

        game.Run("type " + Code + "dynamic/NickName GIFT2024", "click " + Code + "dynamic/ecBtn", "wait 1");
        Assert.Equal(30000, game.Get("PlayerData", "roleInfo.money"));
        // The hall's money label shows the new total with a thousands separator.
        Assert.Equal("30,000", game.Label("UI Root/Main/MainHall/PlayerInfoBar/Labels/Money"));
        Assert.Equal("金钱 ×5000", game.Label(Code + "PopReward/UIGrid/item0/item/txt"));
        // After a successful code, the input is cleared.
        Assert.Contains("NickName  input=\"\"", game.Run("show " + Code + "dynamic"));
    }

    [Fact]
    public void BeStrongBarsMeasureTheLineupAndGoButtonsOpenTheirPages()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/CupWinner", "wait 2");
        const string items = "UI Root/Main/BeStrong/dynamic/Scroll/Scroll View/UIGrid/";
        // Each bar reads current over its maximum. The first starts at 0 of 11.
        Assert.Equal("0/11", game.Label(items + "item0/left/Exp/num"));
        // eleven players at level 12, each capped at the team level 12
        Assert.Equal("132/132", game.Label(items + "item1/left/Exp/num"));
        Assert.Equal("11/99", game.Label(items + "item2/left/Exp/num"));

        game.Run("click " + items + "item0/bar3/goBtn");
        // The go button of a locked bar shows the level toast instead of opening a page.
        Assert.Equal("您级别需要25级哦！", game.Label(Toast));
        game.Run("click " + items + "item3/bar1/goBtn");
        game.Run("show UI Root/Main/Mall/Page");
        // After going to the Mall, the BeStrong page is no longer active, so showing it through
        // Try returns the not-active text.
        Assert.Contains("not active", game.Try("show UI Root/Main/BeStrong"));
    }
}
