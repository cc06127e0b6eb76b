/*
 * Teaches the player to move a newly obtained player into the starting lineup. The callback steps
 * highlight the bench card C1(Clone) and the field slot LC4, turning off their colliders while
 * they are highlighted. They also draw arrows at fixed coordinates. A demonstration step tweens
 * the card onto the slot, pauses, and after one second puts it back, resumes and saves guide step
 * 4. The final branch turns both colliders back on. Update logs each click scaled to 1280x720.
 */
using UnityEngine;

/// <summary>
/// 获得队员后上场队员引导
/// </summary>
public class TeamGuideAction : BaseBeginnersGuide
{
   /// <summary>
   /// c1 and lc1 are found in earlier steps and used again later. The final branch needs both to
   /// have been set.
   /// </summary>
   GameObject c1;
   GameObject lc1;
    void Start()
    {
        Trigger();
    }

    void Trigger()
    {
        BeginnersGuide.CreateDialog(Action_gameMain_1);
    }
    void Update()
    {
        if (Input.GetKeyDown("mouse 0"))
        {
            Vector2 position = new Vector2(Input.mousePosition.x * (1280.0f / Screen.width), Input.mousePosition.y * (720.0f / Screen.height));
            Debug.Log(position);
        }
    }
    void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "获得了一个不错的球员哦，我们把他加入到首发阵容里，他才能大展身手。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("TeamManagement");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "选择要上场的球员。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            c1 = GameObject.Find("C1(Clone)");
            // Disabling the collider keeps the card from taking input while the guide shows it.
            c1.collider.enabled = false;
            bgp.Highlight(c1);
            // Arrow position is a fixed coordinate and is not derived from c1's position.
            bgp.CreateArrow(new Vector2(664,518));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "这边是赛场上的球员。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            lc1 = GameObject.Find("LC4");
            bgp.Highlight(lc1);
            lc1.collider.enabled = false;
            bgp.CreateArrow(new Vector2(405,431));
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "你可以拖动替换场上球员。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            // Saves the card's start position so it can be put back after the demonstration.
            Vector3 vector3 = c1.transform.position;
            bgp.Highlight(c1);
            // The final argument makes the tween use world space, matching lc1.transform.position.
            // Its 0.99 second length ends just before the one-second wait below.
            TweenPosition.Begin(c1, 0.99f, lc1.transform.position, true);
            sm.Pause();
            // Continue is called from the coroutine instead of a click, so this step advances by
            // itself after one second.
            StartCoroutine(WaitFunc.IEStart(1f, () =>
            {
                sm.Continue();
                c1.transform.position = vector3;
                bgp.NPCSpeak("球队秘书", "你可以自己动手操作一下。", 2);

                // Step 4 is stored locally before the request is sent; the response handler is
                // empty, so nothing else changes when the reply comes back.
                PlayerData.getGuideResp.step = 4;
                SetGuideReq ggq = new SetGuideReq();
                ggq.name = "setGuide";
                ggq.step = PlayerData.getGuideResp.step;
                var json = new System.Collections.Generic.List<object>() {
                ggq};

                NetWorkBase.NetWorkFunc.Req(json, delegate(Response data)
                {
                    
                }, true, true);
            }));
        }
        else
        {
            // Turns the colliders back on so the player can drag the card themselves after the
            // guide closes.
            c1.collider.enabled = true;
            lc1.collider.enabled = true;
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
