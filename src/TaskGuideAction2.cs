/*
 * Runs a short closing tutorial: it speaks, points at the Task button and waits for a click, then
 * speaks again. The final branch marks the whole guide as finished by setting step 9999 and
 * sending it in a setGuide request. It sets loginInfo.hasReward only when the response arrives,
 * then closes the dialog.
 */
using UnityEngine;

public class TaskGuideAction2 : MonoBehaviour
{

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
            bgp.NPCSpeak("球队秘书", "又有任务完成了，记得领奖呦！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("Task");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();

        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "领取奖励，以后靠你自己了,好好完成这里的任务，来组建新的宇宙球队吧！", 2);
        }
        else
        {
            // The local step becomes 9999 before the request is sent, so locally the guide counts
            // as finished even if no response comes back.
            PlayerData.getGuideResp.step = 9999;
            SetGuideReq ggq = new SetGuideReq();
            ggq.name = "setGuide";
            ggq.step = PlayerData.getGuideResp.step;
            var json = new System.Collections.Generic.List<object>() {
            ggq};

            NetWorkBase.NetWorkFunc.Req(json, delegate(Response data)
            {
                // Set only inside the response callback, after the server has answered.
                PlayerData.loginInfo.hasReward = true;
            }, true, true);

            BeginnersGuide.CloseDialog();
        }
    }
    void Click1_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        // Resumes the paused chain and then shows a brief praise line.
        sm.Continue();
        bgp.NPCSpeak("球队秘书", "很好 继续", 1);
    }
}
