/*
 * Drives the main hall of a newly launched game through GameProcess. Each fact signs in with
 * InHall, clicks and dumps scene paths through host commands, then checks label text, the text of
 * the show dump, and static game state read by reflection. Every fact owns its own GameProcess and
 * disposes it with using, so a purchase or claim in one fact does not carry into another. The
 * counts asserted here (badges, energy, gems, money, sign-in days) depend on the account data the
 * server returns for the default user "demo", so changing that data changes these expectations.
 */
using System;
using System.Collections;
using Xunit;

/// <summary>Main hall (badges, level locks, notices, resource bar, settings), daily sign-in.</summary>
public class HallTests
{
    /// <summary>
    /// Scene-path prefixes joined to child names in click, show and Label calls. Bar is built on
    /// Hall, so renaming the hall object moves both prefixes.
    /// </summary>
    const string Hall = "UI Root/Main/MainHall/";
    const string Bar = Hall + "PlayerInfoBar/";
    const string Sign = "UI Root/Main/Registry/_Page/";

    [Fact]
    public void HallShowsBadgesNoticeAndRefusesALockedButton()
    {
        using var game = GameProcess.InHall();
        // The hall's show dump is taken once and searched as plain text below. The checks match
        // its line breaks, its indentation and its bracketed [click]/[press] flags, so a change in
        // the dump format breaks them even when the hall itself is unchanged.
        var hall = game.Run("show UI Root/Main/MainHall");
        Assert.Equal("1", game.Label(Hall + "Buttons/BButton/Task/Label"));
        Assert.Equal("2", game.Label(Hall + "Buttons/BButton/Tactical/Label"));
        Assert.Equal("1/2", game.Label(Hall + "_DailyTasks"));
        // The fight count is drawn as one sprite per digit. The check needs num2, num1 and num0 on
        // consecutive lines with exactly these sprite names.
        Assert.Contains("fightNum\n    num2  sprite=\"s4\"\n    num1  sprite=\"s8\"\n    num0  sprite=\"s5\"", hall);
        Assert.Contains("Package [click]\n    tip", hall);
        Assert.Contains("\n  Notice\n", hall);
        Assert.Equal("Welcome to the stand-in server.", ((IList)game.Get("PlayerData", "notices.notices"))[0]);

        // the menus the server opened show; Qualifying (10) is open at level 12, League (20) shows its lock
        Assert.DoesNotContain("Cup [click]", hall);
        // Qualifying is followed directly by League, with no lock label between them, so it counts
        // as open. League instead carries a child label with its required level.
        Assert.Contains("Qualifying [click] [press]\n      League", hall);
        Assert.Contains("League [click] [press]\n        Label  label=\"20级\"", hall);
        // Clicking the locked button shows the level refusal and loads no other scene, so the
        // loaded level must still be Main.
        game.Run("click " + Hall + "Buttons/BButton/League");
        Assert.Contains("您级别需要20级哦！", game.Run("show UI Root"));
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
    }

