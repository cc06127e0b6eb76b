/*
 * Guides the player to claim a task reward and then to start the next challenge stage. Start opens
 * a dialog whose callback steps through sm.Next() branches. Pointer steps pause, and
 * Click1_gameMain_1 resumes the chain and shows a short praise line. The reward step only points
 * at a task when its item and an enabled Round collider exist. Otherwise it explains why and
 * raises sm.count instead of pausing. The last branch clears PlayerData.guideIsRun and closes the
 * dialog.
 */
using UnityEngine;

public class TaskGuideAction : MonoBehaviour
{
    /// <summary>
    /// This is the reward scroll view panel. It is set only by the reward popup branch, which
    /// raises its sorting order to 2; a later branch sets it back to 0.
    /// </summary>
    UIPanel leftItem;
    void Start()
    {
        Trigger();
    }

    void Trigger()
    {
        BeginnersGuide.CreateDialog(Action_gameMain_1);
    }

    void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "不知不觉就完成了一个任务，让我们去领奖吧！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("Task");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();

        }
        else if(sm.Next())
        {
            bgp.NPCSpeak("球队秘书","在这里可以查看任务,完成任务后领取相应奖励。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            // Unity appends "(Clone)" to instantiated copies. Find returns null when no such
            // active object exists, which the else branch handles.
            GameObject go = GameObject.Find("Item1(Clone)");
            if (go != null)
            {
                bgp.Highlight(go);
                Transform tran = go.transform.Find("Round");
                // Only an enabled collider on Round gets a pointer and a pause. A disabled one
                // gets a spoken hint and no pause.
                if (tran.collider.enabled)
                {
                    bgp.ShowGuide(tran.gameObject, Click1_gameMain_1);
                    sm.Pause();
                }
                else
                {
                    // Raises sm.count by one instead of pausing, as the missing-task branch below
                    // also does.
                    sm.count++;
                    bgp.NPCSpeak("球队秘书", "先要完成任务。", 2);
                }
            }
            else
            {
                sm.count++;
                bgp.NPCSpeak("球队秘书", "暂时还没有任务。", 2);
            }
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "这里是你获得奖励。",2);
            // Walks a fixed path from UI Root, so the reward popup must already exist in the
            // hierarchy.
            leftItem = GameObject.Find("UI Root").transform.Find("Main/Task/PopReward/leftItem/Scroll View").GetComponent<UIPanel>();
            leftItem.sortingOrder = 2;
            // Hides the popup's Mask sibling so the raised scroll view can be seen during this
            // step.
            leftItem.transform.parent.parent.Find("Mask").gameObject.SetActive(false);
            GameObject go = GameObject.Find("BackButton");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
            // Unlike the other pointer steps, this one both pauses and raises sm.count.
            sm.count++;
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("BackButton");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            // leftItem is assigned only in the reward popup branch, so it can still be null here.
            if(leftItem != null)
            {
                leftItem.sortingOrder = 0;
            }
            // Sends a Umeng analytics event marking this point in the new-player flow.
            Umeng.Analytics.Event("newplayer12");
            bgp.NPCSpeak("球队秘书", "继续进行任务，我们去挑战下一个关卡吧！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("Challenge");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "挑战第二关", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("C2");
            // Points at the Oc child of C2 rather than at C2 itself.
            bgp.ShowGuide(go.transform.Find("Oc").gameObject, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "让我们开始吧。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("Challenge");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else
        {
            // Clears the shared flag before closing, so other code reading guideIsRun sees that
            // the guide has ended.
            PlayerData.guideIsRun = false;
            BeginnersGuide.CloseDialog();
        }
    }

    void Click1_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        sm.Continue();
        // Speaks the praise line after Continue, as a short confirmation of each click.
        bgp.NPCSpeak("球队秘书", "很好 继续", 1);
    }
}
