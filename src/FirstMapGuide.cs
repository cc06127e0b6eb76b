/*
 * Runs a map-screen tutorial once, on Start. Spoken steps alternate with steps that dim the
 * screen, point ShowGuide at a scene object, and pause the state machine until Click1_gameMain_1
 * continues it. The guided targets are Challenge, then the Oc child of C1, then Challenge again.
 */
using UnityEngine;

public class FirstMapGuide : MonoBehaviour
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
            // Scales the mouse position to a 1280×720 reference: on a 1920×1080 screen, a click at
            // (960, 540) logs (640, 360).
            Vector2 p3 = new Vector2(Input.mousePosition.x * (1280f / Screen.width), Input.mousePosition.y * (720f / Screen.height));//获取像素坐标
            Debug.Log(p3);
        }
    }
    private void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "新老队员都需要热身，让我们来进行一场热身赛吧！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject o = GameObject.Find("Challenge");
            bgp.ShowGuide(o, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "从这里开始踏上征途，去征服，成为王者吧！", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("C1");
            // C1 must have a direct child named Oc; the lookup is done by name each time this step
            // runs.
            bgp.ShowGuide(go.transform.Find("Oc").gameObject, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "点击挑战按钮开始挑战第一关。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject o = GameObject.Find("Challenge");
            bgp.ShowGuide(o, Click1_gameMain_1);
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
