/*
 * Runs a card-summoning tutorial once, on Start. Each spoken step is followed by a step that dims
 * the screen, points ShowGuide at Package or at the callBtn child of card1, and pauses until
 * Click1_gameMain_1 continues the machine.
 */
using UnityEngine;

public class OpenBoxGuide : MonoBehaviour
{
    void Start()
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
            // Converts the click to 1280×720 reference pixels before logging it.
            Vector2 p3 = new Vector2(Input.mousePosition.x * (1280f / Screen.width), Input.mousePosition.y * (720f / Screen.height));//获取像素坐标
            Debug.Log(p3);
        }
    }
    private void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "球队中有实力的球员很少，让我们去召唤一个球员试试！不知道会召唤到什么强力球星呢，好期待啊！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject o = GameObject.Find("Package");
            bgp.ShowGuide(o, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "我们去召唤一个球员试试！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("card1");
            bgp.Highlight(go);
            // The whole of card1 is highlighted, but the guided click goes only to its callBtn
            // child, which card1 must have.
            bgp.ShowGuide(go.transform.Find("callBtn").gameObject, Click1_gameMain_1);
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
        bgp.NPCSpeak("球队秘书", "很好 继续", 1);
    }
}
