/*
 * Runs a scripted player-upgrade tutorial as soon as the component starts. Start opens a guide
 * dialog whose callback is an ordered chain of sm.Next() branches. Spoken lines alternate with
 * branches that darken the screen and point at a named UI object, then pause the state machine.
 * The handler given to ShowGuide resumes it by calling Continue. _camera carries a hidden camera
 * from one step to a later step that re-enables it. Update logs each left click scaled to a
 * 1280x720 space.
 */
using UnityEngine;

/// <summary>
/// 首次进入游戏升级引导脚本
/// </summary>
public class PlayerUpGuide: MonoBehaviour
{
    /// <summary>
    /// Holds whichever camera is currently switched off: first the UpEquip camera, then the
    /// UpgradeLevel camera.
    /// </summary>
    GameObject _camera;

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
            // Scales the click to 1280x720; for example, on a 1920x1080 screen a click at (960,
            // 540) logs (640, 360).
            Vector2 position = new Vector2(Input.mousePosition.x * (1280.0f / Screen.width), Input.mousePosition.y * (720.0f / Screen.height));
            Debug.Log(position);
        }
    }
    void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "球员的成长需要训练，让我们来训练球员吧！", 2);

        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            // GameObject.Find only returns active objects, so the TeamManagement button must be
            // visible when this step runs.
            GameObject go = GameObject.Find("TeamManagement");
            bgp.ShowGuide(go, Click1_gameMain_1);
            // The pause holds the chain on this step until Click1_gameMain_1 calls Continue.
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "选择要训练的球员！", 2);

        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            // LC1 is the player slot the guide points at for choosing who to train.
            GameObject plG = GameObject.Find("LC1");
            bgp.ShowGuide(plG, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("PlayerStrengthen");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "点击球员升级，可以融合掉次要球员来为主力球员升级。", 2);
            // transform.Find also reaches inactive children, but UpEquip itself must be active for
            // GameObject.Find to locate it.
            _camera = GameObject.Find("UpEquip").transform.Find("Camera").gameObject;
            _camera.SetActive(false);

        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("pageBtn").transform.Find("btn1").gameObject;
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            // Restores the UpEquip camera, then reuses _camera for the UpgradeLevel camera, which
            // the final branch turns back on.
            _camera.SetActive(true);
            _camera = GameObject.Find("UpgradeLevel").transform.Find("Camera").gameObject;
            _camera.SetActive(false);
            bgp.NPCSpeak("球队秘书", "请选择要被融合的球员。", 2);
        }
        else if (sm.Next())
        {
            bgp.SetBlack(true);
            GameObject go = GameObject.Find("item0");
            bgp.ShowGuide(go, Click1_gameMain_1);
            sm.Pause();
        }
        else if (sm.Next())
        {
            GameObject go = GameObject.Find("levelBtn");
            // The only step that uses Click1_gameMain_2, whose body matches Click1_gameMain_1.
            bgp.ShowGuide(go, Click1_gameMain_2);
            sm.Pause();
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "训练之后能力会明显上涨，比赛之余一定要勤加训练哦！", 2);
        }
        else
        {
           
            // At this point _camera is the UpgradeLevel camera hidden in the earlier step.
            _camera.SetActive(true);
            BeginnersGuide.CloseDialog();
        }
    }

    void Click1_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        sm.Continue();
    }
    void Click1_gameMain_2(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        sm.Continue();
    }
}
