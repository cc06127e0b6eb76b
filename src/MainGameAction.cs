/*
 * Holds tutorial scripts for the main hall, the level screen and the battle reward screen, but
 * Trigger, called from Start and OnLevelWasLoaded, starts only Action_gameMain_1. Each script is a
 * chain of sm.Next() branches using NPCSpeak lines, highlights, arrows and ShowGuide steps. In the
 * ShowGuide steps the click handler decides what happens next. Click1_gameMain_1 resumes a paused
 * machine, the Level click handlers do nothing, and ClickBack2 closes the dialog outright.
 */
using UnityEngine;

public class MainGameAction : BaseBeginnersGuide
{
    int rungameMainP = 0;
    int ActionIndex;
    bool runLevel = true;
    void Start()
    {
        this.Trigger();
    }
    private void OnLevelWasLoaded()
    {
        this.Trigger();
    }

    private void Trigger()
    {
        BeginnersGuide.CreateDialog(Action_gameMain_1);
    }
    void Update()
    {
        //获得点击的模型坐标
        if (Input.GetKeyDown("mouse 0"))
        {
            // Logs the click in 1280×720 reference pixels: a click at (640, 360) on a 2560×1440
            // screen logs (320, 180).
            Vector2 p3 = new Vector2(Input.mousePosition.x * (1280f / Screen.width), Input.mousePosition.y * (720f / Screen.height));//获取像素坐标
            Debug.Log(p3);
        }
    }
    private void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("我", "让我们重新开始吧，这一次你可要准备的更加充分才行哦。", 2);
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("我2", "这里是你新的身份，点击头像可以更详细的了解。这里我们先跳过，再来看看头像旁边的数值。", 2);
            // Highlights Challenge and turns off its BoxCollider, so it takes no clicks during the
            // explanation steps; the sixth step turns it back on.
            bgp.Highlight(GameObject.Find("Challenge"));
            bgp.CreateArrow(new Vector2(391f, 654f));
            ( GameObject.Find("Challenge").GetComponent<BoxCollider>()).enabled = false;
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("我1", "这里你可以看到你的队伍名称、[ffc600]等级[-]以及[ffc600]体力值[-]，探索剧情世界或者参与试炼都会消耗体力，体力需要时间来恢复。", 2);
            bgp.CreateArrow(new Vector2(230f, 1032f));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("我2", "在这里，你可以查看你所拥有的[ffc600]元宝[-]、[ffc600]金币[-]以及[ffc600]潜能[-]。", 2);
            bgp.CreateArrow(new Vector2(300f, 1220f));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("我1", "[ffc600]元宝[-]是来自异界的资助，不仅可以用来抽取高级队员、购买道具，还能增加某些道具使用时珍贵物品的产出几率。", 2);
            bgp.CreateArrow(new Vector2(107f, 1220f));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("我2", "你必须进入剧情世界，完成主神发布的任务才能成长，点击[ffc600]关卡[-]入口吧。", 2);
            // This is the only step that pauses the machine; Click1_gameMain_1 resumes it after
            // the click, and the branch after this one closes the dialog.
            bgp.ShowGuide(GameObject.Find("Challenge"), Click1_gameMain_1);
            GameObject.Find("Challenge").collider.enabled = true;
            sm.Pause();
        }
        else
        {
            BeginnersGuide.CloseDialog();
        }
    }
    private void Click1_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        sm.Continue();
        bgp.NPCSpeak("引导者", "很好 继续", 1);
    }

    private void Action_Level_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "我们来到了一个剧情世界的入口，还记得我们能做什么吗？", 2);
            bgp.Wait(0.1F);
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "上面的数字代表了不同的剧情世界，每个世界都由多个剧情任务所组成，这些世界和剧情你应该很熟悉才对。", 2);
            string prefix = "Toggle_levelItemName";
            GameObject go01 = null;
            for (int i = 0; i < 10; i++)
            {
                go01 = GameObject.Find(prefix.PadRight(i, '0'));
                if (null != go01)
                {
                    break;
                }
            }
            // Falls back to Toggle_levelItemName00 only when the loop found nothing; otherwise
            // this step shows no guide.
            if (go01 == null)
            {
                bgp.ShowGuide(GameObject.Find("Toggle_levelItemName00"), Click1_Level_1);
            }

        }
        else if (sm.Next())
        {
            bgp.ShowGuide(GameObject.Find("Toggle_section1"), Click1_Level_1);
            bgp.NPCSpeak("引导者", "让我们选择第一个剧情任务，这些光门可以进入剧情任务的世界，里面充满了危险，进入前请确认已做好准备。", 3);
            // Adds a new FixQueue with fixQueue 50 to the section toggle every time this step
            // runs.
            GameObject.Find("Toggle_section1").AddComponent<FixQueue>().fixQueue = 50;
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "请点击[ffc600]开始探索[-]，进入这个剧情任务吧！", 1);
            // Click1_Level_2, like Click1_Level_1, has an empty body, so the click itself neither
            // continues nor closes this script.
            bgp.ShowGuide(GameObject.Find("Button_into"), Click1_Level_2);
        }
        else
        {
            BeginnersGuide.CloseDialog();
        }
    }
    private void Click1_Level_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
    }
    private void Click1_Level_2(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
    }
    private void Action_battlePrize_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "重生的人果然很有优势，赢得很轻松。", 2);
        }
        else if (sm.Next())
        {
            GameObject go = GameObject.Find("zhandoushengli(Clone)");
            if (go != null)
            {
                // Replaces any FixQueue on the victory panel with one set to -540; when the panel
                // is missing, the step only speaks.
                GameObject.Destroy(go.GetComponent<FixQueue>());
                go.AddComponent<FixQueue>().fixQueue = -540;
            }
            bgp.NPCSpeak("引导者", "我们来看看这场胜利带来了什么。", 2);
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "这里显示了本场胜利所奖励的金币、经验、潜能与体力。", 6);
            bgp.Highlight(GameObject.Find("Panel_Resource"));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("                                            引导者", "这里是本场胜利所获得的战利品，包含[009100]角色[-]、[009100]装备[-]、[009100]技能[-]及其他成长[009100]道具[-]，善用它们来提升队伍能力。", 6);
            bgp.Highlight(GameObject.Find("Panel_Item"));
            bgp.CreateArrow(new Vector2(360f, 639f));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "如果希望再次挑战本关卡，则点击这里。队伍体力有限，把体力留到值得的剧情！", 1);
            bgp.Highlight(GameObject.Find("Btn_Again"));//将屏幕上的物体高亮
            bgp.CreateArrow(new Vector2(490f, 257f));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "未来的任务会越来越危险，我想你需要更多的队员，重新组建你的队伍，才能快速成长。", 2);
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "我先送你返回空间大厅，我们去招募几个新队员。", 1);
        }
        else
        {
            Application.LoadLevel("gameMain");
            BeginnersGuide.CloseDialog();
        }
    }
    private void Action_battlePrize_2(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("引导者", "好了，让我们回去吧！", 1);
        }
        else if (sm.Next())
        {
            // ClickBack2 closes the dialog on click, so this script can end on the Back click
            // without reaching its final branch.
            bgp.ShowGuide(GameObject.Find("Button_back"), ClickBack2);
        }
        else
        {
            BeginnersGuide.CloseDialog();
        }
    }
    private void ClickBack1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
    }
    private void ClickBack2(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        BeginnersGuide.CloseDialog();
    }
}
