/*
 * Drives the battle HUD. Awake looks up the score, team-name and logo widgets and builds nested
 * helpers for the matchup popup, the skill pause panel, the fragment progress bar, the speed
 * toggle and the morale display, each finding its own widgets under the scene's "UI Root". Awake
 * also stores this instance in a static field, which the static methods and the helpers read to
 * reach the FightCtor battle data, so Awake must run before any of them is called. Update advances
 * the match clock and ticks the popup and skill-panel timers every frame, while other battle code
 * pushes names, logos, scores, power, buffs and morale in through the public setters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FightMainUI : MonoBehaviour
{
    public FightPowerUI fightPowerUI;
    public UILabel _Time;

    /// <summary>
    /// Clock offset in whole seconds, shown as elapsed time at the moment SetTime was called.
    /// </summary>
    int _startTime;
    /// <summary>
    /// Time.time truncated to whole seconds when SetTime ran; ShowTime measures elapsed game time
    /// from here.
    /// </summary>
    int _setTime;
    public GameObject _TextGo;
    public UISprite _SkillButton, _PicTactics;
    public GameObject _SBActive;
    public TacticalSkillUI _TacticalSkill;
    UILabel _TeamName1, _TeamName2;
    SecroItem _Secro1, _Secro2;
    UISprite _Logo1, _Logo2;
    public FightBuffUI _FightBuffUI;

    public FightCtor _FightCtor;

    /// <summary>
    /// Static, so the static methods can reach them; they are created in Awake and replaced each
    /// time a new instance wakes.
    /// </summary>
    static PKPanel _PKPanel;
    static SkillPanel _SkillPanel;
    static ProgressBar _ProgressBar;

    static FightMainUI _FightMainUI;
    Morale _Morale;

    /// <summary>
    /// Guards Awake so its lookups and helper construction happen once, even when MoraleRefresh
    /// calls Awake directly.
    /// </summary>
    bool isAwake;

    void Awake()
    {
        if (!isAwake)
        {
            _TeamName1 = _TextGo.transform.Find("TeamName1").GetComponent<UILabel>();
            _TeamName2 = _TextGo.transform.Find("TeamName2").GetComponent<UILabel>();
            _Secro1 = new SecroItem(_TextGo.transform.Find("Score1").gameObject);
            _Secro2 = new SecroItem(_TextGo.transform.Find("Score2").gameObject);
            _Logo1 = transform.Find("Sprites/Logo1").GetComponent<UISprite>();
            _Logo2 = transform.Find("Sprites/Logo2").GetComponent<UISprite>();

            // The skill button's active marker starts hidden until battle code enables it.
            SetSkillButtonActive(false);
            _TacticalSkill.SetFightMainUI(this);
            _PKPanel = new PKPanel();
            _SkillPanel = new SkillPanel();
            _ProgressBar = new ProgressBar();
            speedUpButton = new SpeedUpButton();
            _FightMainUI = this;
            _Morale = new Morale();
            isAwake = true;
        }
    }

    void Update()
    {
        ShowTime();
        if (_PKPanel != null)
        {
            _PKPanel.playAnimation();
        }
        if (_SkillPanel != null)
        {
            _SkillPanel.playAnimation();
        }
    }

    public SpeedUpButton speedUpButton;

    public void InitUI()
    {
        _SkillPanel.init();
    }

    public void InitLogo()
    {
        // Team logo ids are turned into strings because they double as sprite names.
        _Logo1.spriteName = _FightCtor.myTeam.teamLogo + "";
        _Logo2.spriteName = _FightCtor.rivalTeam.teamLogo + "";
    }

    void RefreshUI()
    {
        _TacticalSkill.gameObject.SetActive(false);
    }

    /// <summary>
    /// A value of -1 (the default) leaves that side's bar unchanged, since PowerItem.SetValue
    /// ignores -1.
    /// </summary>
    public void SetPower(int t1 = -1, int t2 = -1)
    {
        fightPowerUI.pLeft.SetValue(t1);
        fightPowerUI.pRight.SetValue(t2);
        // BlackAll gets true whenever the left value is below 10, and that includes the default
        // -1.
        _TacticalSkill.BlackAll(t1 < 10);
    }


    void ShowTime()
    {
        // Time.time runs on scaled game time, so the clock stops while the skill panel holds
        // timeScale at 0. Example: SetTime(75) at Time.time 10.4 stores 10; at Time.time 40.9
        // numTime is 75 + 30 = 105, shown as "1:45".
        int numTime = _startTime + (int)(Time.time - _setTime);
        int minuteTime = numTime / 60;
        int secondTime = numTime % 60;
        _Time.text = minuteTime + ":" + secondTime.ToString("D2");
    }
    public void SetTime(int startTime)
    {
        _startTime = startTime;
        _setTime = (int)Time.time;
    }

    public void LoadTeamName()
    {
        // Covers a call made before Awake has run; it repeats Awake's label and score lookups, but
        // not the logos or helpers.
        if (_TeamName1 == null)
        {
            _TeamName1 = _TextGo.transform.Find("TeamName1").GetComponent<UILabel>();
            _TeamName2 = _TextGo.transform.Find("TeamName2").GetComponent<UILabel>();
            _Secro1 = new SecroItem(_TextGo.transform.Find("Score1").gameObject);
            _Secro2 = new SecroItem(_TextGo.transform.Find("Score2").gameObject);

            SetSkillButtonActive(false);
            _TacticalSkill.SetFightMainUI(this);
        }
        _TeamName1.text = _FightCtor.myTeam.teamName;
        _TeamName2.text = _FightCtor.rivalTeam.teamName;
    }

    public void SetSecro(int t1, int t2)
    {
        _Secro1.SetValue(t1);
        _Secro2.SetValue(t2);
    }
    public void ShowBuff()
    {
        List<string> _Buff = new List<string>();
        List<string> _Buff2 = new List<string>();
        // Each buff's tid becomes a string key into the Buffer config, and the resource name found
        // there goes into that side's list.
        foreach (Buff temp in _FightCtor.myTeam.buffs)
        {
            _Buff.Add(PlayerData.dataConfig.Buffer[temp.tid + ""].res);
        }

        foreach (Buff temp in _FightCtor.rivalTeam.buffs)
        {
            _Buff2.Add(PlayerData.dataConfig.Buffer[temp.tid + ""].res);
        }

        _FightBuffUI.ShowBuff(_Buff, _Buff2);
        
    }

    public void SetSkillButtonActive(bool b)
    {

        _SBActive.SetActive(b);
    }

    public static void SetPKPanel(string name1, string name2, float success)
    {
        _PKPanel.SetValue(name1, name2, success);
    }

    public static void RefreshProgressBar(bool isNext = true, bool Show = true)
    {
        FightCtor F = _FightMainUI._FightCtor;
        // Example: curF 2, isNext true, 10 fragments gives index 3 and the label "4/10".
        int index = F.curF + (isNext ? 1 : 0);
        // Once curF is the last fragment, the label and the card animation are skipped, but
        // InitCard below still runs.
        if(F.curF < F.fragmentData.Count - 1)
        {
            FragmentData FD = F.fragmentData[index];
            ActionConf ActC = PlayerData.dataConfig.Action[FD.aTid + ""];
            _ProgressBar._Round.text = (index + 1) + "/" + F.fragmentData.Count;
            if (Show)
            {
                _ProgressBar.Play(ActC.tacticsName, FD.isSelf);
            }
        }     
        _ProgressBar.InitCard(index);
    }


    public void MoraleRefresh()
    {
        if (_Morale == null)
        {
            Awake();
        }
        _Morale.Refresh();
    }

    public SkillPanel GetSkillPanel()
    {
        return _SkillPanel;
    }

    /// <summary>
    /// Shows a score of up to two digits using one digit sprite per place.
    /// </summary>
    class SecroItem
    {
        public GameObject goThis;
        public UISprite L1, L2;
        public SecroItem(GameObject go)
        {
            goThis = go;
            L1 = go.transform.Find("L1").GetComponent<UISprite>();
            L2 = go.transform.Find("L2").GetComponent<UISprite>();
            SetValue(0);
        }
        public void SetValue(int v)
        {
            // A single digit is shifted to x -45 to sit centred, and the tens sprite is hidden.
            if (v < 10)
            {
                L1.spriteName = "zdzjm" + v;
                L1.transform.localPosition = new Vector3(-45, 332, 0);
                NGUITools.SetActive(L2.gameObject, false);
            }
            else
            {
                // Example: 23 puts "zdzjm3" in L1 (ones) and "zdzjm2" in L2 (tens), and L1 moves
                // right to x -33.
                L1.spriteName = "zdzjm" + v % 10;
                L2.spriteName = "zdzjm" + v / 10;
                L1.transform.localPosition = new Vector3(-33, 332, 0);
                NGUITools.SetActive(L2.gameObject, true);
            }
        }
    }

    class PKPanel
    {
        public GameObject go;
        public UISprite pkRoot;
        public UISlider Power1;
        public UILabel Name1, Name2;
        /// <summary>
        /// Set while the popup is shown, so repeat calls only add time and do not replay the
        /// slide-in.
        /// </summary>
        bool animationLock;
        bool animationCloseing;
        /// <summary>
        /// Seconds of display left; each SetValue adds 2, so two quick calls keep it up for about 4
        /// seconds.
        /// </summary>
        float timer;
        public PKPanel()
        {
            if (go == null)
            {
                go = UnityEngine.GameObject.Find("UI Root").transform.Find("Main/PKPanel").gameObject;
            }

            if (go == null)
            {
                Debug.LogWarning("未找到 PkPanel组件");
                return;
            }

            if (pkRoot == null)
            {
                pkRoot = go.transform.Find("PKPanel").GetComponent<UISprite>();
            }

            Power1 = pkRoot.transform.Find("Power1").GetComponent<UISlider>();
            Name1 = pkRoot.transform.Find("Name1").GetComponent<UILabel>();
            Name2 = pkRoot.transform.Find("Name2").GetComponent<UILabel>();
        }

        public void SetValue(string name1, string name2, float success)
        {

            if (go == null)
            {
                Debug.LogWarning("未找到 PkPanel组件");
                return;
            }

            Name1.text = name1;
            Name2.text = name2;
            // The slider is floored at 0.01, so a zero or negative chance still shows a sliver.
            Power1.value = success > 0.01f ? success : 0.01f;

            if (!animationLock)
            {
                // It snaps to y 312 first, then slides to y 240 over 0.3s.
                TweenPosition.Begin(go.gameObject, 0, new Vector3(-6, 312, 0));
                TweenPosition.Begin(go.gameObject, 0.3f, new Vector3(-6, 240, 0));
                animationLock = true;
            }
            timer += 2f;
        }

        public void playAnimation()
        {
            if(timer >= 0)
            {
                timer -= Time.deltaTime;
                // The frame that first finds under 0.3s left only sets the flag, and each later
                // frame in that window restarts the 0.4s slide back up to y 312.
                if(timer < 0.3f)
                {
                    if (animationCloseing)
                    {
                        TweenPosition.Begin(go.gameObject, 0.4f, new Vector3(-6, 312, 0));
                    }
                    animationCloseing = true;
                }
                // Once the time runs out, both flags clear so the next SetValue slides the popup
                // in again.
                if (timer < 0)
                {
                    animationLock = false;
                    animationCloseing = false;
                }
            }
        }
    }

    /// <summary>
    /// Round counter plus a strip of upcoming action cards, and a banner that flashes the current
    /// action.
    /// </summary>
    class ProgressBar
    {

        public GameObject go,info;
        public Transform progressName, _CardGo;
        public UILabel _Round;

        public GameObject _UI_kapai_A;
        public GameObject _kapai;
        //动画底图
        public GameObject _PT1;

        //卡牌
        public List<GameObject> _arrCard;
        private int fragmentCount;
        private Dictionary<string, Texture2D> _dicPicture = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Starts at -1 so the first InitCard call is never skipped.
        /// </summary>
        private int _cardIndex = -1;

        public ProgressBar()
        {
            if (go == null)
            {
                go = UnityEngine.GameObject.Find("UI Root").transform.Find("Main/jdtRoot").gameObject;
            }

            if (go == null)
            {
                UnityEngine.Debug.LogWarning("未找到 进度条 组件");
                return;
            }
            _PT1 = go.transform.Find("jdt/PT1").gameObject;
            info = go.transform.Find("jdt/info").gameObject;
            _Round = go.transform.Find("jdt/info/Round").GetComponent<UILabel>();
            progressName = go.transform.Find("UI_kapai_A/wenzi");
            _UI_kapai_A = go.transform.Find("UI_kapai_A").gameObject;
            _kapai = go.transform.Find("UI_kapai_A/kapai").gameObject;
            // Textures are keyed by asset name, and ToDictionary throws if two textures in the
            // folder share a name.
            _dicPicture = Resources.LoadAll<Texture2D>("Image/Fight/TacticalChar").ToDictionary(d => d.name);
            _CardGo = go.transform.Find("jdt/Card");
            _arrCard = new List<GameObject>();
        }

        public void Play(string pName, bool isSelf)
        {
            // Switching off and then on re-activates the banner even when it is still visible from
            // the last play.
            _UI_kapai_A.SetActive(false);
            _UI_kapai_A.SetActive(true);
            // The card face is one of two fixed texture keys, chosen by whether the acting side is
            // the player's own.
            _kapai.renderer.material.mainTexture = _dicPicture[isSelf ? "进攻" : "防守"]; ;
            if (_dicPicture.ContainsKey(pName))
            {
                progressName.renderer.material.mainTexture = _dicPicture[pName];
            }
            // The _Round label only hosts the coroutine; after 1.7s of game time the banner hides.
            _Round.StartCoroutine(WaitFunc.IEStart(1.7f, () =>
            {
                _UI_kapai_A.SetActive(false);
            }));
        }

        /// <summary>
        /// Keeps a window of up to five upcoming cards after the current fragment. It rebuilds the
        /// strip when the fragment count changes and otherwise drops the front card and adds one at
        /// the back.
        /// </summary>
        public void InitCard(int index)
        {
            FightCtor F = FightMainUI._FightMainUI._FightCtor;
            // Calling again with the same index and fragment count does nothing.
            if (_cardIndex == index && fragmentCount == F.fragmentData.Count)
            {
                return;
            }
            _cardIndex = index;
            bool isNew = false;
            // A changed fragment count means new battle data, so every card is destroyed at once
            // and the strip starts fresh.
            if (fragmentCount != F.fragmentData.Count)
            {
                fragmentCount = F.fragmentData.Count;
                foreach (GameObject go in _arrCard)
                {
                    UnityEngine.Object.DestroyImmediate(go.gameObject);
                }
                _arrCard.Clear();
                isNew = true;
            }

            // Exclusive end of the card indices to show, capped at the fragment count. Example
            // with 20 fragments: index 0 gives 6, so cards 1 to 5 are built; the next call, with
            // curF 0 and index 1, gives 7, which drops card 1 and adds card 6.
            int length = index + 7 > F.fragmentData.Count ? F.fragmentData.Count : F.curF + 7;
            if (index == 0)
            {
                length = index + 6 > F.fragmentData.Count ? F.fragmentData.Count : F.curF + 6;
            }

            // Destroy only takes effect at the end of the frame, but the list entry is removed
            // now, so the loop start below counts only the cards kept.
            if (_arrCard.Count > 0)
            {
                Destroy(_arrCard[0]);
                _arrCard.RemoveAt(0);
            }

            // The loop starts after the last card still held, so only missing cards are made.
            for (int i = index + 1 + _arrCard.Count; i < length; i++)
            {
                GameObject go = Instantiate(_PT1) as GameObject;
                go.transform.parent = _CardGo;
                go.transform.localScale = Vector3.one;
                // Fresh cards appear in place, while cards added to an existing strip start off to
                // the upper right so the tween slides them in.
                go.transform.localPosition = new Vector3(-23 + (isNew ? 0 : 165), -285 + (isNew ? 0 : 100), 0);
                FragmentData FD = F.fragmentData[i];
                ActionConf ActC = PlayerData.dataConfig.Action[FD.aTid + ""];
                UISprite sprite = go.GetComponent<UISprite>();
                sprite.spriteName = FD.isSelf ? "zdzjm10" : "zdzjm11";
                // Depth falls as i rises, so nearer cards draw on top of later ones.
                sprite.depth = F.fragmentData.Count + 20 - i;
                go.name = i + "";
                go.SetActive(true);
                _arrCard.Add(go);
            }
            CardAnimation();
        }

        private void CardAnimation()
        {
            for (int i = 0; i < _arrCard.Count; i++)
            {
                // Card i is laid out at x = 33*i - 23, and the info block goes 98 units past the
                // last card. Example: 5 cards sit at x -23, 10, 43, 76 and 109, and info at 240.
                TweenPosition.Begin(_arrCard[i], 0.5f, new Vector3(33 * i - 23, -285, 0));
            }
            TweenPosition.Begin(info, 0.5f, new Vector3(33*_arrCard.Count + 75, -279, 0));
        }
    }

    /// <summary>
    /// Shows each team's morale level as one lit marker out of five, plus a rising effect when
    /// morale changes state.
    /// </summary>
    class Morale
    {
        public GameObject go;
        Points _Left, _Right;
        public Morale()
        {
            if (go == null)
            {
                go = UnityEngine.GameObject.Find("UI Root").transform.Find("Main/Morale").gameObject;
            }

            if (go == null)
            {
                UnityEngine.Debug.LogWarning("未找到 士气点 组件");
                return;
            }

            _Left = new Points(go.transform.Find("Left").gameObject);
            _Right = new Points(go.transform.Find("Right").gameObject);
        }

        public void Refresh()
        {
            _Left.showPoint(
                FightMainUI._FightMainUI._FightCtor.myTeam.moraleGrid, 
                FightMainUI._FightMainUI._FightCtor.myTeam.moraleType);
            _Right.showPoint(
                FightMainUI._FightMainUI._FightCtor.rivalTeam.moraleGrid,
                FightMainUI._FightMainUI._FightCtor.rivalTeam.moraleType);
        }

        class Points
        {
            public GameObject go;
            public UISprite effectUp;
            public List<GameObject> arrPoint = new List<GameObject>();
            public Points(GameObject g)
            {
                go = g;
                effectUp = go.transform.Find("UP").GetComponent<UISprite>();
                // It expects children named s1 to s5; index 0 of the list is s1.
                for (int i = 0; i < 5; i++)
                {
                    arrPoint.Add(go.transform.Find("s" + (1 + i)).gameObject);
                }
            }

            public void showPoint(int index, int Status)
            {
                //士气状态
                //-1为低迷，0为正常，1为高昂
                foreach(GameObject g in arrPoint)
                {
                    g.SetActive(false);
                }
                // The index must be from 1 to 5, matching the markers s1 to s5.
                arrPoint[index - 1].SetActive(true);

                // A status of 0 leaves the effect sprite as it was and plays nothing.
                if (Status == 1)
                {
                    effectUp.spriteName = "zdzjm21";
                    playEffect(effectUp.gameObject);
                }
                else if (Status == -1)
                {
                    effectUp.spriteName = "zdzjm22";
                    playEffect(effectUp.gameObject);
                }
            }

            void playEffect(GameObject eff)
            {
                // It snaps the effect to y 250, and after 1 second of game time tweens it to y 317
                // over another second.
                TweenPosition.Begin(eff, 0, new Vector3(249, 250, 0));
                effectUp.StartCoroutine(WaitFunc.IEStart(1, () =>
                {
                    TweenPosition.Begin(eff, 1, new Vector3(249, 317, 0));
                }));
            }
        }
    }

    /// <summary>
    /// Pauses the game (timeScale 0) for a skill close-up at most once per round, then resumes
    /// after 2 real seconds or at once when the player presses SB.
    /// </summary>
    public class SkillPanel
    {
        GameObject go, SB;
        float timer;
        public bool roundLimit = false;
        GameObject SkillButton;
        GameObject person;
        public bool isRun;
        float speed;

        public SkillPanel()
        {
            if (go == null)
            {
                go = UnityEngine.GameObject.Find("UI Root").transform.Find("Main/SkillPanel").gameObject;
            }

            if (go == null)
            {
                UnityEngine.Debug.LogWarning("未找到 技能面板组件");
                return;
            }
            SkillButton = go.transform.parent.Find("Sprites/SkillButton").gameObject;
            SB = go.transform.Find("SB").gameObject;

            // Pressing SB sets the timer to now, so the next playAnimation ends the pause. It then
            // forwards the click to the main SkillButton's own handler.
            UIEventListener.Get(SB).onClick = (go) =>
            {
                Debug.Log("放技能");
                timer = Time.realtimeSinceStartup;
                if (person != null)
                {
                    // The charge effect on the focused player is destroyed after 1 second.
                    Destroy(MyEffect.Play(person, true, "juqi", false), 1);
                }
                SkillButton.GetComponent<UIEventListener>().onClick(SkillButton);
            };
        }

        /// <summary>
        /// Clears roundLimit so Show can work again; InitUI calls this.
        /// </summary>
        public void init()
        {
            go.SetActive(false);
            roundLimit = false;
            Close();
        }

        /// <summary>
        /// Undoes Show's camera, layer and progress-bar changes; it does not restore timeScale.
        /// </summary>
        public void Close()
        {
            isRun = false;
            MainCameraManage._ThisInst.OpenCameraSkill(false);
            FightMainUI._ProgressBar.go.transform.localPosition = new Vector3(0, 0, 0);
            if (person != null)
            {
                person.transform.TransformErgodic(d => { d.gameObject.layer = 8; });
            }
            BallFly._thisInst.gameObject.layer = 9;
        }

        public void playAnimation()
        {
            
            // Real time is used because timeScale is 0 during the pause, so Time.time would not
            // move.
            if (timer <= Time.realtimeSinceStartup)
            {
                if (!roundLimit)
                {
                    return;
                }
                if (!isRun)
                {
                    return;
                }
                // The game resumes at the speed the toggle reports (1 or 1.6), not at the scale
                // saved in Show.
                Time.timeScale = FightMainUI._FightMainUI.speedUpButton.GetSpeed();
                Close();
                go.SetActive(false);
            }
        }

        public void Show()
        {
            // The skill state machine decides whether a skill may be shown; roundLimit below
            // allows one per round until init.
            if (!PlayerController._thisInst._sm.ShowSkill())
            {
                return;
            }
            if (roundLimit)
            {
                return;
            }
            roundLimit = true;
            isRun = true;
            // The pause lasts 2 real seconds unless SB is pressed sooner.
            timer = Time.realtimeSinceStartup + 2;
            go.SetActive(true);
            speed = Time.timeScale;
            Time.timeScale = 0;
            MainCameraManage._ThisInst.OpenCameraSkill(true);
            person = PlayerController._thisInst.focus.T1.gameObject;
            CameraLook.SetTarget(person.transform);
            CameraLook.ToTarget();
            // The progress bar is moved 330 units down, out of the way, until Close puts it back.
            FightMainUI._ProgressBar.go.transform.localPosition = new Vector3(0, -330, 0);

            // The whole hierarchy of the focused player moves to layer 13, and Close sets it back
            // to 8.
            person.transform.TransformErgodic(d => { d.gameObject.layer = 13; });

            BallFly._thisInst.gameObject.layer = 9;
        }
    }

    /// <summary>
    /// A speed toggle that saves "1X" or "2X" in PlayerPrefs under "GameSpeed", and is locked below
    /// role level 10.
    /// </summary>
    public class SpeedUpButton
    {
        public GameObject go;
        UISprite uISprite;
        public bool isOpen = false;
        public SpeedUpButton()
        {

            if (go == null)
            {
                go = UnityEngine.GameObject.Find("UI Root").transform.Find("Main/Sprites/SpeedUpButton").gameObject;
            }

            if (go == null)
            {
                UnityEngine.Debug.LogWarning("未找到 进度条 组件");
                return;
            }
            uISprite = go.GetComponent<UISprite>();
            UIEventListener.Get(go).onClick = (go) =>
            {
                Change();
            };
        }

        /// <summary>
        /// Below level 10 it shows the greyed sprite and stays locked; otherwise the sprite follows
        /// the saved speed.
        /// </summary>
        public void init()
        {
            if (PlayerData.roleInfo.level < 10)
            {
                uISprite.spriteName = "加速1黑白";
                isOpen = false;
            }
            else
            {
                isOpen = true;
                uISprite.spriteName = PlayerPrefs.GetString("GameSpeed") == "2X" ? "加速2" : "加速1";
            }
        }

        public void Change()
        {
            if (isOpen)
            {
                // A missing or unknown saved value counts as not "2X", so the first press saves
                // "2X".
                if (PlayerPrefs.GetString("GameSpeed") == "2X")
                {
                    PlayerPrefs.SetString("GameSpeed", "1X");
                }
                else
                {
                    PlayerPrefs.SetString("GameSpeed", "2X");
                }
                uISprite.spriteName = PlayerPrefs.GetString("GameSpeed") == "2X" ? "加速2" : "加速1";
                Toast.Show("下回合开始" + (PlayerPrefs.GetString("GameSpeed") == "2X" ? "加速2倍" : "正常"));
            }
            else
            {
                Toast.Show("10级开启加速！");
            }
        }

        public float GetSpeed()
        {
            // init runs first so the level lock is checked again on each call.
            init();
            // "2X" maps to a time scale of 1.6, and a locked toggle always gives 1.
            return PlayerPrefs.GetString("GameSpeed") == "2X" && isOpen ? 1.6f : 1f;
        }
    }
}
