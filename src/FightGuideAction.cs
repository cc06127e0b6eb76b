/*
 * Drives the in-match tutorial as a series of numbered dialog scripts, chosen by the static
 * _index. Show() creates the single host object on first use. On later calls it re-enables the
 * host, so OnEnable runs Trigger with the advanced index. Start instead resets the index from the
 * scene name. Each script pauses play with Time.timeScale = 0 and restores 1 in its final branch
 * before CloseDialog. Fields a3 and skillButton carry pages between scripts, so script 3 must run
 * before 4 and 5 on the same instance.
 */
using UnityEngine;


public class FightGuideAction : BaseBeginnersGuide
{
    /// <summary>
    /// Holds the Guide1 page created in Action_gameMain_1, so that its last step can destroy it.
    /// </summary>
    Action1 a1;
    /// <summary>
    /// Overlay page added by script 3 or 7 and destroyed at the end of the same script.
    /// </summary>
    GameObject a3;
    /// <summary>
    /// Created only in script 3; scripts 4 and 5 reactivate it without creating it.
    /// </summary>
    GameObject skillButton;
    public static GameObject go;
    /// <summary>
    /// Keeps a page together with its child named page1, so that child can be hidden and shown
    /// while the page itself stays alive.
    /// </summary>
    public class Action1
    {
        public GameObject go;
        public GameObject page1;
        public Action1(GameObject go)
        {
            this.go = go;
            // The page must have a direct child named page1, because Find returns null otherwise
            // and .gameObject is then read on null.
            this.page1 = go.transform.Find("page1").gameObject;
        }
        public void ShowPage(bool v)
        {
            this.page1.gameObject.SetActive(v);
        }
    }

