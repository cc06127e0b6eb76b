/*
 * Runs a scripted guide over the UI. A StateMachineDelegate script is called once per step, and
 * the StateMachine's count and Next() let it pick the part to perform for that step. Highlight and
 * ShowGuide move targets under _itemRoot, saving their parent, panel depth and layer and turning
 * off drag scrolling, so ClearScreen can restore them before each click-driven step. Steps advance
 * on mask clicks unless paused by ShowGuide or Wait, and a ShowGuide step advances only when its
 * own target is clicked. NPCSpeak places the dialog and portrait, while CreateArrow and AddPage
 * add extra arrows and pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BeginnersGuidePanel : MonoBehaviour
{
    public delegate void BeginnersGuidePanelDelegate(BeginnersGuidePanel bgp);
    public delegate void StateMachineDelegate(BeginnersGuidePanel bgp, StateMachine stateMachine);
    public delegate void VoidDelegate();

    public GameObject _itemRoot;
    public GameObject _spriteMask;
    public GameObject _dialog;
    public GameObject _arrow;

    public GameObject _PalelRoot;
    public GameObject _Black;

    List<GameObject> _arrArrow = new List<GameObject>();
    UILabel _labelNPCName;
    UILabel _labelContent;
    UITexture _TexturePic;

    HighlightTarget _hlTarget = new HighlightTarget();
    List<HighlightTarget> _arrHLTarget = new List<HighlightTarget>();
    StateMachineDelegate _clickMask;

    StateMachine _stateMachine = new StateMachine();
    /// <summary>
    /// Step counter for a guide script. count is the step to run; before each script call action is
    /// zeroed, and each Next() returns true only for the call whose index equals count. With count
    /// 2, four Next() calls return false, false, true, false, so a script written as consecutive if
    /// (Next()) blocks runs only its third block.
    /// </summary>
    public class StateMachine
    {
        public int count;
        public bool pause;
        public int action;
        public StateMachine()
        {

        }
        int Action
        {
            get
            {
                return action++;
            }
        }
        public void ZeroAction()
        {
            action = 0;
        }
        public void Pause()
        {
            pause = true;
        }
        public void Continue()
        {
            pause = false;
        }
        public bool Next()
        {
            return count == Action;
        }

    }


    /// <summary>
    /// 高亮对象
    /// </summary>
    class HighlightTarget
    {
        public GameObject target;   //对象
        public GameObject father;   //父对象
        public int depth;           //深度 用来改变UIpanel的depth
        public int layer;           //层
    }

    /// <summary>
    /// The Dialog child paths must exist in the prefab; mask clicks are the normal way a step
    /// advances.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(_spriteMask).onClick += ButtonClickMask;
        _labelNPCName = transform.Find("Dialog/LabelNPCName").GetComponent<UILabel>();
        _labelContent = transform.Find("Dialog/LabelContent").GetComponent<UILabel>();
        _TexturePic = transform.Find("Dialog/TexturePic").GetComponent<UITexture>();
    }
    /// <summary>
    /// Hiding the panel, as CloseDialog does, restores every highlighted target to its original
    /// parent.
    /// </summary>
    void OnDisable()
    {
        ClearScreen();
    }
    /// <summary>
    /// 高亮目标
    /// </summary>
    /// <param name="target"></param>
    public void Highlight(GameObject target)
    {
        // StarthlTarget saves the original layer before it is set to 8; these extra targets get no
        // click handler, and the next ClearScreen restores all of them.
        _arrHLTarget.Add(StarthlTarget(target));
        target.layer = 8;
        RefreshItem(_itemRoot);
    }
    /// <summary>
    /// 点击高亮目标 会恢复所有高亮的目标
    /// </summary>
    /// <param name="target"></param>
    /// <param name="cButton"></param>
    public void ShowGuide(GameObject target, StateMachineDelegate cButton)
    {
        // Pausing makes mask clicks ignored, so this step can advance only through ButtonClick on
        // the target; cButton then runs while the target is still highlighted.
        ShowGuide(target);
        _stateMachine.Pause();
        clickButton = cButton;
        UIEventListener.Get(_hlTarget.target).onClick += ButtonClick;
    }

    private void ShowGuide(GameObject target)
    {
        _hlTarget = StarthlTarget(target);
        RefreshItem(_itemRoot);
        // Without a collider no arrow is shown, yet the target stays moved under _itemRoot.
        if (_hlTarget.target.collider == null) return;
        NGUITools.SetActive(_arrow, true);
        _arrow.transform.position = _hlTarget.target.transform.position;
        // The arrow is shifted half the collider height toward the screen's middle: above the
        // midline it moves down and stays upright, otherwise it moves up and is flipped 180
        // degrees about X.
        if (UICamera.mainCamera.WorldToScreenPoint(_arrow.transform.position).y > Screen.height / 2)
        {
            _arrow.transform.position -= new Vector3(0, _hlTarget.target.collider.bounds.size.y / 2, 0);
            _arrow.transform.eulerAngles = Vector3.zero;
        }
        else
        {
            _arrow.transform.position += new Vector3(0, _hlTarget.target.collider.bounds.size.y / 2, 0);
            _arrow.transform.eulerAngles = new Vector3(180, 0, 0);

        }
    }

    StateMachineDelegate clickButton;
    /// <summary>
    /// 高亮目标被点击
    /// </summary>
    /// <param name="button"></param>
    void ButtonClick(GameObject button)
    {
        // Order matters: unsubscribe first so further clicks do nothing, restore the screen,
        // unpause, then run the script for the next step. E.g. if step 1 called ShowGuide, count
        // is 2 here, so step 2 runs and count becomes 3.
        UIEventListener.Get(button).onClick -= ButtonClick;
        RefreshItem(button);
        if (clickButton != null)
            clickButton(this, _stateMachine);
        ClearScreen();
        _stateMachine.Continue();
        NGUITools.SetActive(_arrow, false);
        _stateMachine.ZeroAction();
        _clickMask(this, _stateMachine);
        _stateMachine.count++;
    }

    void ButtonClickMask(GameObject button)
    {
        // Mask clicks are ignored while paused by ShowGuide or Wait; otherwise the screen is
        // cleared before the script runs step count, and count advances after it.
        if (_clickMask != null)
        {
            _stateMachine.ZeroAction();
            if (!_stateMachine.pause)
            {
                ClearScreen();
                _clickMask(this, _stateMachine);
                _stateMachine.count++;
            }
        }
    }
    /// <summary> 创建箭头
    /// </summary>
    /// <param name="v2"></param>
    public void CreateArrow(Vector2 v2)
    {
        GameObject arrow = Instantiate(_arrow) as GameObject;
        _arrArrow.Add(arrow);
        NGUITools.SetActive(arrow, true);
        arrow.transform.parent = _arrow.transform.parent;
        arrow.transform.localScale = _arrow.transform.localScale;
        // Offsets v2 by (640, 360) in local space, e.g. (1000, 600) becomes (360, 240); copies are
        // flipped in the lower screen half and destroyed by ClearScreen.
        arrow.transform.localPosition = new Vector3(v2.x-640,v2.y-360, 0);
        if (UICamera.mainCamera.WorldToScreenPoint(arrow.transform.position).y > Screen.height / 2)
        {
            arrow.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            arrow.transform.eulerAngles = new Vector3(180, 0, 0);

        }
    }

    public void NPCSpeak(string roleName, string content, int position)
    {
        SetBlack(false);
        _labelNPCName.text = "[ff9600]" + roleName + "[-]";
        _labelContent.text = content;
        // Code 4 puts the dialog highest, codes 0, 1 and 5 place it at 385, and any other code at
        // the origin.
        if (position == 4)          //屏幕顶部
        {
            _dialog.transform.localPosition = new Vector3(0, 937, 0);
        }
        else if (position == 0 || position == 1 || position == 5)
        {
            _dialog.transform.localPosition = new Vector3(0, 385, 0);
        }
        else
        {
            _dialog.transform.localPosition = Vector3.zero;
        }
        // Codes 0 and 2 show the portrait unflipped, codes 1 and 3 mirror it about Y and move the
        // name label, and other codes hide it.
        switch (position)
        {
            case (0):   //左对话
            case (2):   //左文本
                _TexturePic.enabled = true;
                _TexturePic.transform.eulerAngles = Vector3.zero;
                _labelNPCName.transform.localPosition = new Vector3(-350, -198, 0);
                break;
            case (1):   //右对话
            case (3):   //右文本
                _TexturePic.enabled = true;
                _TexturePic.transform.eulerAngles = new Vector3(0, 180, 0);
                _labelNPCName.transform.localPosition = new Vector3(-275, -79, 0);
                break;
            default:
                _TexturePic.enabled = false;
                _labelNPCName.transform.localPosition = new Vector3(-350, -198, 0);
                break;
        }
        // The lookup below only sets or disables the texture and never re-enables it, so codes
        // without a portrait stay hidden. Loaded textures are cached by picture id; a failed load
        // is not cached and is retried on the next speech.
        if (_dicPicID.ContainsKey(roleName))
        {
            if (_dicPicTexture2D.ContainsKey(_dicPicID[roleName]))
            {
                _TexturePic.mainTexture = _dicPicTexture2D[_dicPicID[roleName]];
            }
            else
            {
                string path = "Image/Guide/" + _dicPicID[roleName];
                Texture2D t2 = Resources.Load(path) as Texture2D;
                if (t2 != null)
                {
                    _dicPicTexture2D.Add(_dicPicID[roleName], t2);
                    _TexturePic.mainTexture = _dicPicTexture2D[_dicPicID[roleName]];
                }
                else
                {
                    _TexturePic.enabled = false;
                }
            }
        }
        else
        {
            _TexturePic.enabled = false;
        }
    }


    /// <summary>
    /// Maps speaker names to picture names under Resources/Image/Guide; unknown speakers get no
    /// portrait.
    /// </summary>
    Dictionary<string, string> _dicPicID = new Dictionary<string, string>() 
            {
                {"敌人","xsyd1"},
                {"球队秘书","xsyd2"},
                {"迭戈▪科斯塔","xsyd3"}
            };     //图片对应表
    Dictionary<string, Texture2D> _dicPicTexture2D = new Dictionary<string, Texture2D>();
    /// <summary> 设置操作
    /// </summary>
    /// <param name="action"></param>
    public void SetAction(StateMachineDelegate action)
    {
        // Restarts the script: unpauses, runs step 0 immediately and leaves count at 1, so the
        // next mask click runs step 1.
        _stateMachine.count = 0;
        _stateMachine.Continue();
        _clickMask = action;
        _stateMachine.ZeroAction();
        action(this, _stateMachine);
        _stateMachine.count++;
    }

    /// <summary> 等待
    /// </summary>
    /// <param name="time"></param>
    public void Wait(float time)
    {
        // Blocks mask clicks for time seconds. The end of the wait unpauses even if ShowGuide
        // paused in the meantime; if the object is deactivated first, Unity stops the coroutine
        // and the pause lasts until SetAction.
        StartCoroutine(IEWait(time));
    }

    IEnumerator IEWait(float time)
    {
        _stateMachine.Pause();
        yield return new WaitForSeconds(time);
        _stateMachine.Continue();
    }




    void RefreshItem(GameObject item)
    {
        // Deactivating then reactivating sends OnDisable and OnEnable to the item's components
        // after a reparent or restore.
        NGUITools.SetActive(item, false);
        NGUITools.SetActive(item, true);
    }

    /// <summary>
    /// 高亮目标
    /// </summary>
    /// <param name="target">被高亮的对象</param>
    HighlightTarget StarthlTarget(GameObject target)
    {
        // Moves the target under _itemRoot after saving its parent, panel depth and layer; a
        // UIPanel's depth is raised by 6 (3 becomes 9) and drag scrolling is turned off. The
        // target must have a parent. ReductionhlTarget reverses each change.
        HighlightTarget hlTarget = new HighlightTarget();
        hlTarget.target = target;
        hlTarget.father = target.transform.parent.gameObject;
        hlTarget.target.transform.parent = _itemRoot.transform;
        if (hlTarget.target.GetComponent<UIPanel>() != null)
        {
            hlTarget.depth = hlTarget.target.GetComponent<UIPanel>().depth;
            hlTarget.target.GetComponent<UIPanel>().depth += 6;
        }
        if (hlTarget.target.GetComponent<UIDragScrollView>() != null)
        {
            hlTarget.target.GetComponent<UIDragScrollView>().enabled = false;
        }
        hlTarget.layer = target.layer;

        return hlTarget;
    }
    /// <summary>
    /// 恢复高亮目标
    /// </summary>
    /// <param name="hlTarget">被高亮的对象</param>
    void ReductionhlTarget(HighlightTarget hlTarget)
    {
        hlTarget.target.transform.parent = hlTarget.father.transform;
        if (hlTarget.target.GetComponent<UIPanel>() != null)
        {
            hlTarget.target.GetComponent<UIPanel>().depth = hlTarget.depth;
        }
        if (hlTarget.target.GetComponent<UIDragScrollView>() != null)
        {
            hlTarget.target.GetComponent<UIDragScrollView>().enabled = true;
        }
        hlTarget.target.layer = hlTarget.layer;
        RefreshItem(hlTarget.target);
    }
    /// <summary>
    /// 清除屏幕
    /// </summary>
    void ClearScreen()
    {
        // Restores the ShowGuide target and every Highlight target, then destroys the CreateArrow
        // copies; the main arrow is hidden only by ButtonClick.
        if (_hlTarget.target != null)
        {
            UIEventListener.Get(_hlTarget.target).onClick -= ButtonClick;
            ReductionhlTarget(_hlTarget);
        }
        if (_arrHLTarget.Count > 0)
        {
            for (int i = 0, imax = _arrHLTarget.Count; i < imax; i++)
            {
                ReductionhlTarget(_arrHLTarget[i]);
            }
            _arrHLTarget.Clear();

        }
        if (_arrArrow.Count > 0)
        {
            for (int i = 0, imax = _arrArrow.Count; i < imax; i++)
            {
                Destroy(_arrArrow[i]);
            }
            _arrArrow.Clear();
        }
    }
    /// <summary>
    /// Adds the page.
    /// 添加页
    /// </summary>
    /// <returns>The page.</returns>
    /// <param name="pageName">Page name.</param>
    public GameObject AddPage(string pageName)
    {
        // The page is a sibling of _PalelRoot and is not tracked, so ClearScreen leaves it and the
        // caller must remove it.
        UnityEngine.Object load = Resources.Load("Prefabs/Guide/" + pageName);
        GameObject page = Instantiate(load) as GameObject;
        page.transform.parent = _PalelRoot.transform.parent;
        page.transform.localPosition = Vector3.zero;
        page.transform.localScale = Vector3.one;
        return page;
    }
    /// <summary>
    /// 设置黑幕
    /// </summary>
    /// <param name="v">If set to <c>true</c> v.</param>
    public void SetBlack(bool v)
    {
        // The dialog and the black cover are exclusive; NPCSpeak calls SetBlack(false), so
        // speaking always removes the cover.
        _dialog.gameObject.SetActive(!v);
        _Black.gameObject.SetActive(v);
    }
}
