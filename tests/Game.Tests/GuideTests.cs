using System.Collections;
using System.Linq;
using Xunit;

/// <summary>
/// The beginner guides, from the hall: the users "guide" (a role at guide step 2), "guidemap"
/// (step 4) and "guidetask" (step 6), "pupil" and "starguide" (past the steps, none of the one-time
/// pages seen yet); the platform SDK and analytics on their stand-ins.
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
        game.Run("click " + G + "_spriteMask");
        Assert.Equal("这边是赛场上的球员。", game.Label(G + "Dialog/LabelContent"));
        // the lineup's fourth card, which the bench card is shown sliding onto
        game.Run("click " + G + "_spriteMask");
        Assert.Equal("Tom Hale", game.Label(G + "_itemRoot/LC4/lName"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_spriteMask", "wait 2");
        Assert.Equal("你可以自己动手操作一下。", game.Label(G + "Dialog/LabelContent"));
        Assert.Equal(4, game.Get("PlayerData", "getGuideResp.step"));

        // back in the hall, step 4 takes the team to the map
        game.Run("click " + G + "_spriteMask", "click UI Root/Main/ChangePlayer/Buttons/back");
        Assert.StartsWith("新老队员都需要热身", game.Label(G + "Dialog/LabelContent"));
    }

    [Fact]
    public void MapGuideLeadsToTheFirstStageThenTheTrainingGuide()
    {
        using var game = GameProcess.InHall("guidemap");
        Assert.StartsWith("新老队员都需要热身", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/Challenge", "wait 2");
        Assert.StartsWith("从这里开始踏上征途", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/Oc", "wait 1");
        Assert.Equal("点击挑战按钮开始挑战第一关。", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask");
        Assert.Equal("Dock Rovers", game.Label("UI Root/Main/GameMap/Raids/_TeamName"));
        game.Seed(7);
        game.Run("click " + G + "_itemRoot/Challenge", "wait 2");
        Assert.Equal(101, game.Get("PlayerData", "tempData.levelId"));
        game.PlayTheMatch();

        // the server's reply to the match pushes step 5: the training guide
        Assert.Equal(5, game.Get("PlayerData", "getGuideResp.step"));
        Assert.StartsWith("球员的成长需要训练", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/TeamManagement");
        Assert.Equal("选择要训练的球员！", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/LC1", "click " + G + "_itemRoot/PlayerStrengthen", "wait 1");
        Assert.StartsWith("点击球员升级", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/btn1", "wait 1");
        Assert.Equal("请选择要被融合的球员。", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask");
        Assert.Equal("Kai Brook", game.Label(G + "_itemRoot/item0/lName"));
        // the level-up sends setGuide 6 with it
        game.Run("click " + G + "_itemRoot/item0", "click " + G + "_itemRoot/levelBtn", "wait 1");
        Assert.StartsWith("训练之后能力会明显上涨", game.Label(G + "Dialog/LabelContent"));
        Assert.Equal(6, game.Get("PlayerData", "getGuideResp.step"));

        // back in the hall, step 6 takes the team to its tasks
        game.Run("click " + G + "_spriteMask", "click UI Root/Main/Player/UpgradeLevel/back", "click UI Root/Main/ChangePlayer/Buttons/back");
        Assert.StartsWith("不知不觉就完成了一个任务", game.Label(G + "Dialog/LabelContent"));
    }

    [Fact]
    public void TaskGuidesLeadToTheSecondStageThenEndWithTheFirstRechargeOffer()
    {
        using var game = GameProcess.InHall("guidetask");
        Assert.StartsWith("不知不觉就完成了一个任务", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/Task", "wait 1", "click " + G + "_spriteMask");
        Assert.Equal("First win", game.Label(G + "_itemRoot/Item1(Clone)/ite/LName"));

        // the claim's reply pushes step 7, which waits while this guide runs; the reward shows
        game.Run("click " + G + "_itemRoot/Round", "wait 1");
        Assert.Equal(7, game.Get("PlayerData", "getGuideResp.step"));
        Assert.Equal("这里是你获得奖励。", game.Label(G + "Dialog/LabelContent"));
        Assert.Equal("金钱 ×500", game.Label("UI Root/Main/Task/PopReward/UIGrid/item1/item/txt"));
        game.Run("click " + G + "_itemRoot/BackButton", "wait 1", "click " + G + "_spriteMask", "click " + G + "_itemRoot/Challenge", "wait 2");
        Assert.Equal("挑战第二关", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/Oc", "wait 1", "click " + G + "_spriteMask");
        game.Seed(7);
        game.Run("click " + G + "_itemRoot/Challenge", "wait 2");
        Assert.Equal(102, game.Get("PlayerData", "tempData.levelId"));
        game.PlayTheMatch();

        // step 7 after the match: the last task guide sends 9999
        Assert.StartsWith("又有任务完成了", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "click " + G + "_itemRoot/Task", "wait 1");
        Assert.StartsWith("领取奖励，以后靠你自己了", game.Label(G + "Dialog/LabelContent"));
        game.Run("click " + G + "_spriteMask", "wait 1");
        Assert.Equal(9999, game.Get("PlayerData", "getGuideResp.step"));
        Assert.Equal(true, game.Get("PlayerData", "loginInfo.hasReward"));
        Assert.DoesNotContain("BeginnersGuideDialog", game.Run("show UI Root"));

        // back in the hall, the first-recharge offer the claim's reply flagged pops up in its place
        game.Run("click UI Root/Main/Task/Buttons/BackButton", "wait 1");
        Assert.Contains("ButtonYes", game.Run("show UI Root/Main/FirstRecharge"));
        Assert.DoesNotContain("MainHall", game.Run("show UI Root/Main"));
        game.Run("click UI Root/Main/FirstRecharge/Buttons/ButtonExit");
        Assert.Contains("MainHall", game.Run("show UI Root/Main"));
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
