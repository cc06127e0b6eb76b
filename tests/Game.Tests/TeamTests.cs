/*
 * Drives a running game through text commands to check the team-management screens: lineup swaps,
 * auto-fill, formation choice and selling, then player details, the formation atlas and the
 * training pages for gear, level-up, star fusion and equipment upgrade. AtTeam opens the team page
 * from the hall and AtTraining builds on it, so each test begins from its own process opened in
 * the hall. Run takes several commands and issues them in order. Label reads a widget's text and
 * Get reads a field path on PlayerData, so the asserts check both what the screen shows and the
 * stored state.
 */
using Xunit;

/// <summary>Team management, player details and formation atlas, training, equipment upgrade.</summary>
public class TeamTests
{
    /// <summary>
    /// Widget paths are built by joining these prefixes to a relative path, so each prefix ends
    /// with a slash. Bench is the exception: it names a card clone and takes a "#n" suffix that
    /// picks the nth bench card.
    /// </summary>
    const string Team = "UI Root/Main/ChangePlayer/";
    const string Bench = Team + "PanelCard/Right/C1(Clone)";
    const string Equip = "UI Root/Main/Player/UpEquip/";
    const string Level = "UI Root/Main/Player/UpgradeLevel/";
    const string Star = "UI Root/Main/Player/UpgradeStar/";
    const string Upgrad = "UI Root/Main/EquipUpgrad/dynamic/";

    static GameProcess AtTeam()
    {
        var game = GameProcess.InHall();
        // Opens the team page from the hall's team button; callers send their own commands only
        // after this two-second wait.
        game.Run("click UI Root/Main/MainHall/Buttons/BButton/TeamManagement", "wait 2");
        return game;
    }

    /// <summary>The training pages on the bench's level-1 Kai Brook (the third bench card).</summary>
    static GameProcess AtTraining()
    {
        var game = AtTeam();
        // The third bench card must be selected first, so the strengthen button opens training for
        // that player.
        game.Run("click " + Bench + "#3", "click " + Team + "Buttons/PlayerStrengthen");
        return game;
    }

    [Fact]
    public void TeamPageSwapsAutoFillsChangesFormationAndSells()
    {
        using var game = AtTeam();
        // The bench starts at 3 of 47. With 14 players in all (see the refusal test), that leaves
        // 11 in the lineup.
        Assert.Equal("替补3/47", game.Label(Team + "Labels/Limit"));
        // No skill badge on a player without a skill (ChangePlayerView.cs:780).
        Assert.DoesNotContain("Host", game.Run("show " + Team + "CardLeft/LC2"));

        // Dragging bench card 1 onto lineup slot 2 swaps the two players, so both the slot's name
        // and the team power change.
        game.Run("drop " + Bench + "#1 " + Team + "CardLeft/LC2", "wait 1");
        Assert.Equal("Nick Shaw", game.Label(Team + "CardLeft/LC2/lName"));
        Assert.Equal("战斗力 565", game.Label(Team + "Labels/Pow"));

        // Auto-fill then puts a different player into slot 2, replacing the manual swap.
        game.Run("click " + Team + "Buttons/autoFm", "wait 1");
        Assert.Equal("Leo Hart", game.Label(Team + "CardLeft/LC2/lName"));

        // Picking the second entry in the formation list moves from the default 4-4-2 (checked in
        // the atlas test) to 4-3-3.
        game.Run("click " + Team + "Buttons/Lineup", "click " + Team + "_LineupGo/Scroll/Line/C2", "wait 1");
        Assert.Equal("当前阵型 4-3-3", game.Label(Team + "Buttons/Lineup/Label"));

        // Selling bench card 1 drops the bench count from 3 to 2 and the roster in PlayerData from
        // 14 to 13.
        game.Run("click " + Bench + "#1", "click " + Team + "Buttons/CardSell", "wait 1");
        Assert.Equal("替补2/47", game.Label(Team + "Labels/Limit"));
        Assert.Equal(13, (int)game.Get("PlayerData", "roleInfo.players.Count"));
    }

    [Fact]
    public void SellingALineupPlayerIsRefused()
    {
        using var game = AtTeam();
        // Slot 3 is in the lineup, so the sale is refused with a toast and the roster stays at 14.
        game.Run("click " + Team + "CardLeft/LC3", "click " + Team + "Buttons/CardSell");
        Assert.Contains("替补与非主角球员才能出售！", game.Run("show UI Root/PanelToast(Clone)"));
        Assert.Equal(14, (int)game.Get("PlayerData", "roleInfo.players.Count"));
    }

    [Fact]
    public void PlayerDetailsAndFormationAtlasShowTheTables()
    {
        using var game = AtTeam();
        game.Run("click " + Bench + "#1", "click " + Team + "Buttons/PlayerInfo");
        Assert.Equal("[ffffff]Nick Shaw[-]", game.Label("UI Root/Main/PlayerInfo/dynamic/Txt/nameTxt"));
        Assert.Equal("(57)", game.Label("UI Root/Main/PlayerInfo/dynamic/Txt/txtb0"));
        // His 150 exp of the next level's 650 (PlayerInfoView.cs:174).
        Assert.Equal("23%", game.Label("UI Root/Main/PlayerInfo/_Exp/expTxt"));
        game.Run("click UI Root/Main/PlayerInfo/Buttons/back");

        // The second atlas card is locked until team level 4, yet it still shows its positions,
        // starting with LFW.
        game.Run("click " + Team + "Buttons/AtlasFm", "click UI Root/Main/Formation/PanelCard/Right/LC1(Clone)#2");
        Assert.Equal("球队达到[ffc600]4级[-]开启", game.Label("UI Root/Main/Formation/Labels/openInfo"));
        Assert.Equal("LFW", game.Label("UI Root/Main/Formation/CardLeft/P1/lName"));
        game.Run("click UI Root/Main/Formation/Buttons/back");
        // Going back from the atlas returns to the team page, whose formation label still reads
        // 4-4-2.
        Assert.Contains("当前阵型 4-4-2", game.Run("show " + Team + "Buttons"));
    }

