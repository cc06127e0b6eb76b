using System.Collections;
using System.Linq;
using Xunit;

/// <summary>
/// J31 the beginner guides, from the hall: the users "guide" (a role at guide step 2), "pupil" and
/// "starguide" (past the steps, none of the one-time pages seen yet); J32 the platform SDK and
/// analytics on their stand-ins.
/// </summary>
public class GuideTests
{
    const string G = "UI Root/Main/BeginnersGuideDialog(Clone)/";

    [Fact]
    public void SdkAndAnalyticsRunOnTheirStandIns()
    {
        using var game = GameProcess.InHall();
        // the analytics session started in Login, and its manager came along to Main
        Assert.Equal("YOUR_UMENG_APP_KEY", game.Get("Umeng.Analytics", "AppKey"));
        Assert.Contains("UmengManager", game.Run("show"));
        var calls = (IList)game.Get("UnityEngine.Engine", "AndroidCalls");
        Assert.Contains("ucSdkSubmitExtendData", calls.Cast<string>());

        game.Run("key Escape");
        Assert.Contains("ucSdkExit", calls.Cast<string>());

        // the test stands in for the platform's anti-addiction answer: "2" is an adult, anything else is not
        dynamic sdk = game.Get("AndroidSDK", "androidSDK");
        sdk.SendMessage("FCMHD", "2");
        Assert.DoesNotContain("防沉迷", game.Run("wait 1", "show UI Root"));
        sdk.SendMessage("FCMHD", "1");
        game.Run("wait 1");
        Assert.Equal("启动游戏防沉迷 2.5个小时后收益减半,5小时为0", game.Label("UI Root/PanelToast(Clone)/_LabelMessage"));
    }

    [Fact]
    public void CardDrawGuideLeadsToTheFirstDrawThenTheTeamGuide()
    {
        using var game = GameProcess.InHall("guide");
        Assert.Equal("[ff9600]球队秘书[-]", game.Label(G + "Dialog/LabelNPCName"));
        Assert.StartsWith("球队中有实力的球员很少", game.Label(G + "Dialog/LabelContent"));

        // the mask goes on; the guide lifts the hall's Package above it with its arrow
        game.Run("click " + G + "_spriteMask");
        Assert.Contains("_arrow", game.Run("show " + G + "_itemRoot/Package", "show " + G));
        game.Run("click " + G + "_itemRoot/Package");
        Assert.Equal("我们去召唤一个球员试试！", game.Label(G + "Dialog/LabelContent"));
        Assert.Contains("card1", game.Run("show UI Root/Main/OpenBox"));

        // card1's free draw, with the guide's setGuide step 3 in the same batch
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/callBtn", "wait 3");
        Assert.Equal(3, game.Get("PlayerData", "getGuideResp.step"));
        Assert.Equal("Vic Lane", game.Label("UI Root/Main/OpenBox/PopFlash1/item/player/lName"));
        Assert.DoesNotContain("BeginnersGuideDialog", game.Run("show UI Root"));

        // back in the hall, step 3 takes the new player to the team page
        game.Run("click UI Root/Main/OpenBox/PopFlash1/OK", "click UI Root/Main/OpenBox/back");
        Assert.StartsWith("获得了一个不错的球员哦", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/TeamManagement");
        Assert.Equal("选择要上场的球员。", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask");
        Assert.Equal("Nick Shaw", game.Label(G + "_itemRoot/C1(Clone)/lName"));
    }

    [Fact]
    public void OneTimePagesOpenOnceAndTheAllianceGuideClosesItself()
    {
        using (var game = GameProcess.InHall("pupil"))
        {
            game.Run("click UI Root/Main/MainHall/Buttons/BButton/Tactical");
            Assert.Contains("GuideTacticsAtt(Clone)", game.Run("show " + G));
            Assert.Equal(true, game.Get("PlayerData", "getGuideResp.guideTacticsAtt"));
            game.Run("click " + G + "_spriteMask");
            Assert.DoesNotContain("BeginnersGuideDialog", game.Run("show UI Root"));
            game.Run("click UI Root/Main/Tactics/back", "click UI Root/Main/MainHall/Buttons/BButton/Tactical");
            Assert.DoesNotContain("BeginnersGuideDialog", game.Run("show UI Root"));
        }

        using var star = GameProcess.InHall("starguide");
        star.Run("click UI Root/Main/MainHall/Buttons/BButton/InterstellarAlliance");
        Assert.Contains("GuideStar(Clone)", star.Run("show " + G));
        star.Run("click " + G + "_spriteMask");
        Assert.Equal(true, star.Get("PlayerData", "getGuideResp.guideStar"));
        star.Run("click " + G + "_spriteMask");
        Assert.Contains("flashL", star.Run("show " + G + "GuideStar3(Clone)"));
        star.Run("wait 6");
        Assert.DoesNotContain("BeginnersGuideDialog", star.Run("show UI Root"));
    }
}