    [Fact]
    public void EnergyTimerRunsOnTheLocalClockAndBuyingStopsAboveNinetyNine()
    {
        using var game = GameProcess.InHall();
        // The expected refill time is formatted both before and after the click, because the
        // minute can roll over while the click runs. The label may equal either string.
        var before = DateTime.Now.AddMinutes(8).ToString("MM月dd日 HH:mm");
        game.Run("click " + Bar + "PowerPanelButton");
        var after = DateTime.Now.AddMinutes(8).ToString("MM月dd日 HH:mm");
        // The countdown starts at 8:00 and may already have ticked into 7:xx by the time it is
        // read.
        Assert.Matches(@"^\[ff0000\](8:00|7:[0-5]\d)\[-\]$", game.Label(Bar + "PowerPanel/Labels/ETime1"));
        Assert.Contains(game.Label(Bar + "PowerPanel/Labels/ETimeAll"), new[] { "[00ff00]" + before + "[-]", "[00ff00]" + after + "[-]" });

        game.Run("click " + Bar + "add_1");
        Assert.Equal("花费[ffc600]50[-]", game.Label("UI Root/DialogEnergy(Clone)/_LabelMessage"));
        Assert.Equal("今天剩余购买次数：4/4", game.Label("UI Root/DialogEnergy(Clone)/_LabelMessage2"));
        game.Run("click UI Root/DialogEnergy(Clone)/_ButtonYes");
        // After the first purchase, energy reads 120 and gems read 450, which is 50 below where
        // they started.
        Assert.Equal("120/31", game.Label(Bar + "Labels/Energy"));
        Assert.Equal("450", game.Label(Bar + "Labels/RMB"));

        game.Run("click " + Bar + "add_1");
        // The daily count drops by one for each purchase dialog that is confirmed.
        Assert.Equal("今天剩余购买次数：3/4", game.Label("UI Root/DialogEnergy(Clone)/_LabelMessage2"));
        game.Run("click UI Root/DialogEnergy(Clone)/_ButtonYes");
        // The second confirm is refused because energy is already at its maximum. Energy stays at
        // 120 and buyEnergy stays at 1, so the refused purchase is neither charged nor counted.
        Assert.Contains("能量已达最大上限", game.Run("show UI Root"));
        Assert.Equal(120, game.Get("PlayerData", "roleInfo.energy"));
        Assert.Equal(1, game.Get("PlayerData", "roleInfo.buyEnergy"));
    }

    [Fact]
    public void BuyMoneyCountsTheVipMoneyLimit()
    {
        using var game = GameProcess.InHall();
        // a VIP table whose money limit differs from its energy limit (VIP 1: energyCount 1)
        object vip1 = ((IDictionary)game.Get("PlayerData", "dataConfig.Vip"))["1"];
        // The VIP row is edited in place through reflection, as a string like the table's own
        // values. The dialog opened next reads the edited row.
        vip1.GetType().GetField("moneyCount").SetValue(vip1, "2");

        game.Run("click " + Bar + "add_3");
        Assert.Equal("今天剩余购买次数：5/5", game.Label("UI Root/DialogBuyMoney(Clone)/_LabelMessage2"));
        game.Run("click UI Root/DialogBuyMoney(Clone)/_ButtonYes");
        Assert.Contains("购买成功", game.Run("show UI Root"));
        // One money purchase raises the money label to 55,000 and charges 50 gems, leaving 450.
        Assert.Equal("55,000", game.Label(Bar + "Labels/Money"));
        Assert.Equal("450", game.Label(Bar + "Labels/RMB"));
        game.Run("click " + Bar + "add_3");
        // The next money purchase costs more than the first.
        Assert.Equal("花费[ffc600]75[-]", game.Label("UI Root/DialogBuyMoney(Clone)/_LabelMessage"));

        // the gems' shortcut opens the recharge page
        game.Run("click UI Root/DialogBuyMoney(Clone)/_ButtonNo", "click " + Bar + "add_2");
        Assert.Contains("\n  Recharge\n", game.Run("show UI Root/Main"));
    }

    [Fact]
    public void ANewlyOpenedMenuShowsItsGuideByTheButton()
    {
        using var game = GameProcess.InHall();
        // what a reply's Changes entry leaves when it opens the player market (DataFactory.cs:873)
        var addMenu = (IDictionary)game.Get("MainPageAnimation+OpenMenu", "AddMenu.arrMenu");
        // The value is built from the dictionary's own generic argument type. That type is loaded
        // in the game's load context, so the test cannot name it directly.
        addMenu.Add("球市", Activator.CreateInstance(addMenu.GetType().GetGenericArguments()[1]));

        // Opening the sign-in page and closing it again brings the hall back, and at that point
        // the pending menu entry is acted on.
        game.Run("click " + Hall + "Registry", "click " + Sign + "Buttons/BackButton");
        dynamic pic = ((dynamic)game.Get("MainPageAnimation+OpenMenu", "guideGo")).transform.Find("Pic").position;
        // The guide's Pic sits at x 580, level with the hall's Exchange button.
        Assert.Equal(580f, (float)pic.x);
        Assert.Equal(game.Get("MainHallView", "_this.Exchange.transform.position.y"), (float)pic.y);

        // Clicking the new button's Mask removes its clone and empties AddMenu, so the entry is
        // consumed.
        game.Run("click " + Hall + "球市(Clone)/Mask");
        Assert.DoesNotContain("球市(Clone)", game.Run("show UI Root/Main/MainHall"));
        Assert.Empty(addMenu);
    }