    /// <summary>
    /// Starts at -1, so the first Show() makes it 0, a value that no script in Trigger matches.
    /// </summary>
    public static int _index = -1;
    public static GameObject Show()
    {
        // The index advances before the host is enabled, so OnEnable below sees the next script's
        // number.
        _index++;
        if (FightGuideAction.go == null)
        {
            // AddComponent on an active object calls OnEnable at once, while _index is still 0 on
            // the first call, so nothing shows until Start sets the real index.
            FightGuideAction.go = new GameObject();
            FightGuideAction.go.AddComponent<FightGuideAction>();
        }
        else
        {
            // Toggling active forces OnEnable to run again; without it a later Show() would
            // advance _index but start no script.
            FightGuideAction.go.SetActive(false);
            FightGuideAction.go.SetActive(true);
        }
        return FightGuideAction.go;
    }
    private void Start()
    {
        // This overrides whatever Show() set. Example: the first Show() leaves 0, then Start makes
        // it 9 in the Login scene or 1 in any other scene and triggers that script.
        if (Application.loadedLevelName == "Login")
		{
			_index = 9;
		}
        else
        {
            _index = 1;
        }
        this.Trigger();
    }
    void OnEnable()
    {
        this.Trigger();
    }
    /// <summary>
    /// Maps the current _index to one dialog script; any value outside 1 to 9 creates no dialog.
    /// </summary>
    private void Trigger()
    {
        if (FightGuideAction._index == 1)
        {
            BeginnersGuide.CreateDialog(Action_gameMain_1);
        }
        else if (FightGuideAction._index == 2)
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    Time.timeScale = 0;
                    bgp.NPCSpeak("球队秘书", "敌人很强，看来不拿出看家本领难以获胜啊。", 2);
                }
                else
                {
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });
        }
        else if (FightGuideAction._index == 3)
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    Time.timeScale = 0;
                    // For this step the panel page replaces the dialog box; the next step destroys
                    // the page and shows the dialog again.
                    this.a3 = bgp.AddPage("FightPanelGuide");
                    bgp._dialog.SetActive(false);
                }
                else if (sm.Next())
                {
                    Object.Destroy(this.a3);
                    this.skillButton = bgp.AddPage("FightGuideSkillButtton");
                    bgp._dialog.SetActive(true);
                    bgp.NPCSpeak("球队秘书", "点击释放必杀技。", 2);
                    bgp.CreateArrow(new Vector2(1165f, 250f));
                    // Drops the guide panel's sorting order to 0 for the skill step; script 5's
                    // closing branch sets it back to 250, the value Action_gameMain_1 uses.
                    bgp.GetComponent<UIPanel>().sortingOrder = 0;

                }
                else
                {
                    // The page is hidden rather than destroyed, so scripts 4 and 5 can show the
                    // same page again.
                    this.skillButton.SetActive(false);
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });

        }
        else if (FightGuideAction._index == 4)//战斗中叠加必杀技引导
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    bgp.NPCSpeak("球队秘书", "对方要射门了，使用必杀技封堵他的进攻。", 2);
                    bgp.CreateArrow(new Vector2(1165f, 250f));
                    // Focuses on the AGK entry of T1's arrPai and plays its skill, then freezes
                    // play and points the camera at it.
                    PlayerController._thisInst.focus.SetFocus(PlayerController._thisInst.T1.arrPai["AGK"]);
                    PlayerController._thisInst.PlaySkill(true);
                    Time.timeScale = 0;
                    this.skillButton.SetActive(true);
                    CameraLook.SetTarget(PlayerController._thisInst.T1.arrPai["AGK"].transform);
                    CameraLook.ToTarget();
                }
                else
                {
                    // Moves the camera to the BRFW entry of T2 before play resumes.
                    CameraLook.SetTarget(PlayerController._thisInst.T2.arrPai["BRFW"].transform);
                    CameraLook.ToTarget();
                    this.skillButton.SetActive(false);
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });
        }
        else if (FightGuideAction._index == 5)//对方必杀技引导
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    Time.timeScale = 0;
                    bgp.NPCSpeak("球队秘书", "点击释放必杀技。", 2);
                    bgp.CreateArrow(new Vector2(1165f, 250f));
                    this.skillButton.SetActive(true);
                }
                else
                {
                    bgp.GetComponent<UIPanel>().sortingOrder = 250;
                    this.skillButton.SetActive(false);
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });
        }
        else if (FightGuideAction._index == 6)//胜利引导
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    Time.timeScale = 0;
                    bgp.NPCSpeak("球队秘书", "这下我们胜券在握了！", 2);
                }
                else if (sm.Next())
                {
                    bgp.NPCSpeak("敌人", "你们还是太嫩了！你还没有看透我的战术呢！", 2);
                }
                else
                {
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });
        }
        else if (FightGuideAction._index == 7)//使用战术卡
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    Time.timeScale = 0;
                    bgp.NPCSpeak("球队秘书", "糟糕，对手使用了战术卡牌！我们对此毫无准备……", 2);
                }
                else if (sm.Next())
                {
                    // Follows the same pattern as script 3: the page stands in for the dialog for
                    // one step and is destroyed on the next.
                    a3 = bgp.AddPage("FightPanelGuide2");
                    bgp._dialog.SetActive(false);
                }
                else
                {
                    Object.Destroy(this.a3);
                    bgp._dialog.SetActive(true);
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });
            
        }
        else if (FightGuideAction._index == 8)
        {
            BeginnersGuide.CreateDialog((bgp, sm) =>
            {
                if (sm.Next())
                {
                    Time.timeScale = 0;
                    bgp.NPCSpeak("敌人", "真是只不堪一击的鶸！既然是我赢了，你的球卡我就全收走了！后会无期~", 2);
                }
                else if (sm.Next())
                {
                    bgp.NPCSpeak("球队秘书", "明星球员都没了，球队变得七零八落了！T_T", 2);
                }
                else if (sm.Next())
                {
                    bgp.NPCSpeak("迭戈▪科斯塔", "没关系，你还有我们呐！星星之火可以燎原，让我们重新开始吧！", 2);
                }
                else
                {
                    Time.timeScale = 1;
                    // Stores guide step 1 in PlayerData before loading Login, where Start selects
                    // script 9.
                    PlayerData.getGuideResp.step = 1;
                    Application.LoadLevel("Login");
                    BeginnersGuide.CloseDialog();
                }
            });
        }else if(FightGuideAction._index == 9) {//重生引导后续
			BeginnersGuide.CreateDialog((bgp,sm)=>{
                if(sm.Next()){
                    Time.timeScale = 0;
                    bgp.NPCSpeak("球队秘书","小伙伴们都到齐了，组建角色与球队吧！",2);
                }else{
                    Time.timeScale = 1;
                    BeginnersGuide.CloseDialog();
                }
            });
		}
    }
    /// <summary>
    /// Opening script, index 1. It raises the panel's sorting order to 250 and shows the Guide1
    /// page in place of the dialog, then switches to spoken lines. Its final branch destroys the
    /// page through the stored Action1.
    /// </summary>
    private void Action_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        if (sm.Next())
        {
            bgp.GetComponent<UIPanel>().sortingOrder = 250;
            Time.timeScale = 0;
            this.a1 = new Action1(bgp.AddPage("Guide1"));
            this.a1.ShowPage(true);
            bgp._dialog.SetActive(false);
        }
        else if (sm.Next())
        {
            this.a1.ShowPage(false);
            bgp._dialog.SetActive(true);
            bgp.NPCSpeak("敌人", "小子！我要找你决战！马上认输的话，我还可以给你留张报纸当被子，哈哈哈哈……。", 2);
        }
        else if (sm.Next())
        {
            bgp.NPCSpeak("球队秘书", "口气倒不小，赛场上可别被大比分吊打了哦！", 2);
        }
        else
        {
            Object.Destroy(this.a1.go);
            Time.timeScale = 1;
            BeginnersGuide.CloseDialog();
        }
    }
    /// <summary>
    /// Click handler in the form ShowGuide expects: it resumes the paused state machine and shows a
    /// short line.
    /// </summary>
    private void Click1_gameMain_1(BeginnersGuidePanel bgp, BeginnersGuidePanel.StateMachine sm)
    {
        sm.Continue();
        bgp.NPCSpeak("球队秘书", "很好 继续", 1);
    }
}