    [Fact]
    public void TrainingWearsAndRemovesGearLevelsUpAndStarsUp()
    {
        using var game = AtTraining();
        // The first tap on the gear button puts on one item, which gives one entry in equips and a
        // strength reading of 63.
        game.Run("click " + Equip + "dynamic/upBtn", "wait 1");
        Assert.Equal("63", game.Label(Equip + "dynamic/leftItem/propTxt/strength"));
        Assert.Equal(1, (int)game.Get("PlayerData", "roleInfo.equips.Count"));
        // Selecting the huwan slot and tapping again shows 58 with a green +5 and leaves two
        // entries in equips.
        game.Run("click " + Equip + "dynamic/leftItem/equip/huwan", "click " + Equip + "dynamic/upBtn", "wait 1");
        Assert.Equal("58[00ff00] +5[-]", game.Label(Equip + "dynamic/leftItem/propTxt/strength"));
        Assert.Equal(2, (int)game.Get("PlayerData", "roleInfo.equips.Count"));

        game.Run("click " + Equip + "dynamic/pageBtn/btn1", "click " + Level + "Scroll View/UIGrid/card0");
        // Level-up costs 200, so one tap moves the player to LV.2 and money from 25000 to 24800.
        Assert.Equal("花费[ffff00]200", game.Label(Level + "dynamic/useTxt"));
        game.Run("click " + Level + "dynamic/levelBtn", "wait 2");
        Assert.Equal("LV.2", game.Label(Level + "dynamic/leftItem/info/levelTxt"));
        Assert.Equal(24800, (int)game.Get("PlayerData", "roleInfo.money"));

        // Fusion takes its material from the first player in the picker popup and consumes that
        // player, so the roster falls from 14 to 13.
        game.Run("click " + Level + "dynamic/pageBtn/btn2", "click " + Star + "dynamic/selPlayerBtn",
            "click UI Root/Main/Player/PopSelPlayer/Scroll View/UIGrid/item0", "click " + Star + "dynamic/fuseBtn", "wait 6");
        Assert.Equal("[ffff00]23000", game.Label(Star + "dynamic/moneyTxt"));
        Assert.Equal(13, (int)game.Get("PlayerData", "roleInfo.players.Count"));
        // The consumed player is no material for a second tap (UpgradeStar.cs:146).
        game.Run("click " + Star + "dynamic/fuseBtn");
        Assert.Contains("请先选择被融合的球员!", game.Run("show UI Root/PanelToast(Clone)"));
    }

    [Fact]
    public void FusingWithNoMaterialIsRefused()
    {
        using var game = AtTraining();
        // With no material selected, level-up is refused with one toast and fusing on the star
        // page with another. Money stays at its starting 25000.
        game.Run("click " + Equip + "dynamic/pageBtn/btn1", "click " + Level + "dynamic/levelBtn");
        Assert.Contains("请先选择被融合的球员或者卡片!", game.Run("show UI Root/PanelToast(Clone)"));
        game.Run("wait 3", "click " + Level + "dynamic/pageBtn/btn2", "click " + Star + "dynamic/fuseBtn");
        Assert.Contains("请先选择被融合的球员!", game.Run("show UI Root/PanelToast(Clone)"));
        Assert.Equal(25000, (int)game.Get("PlayerData", "roleInfo.money"));
    }

    [Fact]
    public void EquipmentUpgradeLevelsUpAndRerolls()
    {
        using var game = AtTraining();
        game.Run("click " + Equip + "dynamic/upgradeBtn");
        Assert.Equal("Upgrade Stone×2", game.Label(Upgrad + "rightContent0/item0/nameTxt"));
        // One upgrade raises strength by 1 to 6, raises the stone need from 2 to 4 and costs 100,
        // taking money from 25000 to 24900.
        game.Run("click " + Upgrad + "rightContent0/upBtn", "wait 3");
        Assert.Equal("6([00ff00] +1[-])", game.Label(Upgrad + "propTxt/strength"));
        Assert.Equal("Upgrade Stone×4", game.Label(Upgrad + "rightContent0/item0/nameTxt"));
        Assert.Equal(24900, (int)game.Get("PlayerData", "roleInfo.money"));

        // The second tab rerolls the item's stats: shoot now reads 2 with a +2 change, and the
        // item label reads × 1.
        game.Run("click " + Upgrad + "pageBtn1", "click " + Upgrad + "rightContent1/remakeBtn", "wait 3");
        Assert.Equal("2([00ff00] +2[-])", game.Label(Upgrad + "propTxt/shoot"));
        Assert.Equal("服装重制券 × 1", game.Label(Upgrad + "rightContent1/item0/nameTxt"));
    }
}