    [Fact]
    public void SettingsSwitchTheSoundPref()
    {
        using var game = GameProcess.InHall();
        game.Run("click " + Hall + "SetButton");
        // The label reads the sound pref. The first toggle turns it off and sets
        // SoundDrive.IsMute. Confirming and reopening the page keeps it off, and the second toggle
        // clears the mute.
        Assert.Equal("打开", game.Label(Hall + "SettingPage/Items/声音/SLabel"));
        game.Run("click " + Hall + "SettingPage/Items/声音/bg");
        Assert.Equal("关闭", game.Label(Hall + "SettingPage/Items/声音/SLabel"));
        Assert.Equal(true, game.Get("SoundDrive", "IsMute"));
        game.Run("click " + Hall + "SettingPage/_pressYes", "click " + Hall + "SetButton");
        Assert.Equal("关闭", game.Label(Hall + "SettingPage/Items/声音/SLabel"));
        game.Run("click " + Hall + "SettingPage/Items/声音/bg");
        Assert.Equal(false, game.Get("SoundDrive", "IsMute"));
    }

    [Fact]
    public void SignInPopsUpAfterTheHallBatchAndClaimsTheRewardOnce()
    {
        using var game = GameProcess.InHall();
        // The sign-in page is already open here without any click, because it pops up on its own
        // once the hall has loaded.
        var page = game.Run("show UI Root/Main/Registry");
        Assert.Equal("已签到3天", game.Label(Sign + "Info/Labels/leiji1"));
        Assert.Equal("累计[0088ff]3[-]天可得", game.Label(Sign + "Info/Labels/leiji2"));
        Assert.Contains("Box(Clone)#1\n                Item\n                  item  sprite=\"1001\"\n                    txt  label=\"金钱x1000\"", page);
        Assert.Equal("钻石x50", game.Label(Sign + "Element/RMB/Item/item/txt"));
        Assert.Contains("Energy Drink\"\n                Active", page);
        Assert.Contains("ReceiveButton  sprite=\"rwl3\" [click]", page);
        // Item 2001 already has 4 because today's reward arrived with the sign reply, before any
        // claim.
        Assert.Equal(4, game.ItemNum(2001));   // today's reward came with the sign reply

        game.Run("click " + Sign + "Buttons/ReceiveButton");
        Assert.Contains("领取完成！", game.Run("show UI Root"));
        // The claim adds 50 gems, bringing them to 550.
        Assert.Equal(550, game.Get("PlayerData", "roleInfo.rmb"));
        // sign, asked again, has the day claimed: a second claim is refused
        Assert.Equal("已签到4天", game.Label(Sign + "Info/Labels/leiji1"));
        // Try is used because the refusal comes back as host output saying the button's collider
        // is off, which Run would count as an error.
        Assert.Contains("collider is off", game.Try("click " + Sign + "Buttons/ReceiveButton"));

        game.Run("click " + Sign + "Buttons/BackButton");
        Assert.DoesNotContain("\n  Registry\n", game.Run("show UI Root/Main"));
        // Once closed, the page is gone from Main, and the hall's Registry button opens it again.
        game.Run("click " + Hall + "Registry");
        Assert.Contains("\n  Registry\n", game.Run("show UI Root/Main"));
    }

}
