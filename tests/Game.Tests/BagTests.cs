/*
 * Drives the running game from the main hall through the bag, the hero growth page and the tactics
 * page, and checks each action by reading widget labels and PlayerData fields. Each test starts
 * its own process with GameProcess.InHall and disposes it with using. Run sends one or more click,
 * type, wait or show commands in order and returns text that the asserts search. Label reads one
 * widget, Get reads a field path on a named type, and SetRole changes the role before a step so
 * the refusal branches can be reached.
 */
using Xunit;

/// <summary>Bag, hero growth and breakthrough, tactics tree, played from the main hall.</summary>
public class BagTests
{
    /// <summary>
    /// Page prefixes under the main UI root. Each ends in a slash so a child path can be appended
    /// directly.
    /// </summary>
    const string Bag = "UI Root/Main/Bag/";
    const string Growth = "UI Root/Main/ProtagonistUpgrade/";
    const string Tactics = "UI Root/Main/Tactics/";



    [Fact]
    public void BagSellsACardUsesAnItemAndClaimsAPlayer()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Backpack");
        // Before the sale and the claim the bag holds 12 items against a limit of 50. The test
        // ends expecting 10/50 after those two steps.
        Assert.Equal("12/50", game.Label(Bag + "dynamic/numItemTxt"));
        game.Run("click " + Bag + "dynamic/rightContent0/suitBtn");
        Assert.Equal("Star Set", game.Label(Bag + "dynamic/rightContent0/suitPop/title"));

        // The card tab: sell two through the sell popup.
        game.Run("click " + Bag + "dynamic/btn/btn2", "click " + Bag + "dynamic/rightContent2/btnLeft",
            "click " + Bag + "pop/PopSell/dynamic/addBtn");
        // addBtn raises the sell count to two, and the popup totals 600 for the two cards before
        // the sale is confirmed.
        Assert.Equal("600", game.Label(Bag + "pop/PopSell/dynamic/moneyTxt"));
        // The toast is not under the Bag page, so the whole UI Root is shown to find its text.
        Assert.Contains("获得金币[ffff00]600", game.Run("click " + Bag + "pop/PopSell/dynamic/btnRight", "show UI Root"));
        // 25600 is the default account's 25000 money (as the gift code test reads it) plus the 600
        // from the sale.
        Assert.Equal(25600, game.Get("PlayerData", "roleInfo.money"));

        // The special tab: the energy pack.
        game.Run("click " + Bag + "dynamic/btn/btn1", "click " + Bag + "dynamic/Scroll View/UIGrid/item1");
        Assert.Contains("使用成功！", game.Run("click " + Bag + "dynamic/rightContent1/btnRight", "show UI Root"));
        Assert.Equal(40, game.Get("PlayerData", "roleInfo.energy"));
        // The stack holds three before use (the refusal test still reads ×3), so one successful
        // use leaves ×2.
        Assert.Equal("×2", game.Label(Bag + "dynamic/rightContent1/numTxt"));

