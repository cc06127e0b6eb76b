using Xunit;

/// <summary>J15 the match, J4 role creation: a new account's first match, then its role.</summary>
public class FightTests
{
    const string Mask = "click UI Root/Main/BeginnersGuideDialog(Clone)/_spriteMask";

    /// <summary>Clicks the guide's talks away as they come until the scene is left; the mask is hidden between talks.</summary>
    static void PlayUntil(GameProcess game, string level, int seconds)
    {
        for (int t = 0; t < seconds && (string)game.Get("UnityEngine.Application", "loadedLevelName") != level; t += 2)
        {
            game.Try(Mask);
            game.Run("wait 2");
        }
        Assert.Equal(level, game.Get("UnityEngine.Application", "loadedLevelName"));
    }

    [Fact]
    public void NewAccountPlaysTheFirstMatchThenCreatesItsRole()
    {
        using var game = GameProcess.InHall("newbie");
        Assert.Equal("Fight", game.Get("UnityEngine.Application", "loadedLevelName"));
        game.Run("wait 5");
        Assert.Contains("startFight", game.Run("show UI Root/Main/FightStart"));
        game.Run("click UI Root/Main/FightStart/startFight", "wait 1");
        PlayUntil(game, "Login", 400);
        game.Run("wait 3");
        var page = game.Run("show UI Root/Main/CreateRole");
        Assert.Contains("CreatePlayer", page);

        const string Player = "click UI Root/Main/CreateRole/CreatePlayer/";
        game.Run(Player + "Sprite/Buttons/headR", Player + "Sprite/Buttons/hairR", Player + "Sprite/Buttons/skinColorR", Player + "next");
        Assert.Contains("CreateTeam", game.Run("show UI Root/Main/CreateRole"));
        game.Run("click UI Root/Main/CreateRole/CreateTeam/rightL", "click UI Root/Main/CreateRole/CreateTeam/Logos/CT_btn2");
        game.Run("type UI Root/Main/CreateRole/CreateTeam/name Harbour Kings", "click UI Root/Main/CreateRole/CreateTeam/next", "wait 3");
        Assert.Equal("Main", game.Get("UnityEngine.Application", "loadedLevelName"));
        Assert.Contains("TName  label=\"Harbour Kings\"", game.Run("show UI Root/Main/MainHall/PlayerInfoBar"));
        Assert.Equal("Bayern", game.Get("PlayerData", "roleInfo.shirtLogo"));
        Assert.Equal(100003, game.Get("PlayerData", "roleInfo.teamLogo"));
    }
}
