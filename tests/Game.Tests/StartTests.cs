/*
 * Drives a running game through text commands ("wait", "click", "show") and checks what it
 * reports, from the bundle check and sign-in through server choice to the main hall.
 */
using Xunit;

/// <summary>Boot, sign-in and server choice, game login, played from the start.</summary>
public class StartTests
{
    /// <summary>
    /// Server list items sit under this prefix; a click command appends the item name with its "#n"
    /// suffix.
    /// </summary>
    const string Servers = "UI Root/Main/ServerSelection/SSelection/TopButton/UIScroll/UIScroll/Group/";

    [Fact]
    public void BootChecksTheBundlesLoadsTheConfigAndSignsIn()
    {
        using var game = new GameProcess();
        game.Run("wait 8");
        Assert.Equal("100%", game.Label("UI Root/Main/Update/Info"));
        Assert.True((int)game.Get("PlayerData", "dataConfig.Players.Count") > 0);
        // The show dump lists each child as its name, two spaces, then label="text".
        Assert.Contains("SName  label=\"Stand-in One\"", game.Run("show UI Root/Main/ServerSelection"));
    }

    [Fact]
    public void ServerChoiceSkipsAServerUnderMaintenance()
    {
        using var game = new GameProcess();
        game.Run("wait 8", "click UI Root/Main/ServerSelection/Announcement/ButtonYes", "click UI Root/Main/ServerSelection/ButtonSelect");
        // Clicking item #3 leaves the boot-time choice in place, while item #2 replaces it.
        game.Run("click " + Servers + "Item1(Clone)#3");
        Assert.Equal("Stand-in One", game.Label("UI Root/Main/ServerSelection/SName"));
        game.Run("click " + Servers + "Item1(Clone)#2");
        Assert.Equal("Stand-in Two", game.Label("UI Root/Main/ServerSelection/SName"));
    }

    [Fact]
    public void RefusedSignInShowsItsToastOrTheUpdateDialog()
    {
        // An empty user and the "outdated" user produce the two refusals.
        using (var game = new GameProcess(user: ""))
        {
            game.Run("wait 6");
            Assert.Contains("登录失败1.0.8", game.Run("show UI Root"));
        }
        using (var game = new GameProcess(user: "outdated"))
        {
            game.Run("wait 6");
            Assert.Contains("UpdateVersionDialog", game.Run("show UI Root/Main/Login"));
            // With an outdated version the update dialog appears and no toast does.
            Assert.DoesNotContain("PanelToast", game.Run("show UI Root"));
        }
    }

    [Fact]
    public void LoginReachesTheHallWithTheRole()
    {
        using var game = GameProcess.InHall();
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        var bar = game.Run("show UI Root/Main/MainHall/PlayerInfoBar");
        Assert.Contains("TName  label=\"Demo FC\"", bar);
        Assert.Contains("Money  label=\"25,000\"", bar);
        Assert.Contains("Lv  label=\"Lv.12\"", bar);
        // The hall shows this value wrapped in colour markup.
        Assert.Contains("[ffc600]584[-]", game.Run("show UI Root/Main/MainHall"));
    }
}