        // The player-card tab.
        game.Run("click " + Bag + "dynamic/btn/btn3");
        Assert.Equal("100", game.Label(Bag + "dynamic/rightContent3/soulTxt"));
        game.Run("click " + Bag + "dynamic/rightContent3/btnRight");
        Assert.Equal("[0498ff]Vic Lane", game.Label(Bag + "pop/PopPlayer/dynamic/nameTxt"));
        // The claim adds one player: the refusal test keeps the roster at 14, and here it reaches
        // 15.
        Assert.Equal(15, game.Get("PlayerData", "roleInfo.players.Count"));
        Assert.Equal(50, game.ItemNum(14));
        Assert.Equal("10/50", game.Label(Bag + "dynamic/numItemTxt"));
    }

    [Fact]
    public void BagRefusesTheEnergyItemAboveNinetyNineAndAClaimWithTheBagFull()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Backpack");
        // Energy is set to 100 before the use, so the pack is refused, the toast shows and the
        // stack stays at ×3.
        game.SetRole("energy", 100);
        game.Run("click " + Bag + "dynamic/btn/btn1", "click " + Bag + "dynamic/Scroll View/UIGrid/item1");
        Assert.Contains("球队能量已满，请消耗部分后再试!", game.Run("click " + Bag + "dynamic/rightContent1/btnRight", "show UI Root"));
        Assert.Equal("×3", game.Label(Bag + "dynamic/rightContent1/numTxt"));

        // A limit of 10 is below the 12 items already in the bag, so the player claim is refused
        // and the roster stays at 14.
        game.SetRole("bagLimit", 10);
        game.Run("click " + Bag + "dynamic/btn/btn3");
        Assert.Contains("背包或替补球员已满，请整理后再试！", game.Run("click " + Bag + "dynamic/rightContent3/btnRight", "show UI Root"));
        Assert.Equal(14, game.Get("PlayerData", "roleInfo.players.Count"));
    }

    [Fact]
    public void GrowthBreaksThroughAndUsesTheDoubleCard()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/LButton/Growth");
        // Shoot experience is full at 100/100. Clicking shoot raises it to level 1, and the bar
        // restarts at 0 against a cap of 120.
        Assert.Equal("100/100", game.Label(Growth + "dynamic/Exp/shoot/expTxt"));
        game.Run("click " + Growth + "Buttons/right/shoot");
        Assert.Equal("射门  [ffc600]1[-]", game.Label(Growth + "dynamic/Txt/txt2"));
        Assert.Equal("0/120", game.Label(Growth + "dynamic/Exp/shoot/expTxt"));
        Assert.Contains("  Pop", game.Run("show " + Growth));
        Assert.Equal("[c704ff]Demo[-]", game.Label(Growth + "dynamic/Txt/nameTxt"));
        // Try returns the error text instead of ending the step, so the test can check that the
        // shoot button is no longer clickable.
        Assert.Contains("can't be clicked", game.Try("click " + Growth + "Buttons/right/shoot"));

        // Confirm the breakthrough pop, then open the double card and accept its dialog. The
        // counter then reads X0.
        game.Run("click " + Growth + "Pop/Buttons/ButtonYes", "click " + Growth + "doubleTime/Button", "click UI Root/Dialog(Clone)/_ButtonYes");
        Assert.Equal("双倍熟练度X0", game.Label(Growth + "doubleTime/Button/CText"));
    }

    [Fact]
    public void TacticsRaisesSavesAndResets()
    {
        using var game = GameProcess.InHall();
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Tactical");
        // Two points at the start: two clicks on item1 spend both, so item2 is then refused for
        // lack of points.
        Assert.Equal("战术点[bfbf00]2", game.Label(Tactics + "dynamic/tPoint"));
        game.Run("click " + Tactics + "dynamic/Scroll View/tAtt/item1", "click " + Tactics + "dynamic/Scroll View/tAtt/item1");
        Assert.Equal("战术点[bfbf00]0", game.Label(Tactics + "dynamic/tPoint"));
        Assert.Contains("剩余点数不足!", game.Run("click " + Tactics + "dynamic/Scroll View/tAtt/item2", "show UI Root"));

        game.Run("click " + Tactics + "dynamic/def_btn");
        Assert.Equal("0", game.Label(Tactics + "dynamic/Scroll View/tDef/item101/point"));
        game.Run("click " + Tactics + "dynamic/fm_btn");
        Assert.Equal("4级可用", game.Label(Tactics + "dynamic/Scroll View/tFm/item2/level"));
        game.Run("click " + Tactics + "dynamic/info_btn", "click " + Tactics + "TacticsGuide/arrowR");
        Assert.Equal("战术指南书 [ffa0ff]2/5", game.Label(Tactics + "TacticsGuide/title"));

        // Leaving through back and confirming the dialog saves the tree. Both points are spent,
        // and the two clicks on item1 leave a single tactical entry.
        game.Run("click " + Tactics + "back", "click UI Root/Dialog(Clone)/_ButtonYes");
        Assert.Equal(0, game.Get("PlayerData", "roleInfo.tacticalPoint"));
        Assert.Equal(1, game.Get("PlayerData", "roleInfo.tactical.Count"));

        // The reset from the formation tab goes back to the attack page alone.
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/Tactical", "click " + Tactics + "dynamic/fm_btn",
            "click " + Tactics + "dynamic/re_btn", "click UI Root/Dialog(Clone)/_ButtonYes");
        // The reset gives the two points back. The page returns to the attack tab, so tAtt is
        // listed and tFm is not, although the reset was made from the formation tab.
        Assert.Equal("战术点[bfbf00]2", game.Label(Tactics + "dynamic/tPoint"));
        var pages = game.Run("show " + Tactics + "dynamic/Scroll View");
        Assert.Contains("tAtt", pages);
        Assert.DoesNotContain("tFm", pages);
        Assert.Equal(2, game.Get("PlayerData", "roleInfo.tacticalPoint"));
    }
}
