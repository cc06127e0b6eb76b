/*
 * Runs one fragment of a football match on screen. InitPlayer spawns both squads from _FightCtor's
 * player lists and places the ball; after a short delay CallNextAI hands each player's AI step
 * list to ParsAi, which chains the steps as callbacks. When the focused attacker's chain finishes,
 * CallNextAI runs again. AI steps, the 20-second timeout and skills all lead to EndFragment, which
 * records the result, clears the scene on timers and calls _FightCtor.endFight. The nested
 * StateMachine flags gate the per-frame work in Update and decide whether PlaySkill may fire, and
 * _sm.Init must run for each fragment before Update does anything.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Expects a Parade on the same GameObject and child objects named "Team1" and "Team2" to hold the
/// spawned players. Awake publishes the live instance through the static _thisInst.
/// </summary>
public class PlayerController : MonoBehaviour 
{
    /// <summary>
    /// T1 and T2 wrap the Team1 and Team2 children and are rebuilt by InitPlayer each fragment.
    /// Their arrPai dictionaries are indexed by position names such as "AGK" and "BGK", and
    /// GetAttPai and ParsTeamAi look players up in them that way.
    /// </summary>
    [NonSerialized]
    public Team                 T1,T2;
    /// <summary>
    /// Holds one focused player per side, T1 and T2. InitPlayer starts it on each team's first
    /// player, and Update then keeps moving the defending side's entry to the player nearest the
    /// ball.
    /// </summary>
    public Focus                focus;
    public BallFly ballFly;
    public GameObject           _PlayerMode;
    public FightCtor _FightCtor;
    /// <summary>
    /// t1pf and t2pf are the FightPlayers lists shown as Team1 and Team2 this fragment. UIsSet sets
    /// them and CallNextAI reads them, so they stay null until InitPlayer has run.
    /// </summary>
    List < FightPlayers > t1pf = null;
    List < FightPlayers > t2pf = null;
    public SkillBase skillBase;
    public FightMainUI fightMainUI;
    GameObject tactical;
    /// <summary>
    /// Looks up "Sprite4" lazily and caches it. GameObject.Find returns only active objects, so a
    /// null result is retried on the next access instead of being cached.
    /// </summary>
    GameObject _Tactical
    {
        get
        {
            if (tactical == null)
            {
                tactical = GameObject.Find("Sprite4");
            }
            return tactical;
        }
    }
    Parade _Parade;
    [NonSerialized]
    public PersonAi             _keeper;
    public static PlayerController _thisInst;

    /// <summary>
    /// Shared flags for the current fragment, read by Update, ParsAi, ShootingGoal, EndFragment and
    /// PlaySkill.
    /// </summary>
    public StateMachine _sm = new StateMachine();
    /// <summary>
    /// Debug switch: it enables the stat label panel in Awake and Update and makes every AI step
    /// force myTeam.power to 45.
    /// </summary>
    public static bool test2 = false;
    public FightScene _FightScene;
    /// <summary>
    /// Actions queued during a fragment that EndFragment runs once, before it flips the end flags,
    /// and then clears. fkpdTask uses this to defer its startSkill call.
    /// </summary>
    List<Action> _FightAct = new List<Action>();

    void Awake()
    {
        _Parade = GetComponent<Parade>();
        // The labels are collected in child order. Update and showTextValue address them by index
        // 0 to 11, so "Te1" and "Te2" each need at least twelve children carrying a UILabel.
        if (test2)
        {
            GameObject.Find("UI Root").transform.Find("test").gameObject.SetActive(true);
            var t1 = GameObject.Find("Te1").transform;
            var t2 = GameObject.Find("Te2").transform;
            foreach (Transform item in t1)
                arrText1.Add(item.GetComponent<UILabel>());
            foreach (Transform item in t2)
                arrText2.Add(item.GetComponent<UILabel>());
        }
        // A value of -1 is Unity's SleepTimeout.NeverSleep, which keeps the device screen on
        // during the match.
        Screen.sleepTimeout = -1;
        // Each click on the tactical sprite flips the tactical skill panel between shown and
        // hidden.
        UIEventListener.Get(_Tactical).onClick = (go) =>
        {
            fightMainUI._TacticalSkill.gameObject.SetActive(!fightMainUI._TacticalSkill.gameObject.activeSelf);
        };
        // The skill button calls PlaySkill with isSelf left at true. ShowSkill and the skill
        // lookup inside PlaySkill decide whether anything actually plays.
        UIEventListener.Get(GameObject.Find("SkillButton")).onClick = (go) =>
        {
            PlaySkill();
        };

        // Set last in Awake, so code that reaches the static instance sees it only after the
        // listeners above have been wired.
        _thisInst = this;
    }
    List<UILabel> arrText1 = new List<UILabel>();
    List<UILabel> arrText2 = new List<UILabel>();
    void Update()
    {
        // Debug counters: t1 counts fragments marked isSelf and t2 counts the others. Each label
        // set is filled only while that side has a focused player.
        if (test2&&focus!=null)
        {
            int t1 = 0, t2 = 0;
            foreach (var item in _FightCtor.fragmentData)
                if (item.isSelf)
                    t1++;
                else
                    t2++;
            if (focus.T1)
                showTextValue(arrText1, focus.T1, t1);
            if (focus.T2)
                showTextValue(arrText2, focus.T2, t2);
            // Label index 2 shows morale plus moraleBuff. For example, morale 60 with buff 5
            // displays 65; showTextValue leaves this index untouched.
            arrText1[2].text = "士气值 " + (_FightCtor.myTeam.morale + _FightCtor.myTeam.moraleBuff);
            arrText2[2].text = "士气值 " + (_FightCtor.rivalTeam.morale + _FightCtor.rivalTeam.moraleBuff);
        }

        // This block runs only between _sm.Init in InitPlayer and EndFragment, which clears
        // _isRun.
        if (_sm._isRun)
        {
             // The skill button stays shown while the skill panel is running. Otherwise it shows
             // only if a local skill id is available and ShowSkill allows a cast.
             fightMainUI.SetSkillButtonActive(fightMainUI.GetSkillPanel().isRun || (_FightCtor.isSkillSelf() != string.Empty && _sm.ShowSkill()));
            // Focus is frozen while the skill panel runs. Otherwise it follows the defending side:
            // with isSelf Team2 holds fpDef, so T2's players are searched, and the reverse applies
            // when isSelf is false.
            if (!fightMainUI.GetSkillPanel().isRun)
            {
                if (_FightCtor.fragmentData[_FightCtor.curF].isSelf)
                    getFocus(T2.arrPai);
                else
                    getFocus(T1.arrPai);
            }
            // OutTime adds Time.deltaTime, which Unity scales by Time.timeScale. At a timeScale of
            // 2 the 20-unit limit is therefore reached after about 10 real seconds, and the
            // fragment then ends with no goal.
            if (_sm.OutTime())
            {
                Debug.Log("超时了 判断未进球");
                EndFragment();
            }
        }
        fightMainUI._TacticalSkill.TacticalActive();
    }

    /// <summary>
    /// Picks the player in arrPai closest to the ball, keeping the first one found on ties, and
    /// makes it the focus. An empty dictionary leaves temp null and does nothing.
    /// </summary>
    void getFocus(Dictionary < string, PersonAi > arrPai )
    {
        PersonAi temp = null;
        foreach (var item in arrPai)
        {
            if (temp == null)
                temp = item.Value;
            else if (Vector3.Distance(item.Value.transform.position, ballFly.transform.position) < Vector3.Distance(temp.transform.position, ballFly.transform.position))
                temp = item.Value;
        }
        if (temp)
        {
            // When the ball is flying at goal, focus jumps to the keeper of the nearest player's
            // own side: "AGK" if that player's MyTeam is "Team1", otherwise "BGK". Both keys must
            // exist in arrPai.
            if ( ballFly.TargetIsGoal()&& ballFly.GetTargetGoal())
            {
                temp = temp.MyTeam == "Team1" ? arrPai["AGK"] : arrPai["BGK"];
            }
            // When SetFocus returns true, a non-local skill is tried at once through
            // PlaySkill(false).
            if (focus.SetFocus(temp))
                PlaySkill(false);
        }
    }

    /// <summary>
    /// Fills the debug labels for one side from pai's player stats and the shared ball energy.
    /// Index 10 shows the 1-based fragment number, so curF 0 reads as 1, and index 11 shows the
    /// fragment's aTid against PlayerData.autoFragmentCount.
    /// </summary>
    void showTextValue( List<UILabel> arrText, PersonAi pai, int count)
    { 
        arrText[0].text = "能量点数 " + _FightCtor.ballEnergy;
        arrText[1].text = "体力值 " + pai.fp.players.energy;
        arrText[3].text = "射门 " + pai.fp.players.shoot;
        arrText[4].text = "突破 " + pai.fp.players.through;
        arrText[5].text = "传球 " + pai.fp.players.pass;
        arrText[6].text = "防守 " + pai.fp.players.defen;
        arrText[7].text = "扑救 " + pai.fp.players.save;
        arrText[8].text = "爆发力 " + pai.fp.players.explosive;
        arrText[9].text = "片段 " + count;
        arrText[10].text = "当前" + (_FightCtor.curF+1);
        arrText[11].text = _FightCtor.fragmentData[_FightCtor.curF].aTid + "/"+ PlayerData.autoFragmentCount;
    }

    /// <summary>
    /// Prepares one fragment. Callers must set _FightCtor.curF and its fragment data first, because
    /// InitPlayer reads fragmentData[curF] throughout.
    /// </summary>
    public void InitData()
    {
        // Cancels timers still pending on this component, such as EndFragment's delayed cleanup,
        // so they cannot fire into the new fragment.
        StopAllCoroutines();
        // In guide mode the time scale is left alone. EndFragment's last timer resets it to 1
        // either way.
        if(!PlayerData.isGuide())
            Time.timeScale = fightMainUI.speedUpButton.GetSpeed();
        fightMainUI.LoadTeamName();
        InitPlayer();
        // Only the first fragment resets the progress bar and loads the team logos.
        if (_FightCtor.curF == 0)
        {
            FightMainUI.RefreshProgressBar(false, true);
            fightMainUI.InitLogo();
        }
    }

    /// <summary>
    /// Builds the scene for fragment curF: it shows the field, spawns and dresses both squads,
    /// places the ball, sets the clock and score, starts _sm, and schedules the first CallNextAI.
    /// </summary>
    void InitPlayer()
    {

        _FightScene.Show(PlayerData.sceneResp.envId, PlayerData.sceneResp.footballId);
        ballFly.InitData();
        fightMainUI.MoraleRefresh();
        // Clones _PlayerMode under a team transform and names the clone after the position. The
        // PersonAi sits on the child "Player", which gives the hierarchy Team/position/Player that
        // IsTeamA, GetOtherSide and the kit loops depend on.
        Func<Transform, string, PersonAi> addMode = (team, name) =>
        {
            GameObject go = Instantiate(_PlayerMode) as GameObject;
            go.name = name;
            go.transform.parent = team;
            go.transform.localScale = Vector3.one;
            go.transform.position = Vector3.zero;
            go.gameObject.SetActive(true);
            var pai = go.transform.Find("Player").GetComponent<PersonAi>();
            return pai;
        };
        // Spawns one PersonAi for each FightPlayers entry, links it back to its data and to this
        // controller, applies its looks, starts it at GetInitV's start point, and builds its
        // status bar with one buff icon per entry in players.buffs.
        Action<List<FightPlayers>, Transform> parsData = (fp, team) =>
        {
            foreach (var item in fp)
            {
                var init = item.GetInitV();
                PlayerConf playerLook = PlayerData.getPlayersLook(item.players);

                PersonAi pai = addMode(team, item.position);
                pai.fp = item;
                pai.pC = this;
                pai.name = item.players.name;
                pai.PLooks.SetPlayer(playerLook);
                // The position object is moved to the start point and the player is also sent
                // there with MoveTo, so both agree before any AI step runs.
                pai.transform.parent.position = init;
                pai.MoveTo(init);
                var value = StatusBar.Create(pai, item.players);
                value.SetValue(item.players);
                foreach (var buff in item.players.buffs)
                {
                    string buffTdName = PlayerData.dataConfig.Buffer[buff.tid.ToString()].name;
                    value.SetBuff(buff.tid.ToString());
                }
            }
        };
     
        // Decides which list becomes which team, spawns both squads, builds T1, T2 and focus,
        // applies kits, and hands the ball to the kick-off player. It must run before _sm.Init and
        // CallNextAI, which read T1, T2 and t1pf/t2pf.
        Action UIsSet = () =>
        {
            Transform t1 = transform.Find("Team1");
            Transform t2 = transform.Find("Team2");
            // Team1 is the myTeam side in every fragment: it gets fpAtt when the fragment isSelf
            // and fpDef otherwise, and it wears myTeam.shirtLogo below.
            if (_FightCtor.fragmentData[_FightCtor.curF].isSelf)
            {
                t1pf = _FightCtor.fpAtt;
                t2pf = _FightCtor.fpDef;
            }
            else
            {
                t1pf = _FightCtor.fpDef;
                t2pf = _FightCtor.fpAtt;
            }

            CameraLook.SetTarget(ballFly.soccerRoot);
            parsData(t1pf, t1);
            parsData(t2pf, t2);
            T1 = new Team(t1.gameObject);
            T2 = new Team(t2.gameObject);
            // Each side's first player is the initial focus. Update later moves the defending
            // side's entry.
            focus = new Focus(T1.GetPai(0), T2.GetPai(0));

            //设置球衣球裤
            foreach (var pai in T1.arrPai)
            {
                // Goalkeepers are recognised by the position object's name and wear a style named
                // after it, "AGK" here and "BGK" for Team2.
                if (pai.Value.transform.parent.name == "AGK")
                    pai.Value.PLooks.SetStyle("AGK");
                else
                    pai.Value.PLooks.SetStyle(_FightCtor.myTeam.shirtLogo);
            }

            // When both teams share a shirtLogo, Team2 switches to "CM" so the kits differ. For
            // example, two "RED" logos give Team2 "CM", while "RED" against "BLUE" leaves Team2 on
            // "BLUE".
            string rivalT2Logo = _FightCtor.myTeam.shirtLogo == _FightCtor.rivalTeam.shirtLogo ? "CM" : _FightCtor.rivalTeam.shirtLogo;
            foreach (var pai in T2.arrPai)
            {
                if (pai.Value.transform.parent.name == "BGK")
                    pai.Value.PLooks.SetStyle("BGK");
                else
                    pai.Value.PLooks.SetStyle(rivalT2Logo);
            }

            //球位置
            bool isDef = _FightCtor.fragmentData[_FightCtor.curF].isDef;
            // The kick-off player is the first entry of fpDef when the fragment isDef, otherwise
            // the first of fpAtt. Its position name's first letter picks the team in GetAttPai.
            PersonAi goKick = GetAttPai(isDef ? _FightCtor.fpDef[0].position : _FightCtor.fpAtt[0].position);
            CameraLook.SetTarget(goKick.transform);
            ballFly.transform.position = goKick.transform.position;
            // The ball is parked on the kick-off player and hidden; goKickPerson and goTarget tell
            // BallFly who holds it.
            ballFly.gameObject.SetActive(false);

            Debug.LogWarning(goKick.transform.parent.name + "_" + goKick.transform.name + " 拿到球" + goKick.transform.position + " " + ballFly.transform.position);
            ballFly.goKickPerson = goKick.transform;

            ballFly.goTarget = goKick.transform.gameObject;
        };

        // The fragment's time value is multiplied by 60 before it reaches the clock, so a value of
        // 2 sets 120.
        fightMainUI.SetTime(_FightCtor.fragmentData[_FightCtor.curF].time * 60);
        fightMainUI.SetSecro(_FightCtor.myScore, _FightCtor.rivalScore);
        fightMainUI.InitUI();
        UIsSet();
        // Resets the end and skill flags and the 20-unit timeout, and sets _isRun so Update starts
        // its per-frame work.
        _sm.Init();


        //战术

        bool isSelf = _FightCtor.fragmentData[_FightCtor.curF].isSelf;
        string Tac = _FightCtor.fragmentData[_FightCtor.curF].TacticsId;
        fightMainUI.ShowBuff();

        //播放开场动画
        if(_FightCtor.curF==0)
            MyEffect.StartBlackScene();
        
        // AI starts 1.5 s after the first fragment begins, leaving time for the opening
        // black-scene effect, and after 0.4 s for later fragments. InitData's StopAllCoroutines
        // cancels this timer if the fragment is rebuilt first.
        StartCoroutine(WaitFunc.IEStart(_FightCtor.curF == 0 ? 1.5f : 0.4f, () =>
       {

           CallNextAI();
       }));
    }

    /// <summary>
    /// Turns a player's AI step list into a chain of callbacks by recursing from the last index
    /// down. With two steps, ParsAi(…, done, 1) builds B1 (step 1, continuing to done), then
    /// ParsAi(…, B1, 0) builds B0 (step 0, continuing to B1), then ParsAi(…, B0, -1) calls B0 at
    /// once. The steps therefore run in order 0, 1, and each one hands control on through its
    /// backAction.
    /// </summary>
    Action<PersonAi> ParsAi(List<AIData> ais, PersonAi pai, Action<PersonAi> backAction, int index)
    {
        // Base case: the chain built so far starts immediately. The no-op return value is
        // discarded by ParsTeamAi.
        if (index < 0)
        {
            backAction(pai);
            return (_pai) => { };
        }
        // Each step's ai id is looked up in AILib for its aiName, which chooses the branch below,
        // and its passType, which is forwarded to kicks and Fly2Point.
        AIData ai = ais[index];
        string aiName = PlayerData.dataConfig.AILib[ai.ai].aiName;
        string passType = PlayerData.dataConfig.AILib[ai.ai].passType;
        // One step's behaviour. Each branch that applies starts its action, and backAction is
        // passed along or called so the next step or the final callback can follow.
        Action<PersonAi> Back = (_pai) =>
        {
            // A player taken over by a dribble skill (fkpdTask sets pauseFragment) ignores the
            // rest of its chain.
            if (_pai.pauseFragment)
                return;
            var targetPai = ballFly.GetPerson();
            Debug.Log("AI:" + aiName + " index:" + index + "/" + (ais.Count - 1) + " " + pai.transform.parent.name + "_" + pai.transform.name + pai.transform.position);
            // The power display is refreshed at the start of every step.
            fightMainUI.SetPower(_FightCtor.myTeam.power, _FightCtor.rivalTeam.power);
            if (test2)
                _FightCtor.myTeam.power = 45;
            System.Action Back1 = () =>
            {
                if (index == ais.Count - 1)
                {
                    if (ballFly.GetPerson() == null)
                        ballFly.transform.position = pai.transform.position;
                }
            };

            // Runs up to the ball within a 3-unit window, catches it within 0.7, then carries it
            // to the step's target point. Arrival there calls backAction.
            if (aiName == "带球移动")
            {
                pai.ReadyGetBall(() =>
                {
                    if (pai.isEnd)
                        return;
                    pai.SetAddSpeed(4, 1);
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        pai.SetBall(true);
                        pai.CatchBall();
                        pai.SetAddSpeed(0, 1);
                        pai.SetMovetarget(pai.transform.position);
                        CameraLook.SetTarget(pai.transform);
                        pai.MoveTo(GetInitV(ai.positionV3), backAction);

                    }, (__pai) => { }, 0.7f);
                }, (__pai) => { }, 3);

            }
            // Runs without the ball to the step's target point, scaled by GetInitV, and continues
            // the chain on arrival.
            if (aiName == "无球跑动")
                pai.MoveTo(GetInitV(ai.positionV3), backAction);
            // Runs to the ball, then within 0.6 kicks it at the step's target player with a 0.05
            // kick delay and marks that player as the pass receiver. backAction is handed to the
            // inner ReadyGetBall.
            if (aiName == "传球")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.SetAddSpeed(4, 1);
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        pai.SetAddSpeed(0, 1);
                        pai.SetMovetarget(pai.transform.position);
                        pai.SetBall(true);
                        PersonAi target = GetAttPai(ai.target);
                        ballFly.SetTarget(target.gameObject);
                        // The sideways spin component of 0.35 is mirrored for Team2, so (0.35,
                        // 5.5, 0) becomes (-0.35, 5.5, 0).
                        Vector3 spin = new Vector3(0.35f, 5.5f, 0);
                        spin.x *= IsTeamA(pai) ? 1 : -1;
                        pai.Kick(Vector3.zero, spin, 0.05f, passType);
                        CameraLook.SetTarget(ballFly.transform);
                        pai.PlayAnimation("踢");
                        target.isPassBall = true;
                        // Every kick or pass in this file refills the shared ballEnergy to 100;
                        // tackle, headOff and save contests receive it by ref.
                        _FightCtor.ballEnergy = 100;
                    }, backAction, 0.6f);
                }, (__pai) => { }, 4);
            }
            // Same as "传球" except for longer windows (4.5 and 1.1) and a 0.25 kick delay.
            if (aiName == "延时传球")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.SetAddSpeed(4, 1);
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        pai.SetAddSpeed(0, 1);
                        pai.SetMovetarget(pai.transform.position);
                        pai.SetBall(true);
                        PersonAi target = GetAttPai(ai.target);
                        ballFly.SetTarget(target.gameObject);

                        Vector3 spin = new Vector3(0.35f, 5.5f, 0);
                        spin.x *= IsTeamA(pai) ? 1 : -1;
                        pai.Kick(Vector3.zero, spin, 0.25f, passType);
                        CameraLook.SetTarget(ballFly.transform);
                        pai.PlayAnimation("踢");
                        target.isPassBall = true;
                        _FightCtor.ballEnergy = 100;
                    }, backAction, 1.1f);
                }, (__pai) => { }, 4.5f);
            }
            // Keeper dive shared by "门将扑救". The keeper faces the ball, dives after 0.1, and 1.6
            // later resolves whether the save holds.
            System.Action GKSaveBall = () =>
            {
                Vector3 dir = new Vector3(-1, 0, -10);
                if (UnityEngine.Random.Range(0, 2f) > 1)
                    dir.z = 10;
                // The look target lies 2 units past the ball along the keeper-to-ball direction,
                // flattened to y 0, so the keeper turns toward the ball without tilting.
                Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                Vector3 v = ballFly.transform.position + normal * 2;
                v.y = 0;
                pai.LookAt(v);
                pai.PlayAnimation("守门员扑球", 2.2f);

                // If the ball is within 2 units the keeper dives to ballFly.GetPoint(0.05) at
                // height 0.3 on its own x. Otherwise it dives 3 units toward the ball on its own
                // x.
                pai.StartCoroutine(WaitFunc.IEStart(0.1f, () =>
                {
                    Vector3 point = ballFly.GetPoint(0.05f);
                    point.y = 0.3f;
                    point.x = pai.transform.position.x;
                    if (Vector3.Distance(ballFly.transform.position, pai.transform.position) < 2)
                    {
                        pai.JumpTo(point, true);
                    }
                    else
                    {
                        Vector3 backV = pai.transform.position + normal * 3;
                        backV.x = pai.transform.position.x;
                        backV.y = 0.3f;
                        pai.JumpTo(backV, true);
                    }
                    pai.SetMovetarget(point);
                }));
                // Resolves the save. With a carrier (isOne) a tackle contest decides it. Without
                // one, the kicker becomes the target and the result comes from ballFly.successGoal
                // as set earlier.
                pai.ReadyGetBall(() =>
                {
                    PersonAi target = ballFly.GetPerson();
                    bool isOne = target != null;

                    if (!isOne)
                        target = ballFly.GetKickPerson();
                    if (pai.isEnd)
                        return;
                    bool isSufGoal = false;
                    if (isOne)
                    {
                        // Once the fragment has ended no contest runs: isSufGoal stays false,
                        // successGoal becomes true, and the dive counts as failed.
                        if (!_sm._isEnd)
                            isSufGoal = pai.fp.tackle(target, ref _FightCtor.ballEnergy);
                        ballFly.successGoal = !isSufGoal;
                    }

                    bool isSuf = !ballFly.successGoal;
                    Debug.Log("扑球" + (isSuf ? "成功" : "失败") + " 目标:" + (isOne ? "1人" : "2球"));
                    if (isSuf)
                    {
                        // On a save the target loses the ball and it is deflected 5 units away.
                        // Team1 keepers push it +0.5 on x and Team2 keepers -0.5; for a direction
                        // of (0,0,1) a Team1 keeper sends it to ball + (2.5, 0, 5).
                        target.SetBall(false);
                        skillBase.PlayFollor(pai, "lanjie", 2);
                        normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                        if (pai.MyTeam == "Team1")
                            normal.x += 0.5f;
                        else
                            normal.x -= 0.5f;
                        Vector3 fp = ballFly.transform.position + normal * 5;
                        ballFly.Fly2Point(fp, passType, pai);
                        // The fragment ends here only when a carrier lost the contest, and that
                        // carrier is knocked out first.
                        if (isSufGoal && isOne)
                        {
                            target.IsLife(false);
                            Debug.Log("111111111");
                            EndFragment();
                        }
                    }
                    else
                    {
                        if (isOne)
                            target.DribblesAnimation(!isSufGoal);
                    }
                }, (__pai) => { }, 1.6f);


            };
            // The keeper only acts while IsGoalkeeper's conditions hold. It gets a speed boost and
            // dives via GKSaveBall, with a 5-unit window and backAction as the fallback.
            if (aiName == "门将扑救")
                pai.IsGoalkeeper(() =>
                {
                    pai.SetAddSpeed(6, 2);
                    GKSaveBall();
                }, backAction, 5, ballFly.IsShooting);

            // "跟随跑动", "开始追球" and "结束追球" only change what the player follows and call backAction at
            // once, so the next step starts in the same call.
            if (aiName == "跟随跑动")
            {
                pai.FollowAt(GetAttPai(ai.target).transform);
                backAction(pai);
            }

            if (aiName == "开始追球")
            {
                pai.FollowAt(ballFly.transform);
                backAction(pai);
            }

            if (aiName == "结束追球")
            {
                pai.FollowBreak();
                backAction(pai);
            }

            // Header shot: a small 0.25 hop, the "头球" animation, and the goal decided by
            // ShootingGoal. The chain continues through the second callback within 2.6.
            if (aiName == "头球射门")
                pai.HeaderShot(() =>
                 {
                     pai.JumpTo(pai.transform.position + new Vector3(0, 0.25f, 0), false);
                     pai.PlayAnimation("头球");
                     bool isGoal = ShootingGoal(pai);
                     pai.Shooting(isGoal);
                 }, (_pai) =>
                 {
                     backAction(pai);
                 }, 2.6f);

            // Shared sliding tackle against the current ball carrier. With no carrier only the
            // tackle animation plays.
            Action tackles = () =>
            {
                pai.SlidingTackle(true);
                PersonAi target = ballFly.GetPerson();
                if (target)
                {
                    bool suf = true;
                    // After the fragment has ended the tackle counts as successful without running
                    // the contest.
                    if (!_sm._isEnd)
                        suf = pai.fp.tackle(target, ref _FightCtor.ballEnergy);
                    Debug.Log("铲球" + (suf ? "成功" : "失败"));
                    target.DribblesAnimation(!suf);
                    // On success the carrier is knocked out and loses the ball within 0.7, the
                    // ball is nudged toward the tackler's side (x +0.6 for Team1, -0.6 for Team2,
                    // y flattened to 0), and the fragment ends with no goal.
                    if (suf)
                        pai.ReadyGetBall(() =>
                        {
                            target.IsLife(false);
                            target.SetBall(false);
                            Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                            normal.y = 0;
                            if (pai.MyTeam == "Team1")
                                normal.x += 0.6f;
                            else
                                normal.x -= 0.6f;
                            ballFly.Fly2Point(ballFly.transform.position + normal, "", pai);
                            skillBase.PlayFollor(target, "jifei", 2);
                            Debug.Log("111111111");
                            EndFragment();
                        }, (__pai) => { }, 0.7f);
                    // A carrier whose isEnd is set drops the ball whatever the tackle's result.
                    if (target.isEnd)
                        target.SetBall(false);
                }
            };

            // Set-piece pass: take the ball, or else move to it, follow it and, within 1.5, kick
            // it to the step's target. A true radian appends ";弧度" to passType; corners pass true
            // and free kicks false.
            Action<bool> headTo = (radian) =>
            {
                pai.ReadyGetBall(() =>
                {
                    pai.StartCoroutine(WaitFunc.IEStart(0.05f, () =>
                    {
                        if (pai.isEnd)
                            return;
                        pai.SetBall(true);
                    }));
                }, (_pai) =>
                {
                    _pai.MoveTo(ballFly.transform.position, (_1pai) =>
                    {
                        //目标前移动

                        pai.FollowAt(ballFly.transform);
                        pai.ReadyGetBall(() =>
                        {
                            pai.SetBall(true);
                        }, (_2pai) =>
                        { 
                            pai.FollowBreak();
                            PersonAi target = GetAttPai(ai.target);
                            ballFly.SetTarget(target.gameObject);
                            Debug.LogWarning(target.gameObject.name);
                            // Unlike the open-play passes, this kick has no sideways spin, only
                            // (0, 5.5, 0).
                            _pai.Kick(Vector3.zero, new Vector3(0, 5.5f, 0), 0.05f, passType + (radian ? ";弧度" : ""));
                            CameraLook.SetTarget(ballFly.transform);
                            pai.PlayAnimation("踢");
                            target.isPassBall = true;
                            _FightCtor.ballEnergy = 100;
                            backAction(pai);
                        }, 1.5f);
                    });
                }, 1.5f);

            };
            // The tackler first follows the camera target, stops following once in range, then
            // tackles. backAction continues the chain.
            if (aiName == "上前铲球")
            {
                pai.FollowAtCameraLook();

                pai.ReadyGetBall(() =>
                {
                    pai.FollowBreak();
                    tackles();
                }, backAction, 1.5f, true);
            }

            // Tackles from the current position when ReadyGetBall fires, with no approach run
            // first.
            if (aiName == "范围铲球")
            {
                pai.ReadyGetBall(() =>
                {
                    tackles();
                }, backAction, 1.5f, true);
            }

            // Feint: the carrier plays its dribble, the tackler pauses 0.8, and the carrier's team
            // morale changes by 1.
            if (aiName == "假象铲球")
            {
                pai.ReadyGetBall(() =>
                {
                    PersonAi target = ballFly.GetPerson();
                    if (target)
                    {
                        target.DribblesAnimation(true);
                        pai.PauseMove(0.8f);

                        target.fp.myTeam.changeMorale(1);
                    }
                }, backAction, 1.5f, true);
            }

            // Guaranteed steal. The ball moves to the tackler either when the inner ReadyGetBall
            // fires within 1.0 or, failing that, when the 1-second timer fires; the shot flag
            // makes sure it happens only once.
            if (aiName == "必定铲球")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.SlidingTackle(false);
                    PersonAi target = ballFly.GetPerson();

                    bool shot = true;
                    bool pauseSkill = true;
                    pai.ReadyGetBall(() =>
                    {
                        if (target)
                        {
                            target.DribblesAnimation(false);
                            target.SetBall(false);
                            target.IsLife(false);
                        }
                        pai.SetBall(true);
                        shot = false;//已拿到球
                        // Each Add to _SkillPause must be matched by a Remove. Remove takes out
                        // one true entry, and the skill block lasts while any entry remains.
                        _sm._SkillPause.Add(pauseSkill);
                    }, (_pai) =>
                    {

                    }, 1.0f);
                    pai.StartCoroutine(WaitFunc.IEStart(1, () =>
                    {
                        if (shot)
                        {
                            if (target)
                            {
                                target.DribblesAnimation(false);
                                target.SetBall(false);
                                target.IsLife(false);
                            }
                            pai.SetBall(true);
                            shot = false;//已拿到球
                        }
                        _sm._SkillPause.Remove(pauseSkill);
                    }));
                }, backAction, 1.5f, true);
            }

            // Steals the ball in the direction of the ball and takes possession at once.
            if (aiName == "必定拦截")
            {
                pai.ReadyGetBall(() =>
                {
                    Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                    pai.Steals(normal);
                    pai.SetBall(true);
                }, backAction, 1.5f);
            }

            // Diving header: the player jumps to ballFly.GetPoint(0.2) at height 0.45, faces the
            // enemy goal, and shoots with the result from ShootingGoal.
            if (aiName == "鱼跃冲顶")
                pai.HeaderShot(() =>
                {
                    Vector3 p = ballFly.GetPoint(0.2f);
                    p.y = 0.45f;
                    pai.JumpTo(p, false);
                    pai.PlayAnimation("鱼跃冲顶", 0.7f);
                    pai.transform.LookAt(pai.enemyGoal.transform);
                    bool isGoal = ShootingGoal(pai);
                    pai.Shooting(isGoal);
                }, backAction, 3);

            // Catches the ball, then slides and shoots in the second callback within 2. Both
            // callbacks bail out if the player's isEnd is set.
            if (aiName == "抢点铲射")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                    if (pai.isEnd)
                        return;
                },
                (_pai) =>
                {
                    if (pai.isEnd)
                        return;
                    pai.SlidingTackle(false);
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0, 0, "", "", shot);
                }, 2);
            }

            // Flick-on header: the player takes and immediately releases the ball, which is placed
            // 0.5 above pai.myBall and flown to the target player's current position. The target
            // is marked as receiver and ballEnergy refills to 100.
            if (aiName == "头球摆渡")
            {
                pai.ReadyGetBall(() =>
                {
                    if (pai.isEnd)
                        return;
                    pai.SetAddSpeed(4, 1);
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        pai.SetBall(true);
                        pai.SetBall(false);
                        pai.SetAddSpeed(0, 1);
                        pai.SetMovetarget(pai.transform.position);
                        PersonAi target = GetAttPai(ai.target);
                        ballFly.SetTarget(target.gameObject);
                        Vector3 p = target.transform.position;

                        ballFly.transform.position = pai.myBall.transform.position + new Vector3(0, 0.5f, 0);
                        ballFly.Fly2Point(p, "头球摆渡", pai);
                        CameraLook.SetTarget(ballFly.transform);
                        pai.JumpTo(pai.transform.position + new Vector3(0, 0.25f, 0), false);
                        pai.StopAnimation("踢");
                        pai.PlayAnimation("头球");
                        target.isPassBall = true;
                        _FightCtor.ballEnergy = 100;
                    }, backAction, 1);
                }, (_pai) =>
                {
                }, 4);
            }

            // Curved set-piece pass. Skills are blocked for 0.8 through a _SkillPause entry,
            // removed by the timer.
            if (aiName == "角球传球")
            {

                headTo(true);

                bool skillPause = true;
                _sm._SkillPause.Add(skillPause);
                StartCoroutine(WaitFunc.IEStart(0.8f, () =>
                {
                    _sm._SkillPause.Remove(skillPause);
                }));
            }

            if (aiName == "任意球传球")
            {
                headTo(false);
            }

            // Long shot: run to the ball within 3, catch it within 0.7, and shoot at once using
            // ShootingGoal's result.
            if (aiName == "大力远射")
            {
                pai.ReadyGetBall(() =>
                {
                    if (pai.isEnd)
                        return;
                    pai.SetAddSpeed(4, 1);
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        pai.SetBall(true);
                        pai.CatchBall();
                        pai.SetAddSpeed(0, 1);
                        pai.SetMovetarget(pai.transform.position);
                        bool shot = ShootingGoal(pai);
                        pai.Shooting3(0.1f, 0.25f, "大力远射", "大力射门", shot);
                        pai.StopAnimation("待机");
                    },
                (_pai) =>
                {
                }, 0.7f);
                },
                (_pai) =>
                {
                }, 3);
            }
            // The set-piece shots here and below share one pattern: catch the ball when
            // ReadyGetBall fires, then shoot in the second callback within 1.5. They differ only
            // in the effect names passed to Shooting3.
            if (aiName == "远程吊射")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                },
                (_pai) =>
                {
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0.1f, 0.25f, "远程吊射", "大力射门", shot);
                    pai.StopAnimation("待机");
                }, 1.5f);
            }
            if (aiName == "勺子点球射门")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                },
                (_pai) =>
                {
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0.1f, 0.25f, "勺子", "大力射门", shot);
                    pai.StopAnimation("待机");
                }, 1.5f);
            }
            // Penalty keeper dive to one side chosen at random: Random.Range(0, 2f) > 1 flips m to
            // -1. With the keeper at z 0, m = 1 dives to z -1.5 and m = -1 to z 1.5, both at
            // height 0.5.
            if (aiName == "勺子点球扑救")
            {
                pai.IsGoalkeeper(() =>
                {
                    int m = 1;
                    Vector3 dir = new Vector3(-1, 0, -10);
                    if (UnityEngine.Random.Range(0, 2f) > 1)
                    {
                        m = -1;
                        dir.z = 10;
                    }
                    Vector3 point = pai.transform.position;
                    point.y = 0.5f;
                    point.z -= 1.5f * m;
                    pai.LookAt(pai.transform.position + dir);
                    pai.PlayAnimation("守门员扑球", 2.2f);
                    pai.StartCoroutine(WaitFunc.IEStart(0.05f, () =>
                    {
                        pai.JumpTo(point, true);
                        pai.SetMovetarget(point);
                    }));
                }, backAction, 2.5f, false);
            }
            if (aiName == "出击扑球")
            {
                pai.FollowAtCameraLook();
                pai.SetAddSpeed(3, 2);
                pai.ReadyGetBall(() =>
                {
                    pai.FollowBreak();
                    pai.ReadyGetBall(()=>{ tackles(); }, backAction, 1.5f);
                }, null, 5, true);
            }
            if (aiName == "任意球射门弧度")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                },
                (_pai) =>
                {
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0.1f, 0.25f, "任意球射门;弧度", "大力射门", shot);
                }, 1.5f);
            }
            if (aiName == "任意球射门力量")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                },
                (_pai) =>
                {
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0.1f, 0.25f, "任意球射门", "大力射门", shot);
                }, 1.5f);
            }
            if (aiName == "任意球射门电梯")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                },
                (_pai) =>
                {
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0.1f, 0.25f, "任意球射门电梯", "大力射门", shot);
                }, 1.5f);
            }
            if (aiName == "角度点球射门")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.CatchBall();
                },
                (_pai) =>
                {
                    bool shot = ShootingGoal(pai);
                    pai.Shooting3(0.1f, 0.25f, "角度点球射门", "大力射门", shot);
                }, 1.5f);
            }

            // The keeper collects the ball and at once sends it to the step's target player, the
            // way "头球摆渡" does, marks the target as receiver and refills ballEnergy.
            if (aiName == "必定扑球")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.SetBall(true);
                    pai.SetBall(false);
                    PersonAi target = GetAttPai(ai.target);
                    ballFly.SetTarget(target.gameObject);
                    Vector3 p = target.transform.position;

                    ballFly.transform.position = pai.myBall.transform.position + new Vector3(0, 0.5f, 0);
                    ballFly.Fly2Point(p, passType, pai);
                    CameraLook.SetTarget(ballFly.transform);
                    pai.JumpTo(pai.transform.position + new Vector3(0, 0.25f, 0), false);
                    pai.StopAnimation("踢");
                    pai.PlayAnimation("新守门员截球");
                    target.isPassBall = true;
                    _FightCtor.ballEnergy = 100;
                }, backAction, 2.5f);
            }

            // Like "勺子点球扑救", except the dive point starts from the ball's position with x held at
            // the keeper's own x.
            if (aiName == "门将截球")
            {
                pai.IsGoalkeeper(() =>
                {
                    int m = 1;
                    Vector3 dir = new Vector3(-1, 0, -10);
                    if (UnityEngine.Random.Range(0, 2f) > 1)
                    {
                        m = -1;
                        dir.z = 10;
                    }
                    Vector3 point = ballFly.transform.position;
                    point.x = pai.transform.position.x;
                    point.y = 0.5f;
                    point.z -= 1.5f * m;
                    pai.LookAt(pai.transform.position + dir);
                    pai.PlayAnimation("新守门员截球", 2.2f);
                    pai.StartCoroutine(WaitFunc.IEStart(0.05f, () =>
                    {
                        pai.JumpTo(point, true);
                        pai.SetMovetarget(point);
                    }));
                    PersonAi target = ballFly.GetKickPerson();
                    bool isSuf = ballFly.successGoal;
                    Debug.Log("截球" + (isSuf ? "成功" : "失败"));
                }, backAction, 2.8f, false);
            }

            // Runs to the ball within 4, catches it within 0.55, then stops and shoots using
            // ShootingGoal's result. Both inner callbacks bail out once isEnd is set.
            if (aiName == "普通射门")
                pai.ReadyGetBall(() =>
                {
                    pai.SetAddSpeed(4, 1);
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        if (pai.isEnd)
                            return;
                        pai.CatchBall();
                    },
                    (_pai) =>
                    {
                        if (pai.isEnd)
                            return;
                        pai.SetMovetarget(pai.transform.position);
                        bool shot = ShootingGoal(pai);
                        pai.Shooting3(0.1f, 0.15f, "普通射门", "大力射门", shot);
                        pai.StopAnimation("待机");
                    }, 0.55f);
                },
                (_pai) =>
                {
                }, 4);

            // Counter shot: the ball is kicked straight at the enemy goal. No ShootingGoal contest
            // runs here; successGoal is set to true before the kick.
            if (aiName == "反击射门")
                pai.ReadyGetBall(() =>
                {
                    pai.ReadyGetBall(() =>
                            {
                                pai.SetBall(true);
                                ballFly.SetTarget(pai.enemyGoal);
                                Vector3 spin = new Vector3(0.35f, 5.5f, 0);
                                spin.x *= IsTeamA(pai) ? 1 : -1;
                                ballFly.successGoal = true;
                                pai.Kick(Vector3.zero, spin, 0.05f, passType);
                                CameraLook.SetTarget(ballFly.transform);
                                pai.PlayAnimation("踢");
                                _FightCtor.ballEnergy = 100;
                            }, backAction, 1);
                },
                (_pai) =>
                {
                }, 4);

            // Starts the dribble and continues the chain at once.
            if (aiName == "带球过人")
            {
                pai.Dribbles();
                backAction(pai);
            }

            // Intercept: run at the ball, then act only while the ball is flying and is not a
            // shot. headOff decides the result against the kicker, and a success ends the fragment
            // with no goal.
            if (aiName == "拦截传球")
            {
                pai.ReadyGetBall(() =>
                {
                    pai.MoveTo(ballFly.transform);
                    pai.ReadyGetBall(() =>
                    {
                        PersonAi target = ballFly.GetKickPerson();
                        bool suf = false;
                        if (target)
                        {

                            string headtype = ballFly.IsShooting ? "shoot" : "pass";
                            if (!_sm._isEnd)
                                suf = pai.fp.headOff(target, ref _FightCtor.ballEnergy, headtype);
                        }
                        Debug.Log("拦截" + (suf ? "成功" : "失败"));
                        Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                        pai.Steals(normal, suf);
                        if (suf)
                        {
                            skillBase.PlayFollor(pai, "lanjie", 2);
                            EndFragment();
                        }
                    }, backAction, 1, false, () => { return ballFly.IsFly && !ballFly.IsShooting; });
                },
                (_pai) =>
                {
                }, 3);
            }

            // After each step's branches are started, a non-local skill is tried through
            // PlaySkill(false).
            PlaySkill(false);
        };
        // Wraps this step as the continuation of the step before it; see the trace at the top of
        // this method.
        return ParsAi(ais, pai, Back, index-1);
    }
    /// <summary>
    /// Logs each public field's name and value of t through reflection, between start and end
    /// markers.
    /// </summary>
    void ShowData<T>(T t)
    {
        Debug.Log(">>>>>>>>Start");
        foreach (var item in t.GetType().GetFields())
        {
            Debug.Log(item.Name + " " + item.GetValue(t));
        }
        Debug.Log("<<<<<<<<End");
    }
    /// <summary>
    /// Maps a stored position to field coordinates by scaling x by 19.65 and z by 12.7 and zeroing
    /// y. For example, (0.5, 1, -1) becomes (9.825, 0, -12.7).
    /// </summary>
    public Vector3 GetInitV(Vector3 v3)
    {
        return new Vector3(v3.x * 19.65f, 0, v3.z * 12.7f);
    }

    /// <summary>
    /// A name starting with "A" is looked up in Team1, anything else in Team2. An empty name makes
    /// Substring throw, and an unknown key makes the dictionary lookup throw.
    /// </summary>
    public PersonAi GetAttPai(string name)
    {
        var pais = name.Substring(0, 1) == "A" ? T1.arrPai : T2.arrPai;
        return pais[name];
    }
    /// <summary>
    /// Starts the next AI chain for each player in fp that has steps. Players with no steps from
    /// getProcessAI are skipped.
    /// </summary>
    void ParsTeamAi(List < FightPlayers > fp, Team team)
    {
        PersonAi myFocusAI = null;
        foreach (var item in fp)
        {
            var aiData = item.getProcessAI();
            if (aiData.Count > 0)
                ParsAi(aiData, team.arrPai[item.position], (pai) =>
                {
                    // Each chain's final callback compares its player with the focus entry of the
                    // side attacking this fragment: T1 when isSelf, T2 otherwise. Only a match
                    // advances the whole fragment through CallNextAI; other finished chains just
                    // log.
                    myFocusAI = _FightCtor.fragmentData[_FightCtor.curF].isSelf ? focus.T1 : focus.T2;
                    Debug.Log("进入下一过程：" + myFocusAI.gameObject.transform.parent.name + ":" + pai.gameObject.transform.parent.name);
                    if (myFocusAI == pai)
                    {
                        Debug.LogWarning("进入下一过程");
                        CallNextAI();
                    }
                }, aiData.Count - 1);
        }
    }
    /// <summary>
    /// Advances every player to its next AI process. In auto mode autoFightRefresh runs first, so
    /// its state is in place before getProcessAI is read. Team1's chains are started before
    /// Team2's.
    /// </summary>
    public void CallNextAI()
    {
        //自动战术函数

        if(_FightCtor.autoFlag)
            _FightCtor.autoFightRefresh();
        ParsTeamAi(t1pf, T1);
        ParsTeamAi(t2pf, T2);
    }

    /// <summary>
    /// Ends the current fragment once. It runs queued actions, stops play, records the result, and
    /// then on timers clears skills, players and the ball before calling _FightCtor.endFight.
    /// </summary>
    public void EndFragment(bool isGoal = false)
    {
        // Repeated calls do nothing once the fragment has ended, and calls made while ShootingGoal
        // holds _waitEnd are ignored.
        if (_sm._isEnd)
            return;
        if (_sm._waitEnd)
            return;
        //等待回合操作完成
        foreach (var item in _FightAct)
            if (item != null)
                item();
        // The queued actions ran just above, before the end flags are set. Clearing the list means
        // they run only once.
        _FightAct.Clear();
        //终止战斗
        _sm._isEnd = true;
        // _isRun going false stops Update's per-frame work; _SkillLock stays as it is until the
        // next _sm.Init.
        _sm._isRun = false;
        _sm._waitEnd = false;
        // Records that this fragment may not produce a goal unless it ended as one.
        _sm._blockadeGoal = !isGoal;
        if (isGoal)
        {
            SoundDrive.Play(Tools.GetGoalSound(), 3, 0.5f, false);
        }
        fightMainUI.SetSkillButtonActive(false);
        T1.StopAllAction();
        T2.StopAllAction();
        // The result is passed to countGoal before the display refresh and the timers below run.
        _FightCtor.countGoal(isGoal);

        fightMainUI.SetPower(_FightCtor.myTeam.power, _FightCtor.rivalTeam.power);
        if (isGoal)
        {
            MyEffect.PlayUI("GOAL");
            bool isSelf = _FightCtor.fragmentData[_FightCtor.curF].isSelf;
            // The score display adds 1 for whichever side attacked this fragment. For example, 1–0
            // with isSelf false shows 1–1.
            fightMainUI.SetSecro(_FightCtor.myScore + (isSelf ? 1 : 0), _FightCtor.rivalScore + (isSelf ? 0 : 1));
        }
        // At 1.3 s coroutines on both teams stop, skill effects clear, and the tactics picture
        // hides.
        StartCoroutine(WaitFunc.IEStart(1.3f, () =>
        {

            T1.StopAllCoroutines();
            T2.StopAllCoroutines();
            skillBase.ClearAllSkill();

            fightMainUI._PicTactics.gameObject.SetActive(false);
            fightMainUI.SetPower(_FightCtor.myTeam.power, _FightCtor.rivalTeam.power);
            FightMainUI.RefreshProgressBar(true, true);
        }));

        // At 1.9 s the ball returns to its root, the camera is released, and every player object
        // under both teams is destroyed. Destroying them also stops coroutines started on those
        // players, such as ShootingGoal's timers.
        StartCoroutine(WaitFunc.IEStart(1.9f, () =>
       {
           ballFly.ReturnSoccerroot();
           CameraLook.SetTarget(null);

            //场景清理
            foreach (Transform item in T1.GO.transform)
           {
               Destroy(item.gameObject);
           }
           foreach (Transform item in T2.GO.transform)
           {
               Destroy(item.gameObject);
           }
       }));

        // At 2.33 s normal time scale is restored and endFight is told the result.
        StartCoroutine(WaitFunc.IEStart(2.33f, () =>
       {
           Time.timeScale = 1;
           _FightCtor.endFight(isGoal);
       }));

    }

    /// <summary>
    /// Relies on the Team/position/Player hierarchy built by addMode: the player's grandparent is
    /// the team object.
    /// </summary>
    bool IsTeamA(PersonAi pai)
    {
        return pai.transform.parent.parent.name == "Team1";
    }
    /// <summary>
    /// Returns the opposing goalkeeper, "BGK" for Team1 players and "AGK" for Team2 players.
    /// </summary>
    PersonAi GetOtherSide(PersonAi pai)
    {
        return IsTeamA(pai) ? T2.arrPai["BGK"] : T1.arrPai["AGK"];
    }

    /// <summary>
    /// Decides at the moment of the shot whether it scores. The opposing keeper's save contest
    /// settles it, and the fragment end is scheduled for either outcome.
    /// </summary>
    bool ShootingGoal(PersonAi pai)
    {
        PersonAi gk = GetOtherSide(pai);
        ballFly._keeper = gk;
        // save returns true when the keeper stops the shot; the shared ballEnergy is passed by
        // ref.
        bool isGoal = !gk.fp.save(pai, ref _FightCtor.ballEnergy);
        Debug.LogWarning("判断进球：" + (isGoal ? "进了" : "没进"));
        if (!isGoal)
        {
            // On a save, EndFragment is held off for 1.5 s through _waitEnd and then called with
            // no goal. That call ends the fragment first, so the 5-second call below does nothing.
            _sm._waitEnd = true;
            pai.StartCoroutine(WaitFunc.IEStart(1.5f, () =>
             {
                 _sm._waitEnd = false;
                 Debug.Log("111111111");
                 EndFragment();
             }));
        }
        // In manual play, a Team1 keeper facing a shot gets focus and the skill panel is shown, if
        // a local skill exists and ShowSkill currently returns false.
        if (!_FightCtor.autoFlag&&gk.MyTeam == "Team1")
        {
            focus.SetFocus(gk);
            if (_FightCtor.isSkillSelf() != string.Empty && !_sm.ShowSkill())
            {
                fightMainUI.SetSkillButtonActive(true);
                fightMainUI.GetSkillPanel().Show();
            }
        }
        // The fallback end after 5 s carries the decided result. For a goal it is what ends the
        // fragment, unless another call ends it first.
        pai.StartCoroutine(WaitFunc.IEStart(5, () =>
         {
             EndFragment(isGoal);
         }));
        _sm._blockadeGoal = !isGoal;
        return isGoal;
    }

    /// <summary>
    /// Stops both teams' actions and the ball's flight; the skills below call it before taking over
    /// play.
    /// </summary>
    void StopAllAi()
    {
        T1.StopAll();
        T2.StopAll();
        ballFly.StopFly();
    }


    //技能

    public void PlaySkill(bool isSelf = true)
    {
        // PlaySkill does nothing before InitPlayer has built focus, and nothing while ShowSkill
        // forbids a cast.
        if (focus != null)
        {
            if (!_sm.ShowSkill())
                return;
            string skillId = string.Empty;
            // In auto mode the skill and the side that casts it come from autoFightSkill,
            // overriding the isSelf argument. A null result means no cast.
            if (_FightCtor.autoFlag)
            {
                AutoFightSkill autoSkill = _FightCtor.autoFightSkill();
                if (autoSkill == null)
                    return;
                skillId = autoSkill.id;
                isSelf = autoSkill.isMy;
            }
            else
                skillId = _FightCtor.isSkillSelf(isSelf);
            if (skillId != string.Empty)
            {
                // At most one skill per fragment: the lock stays set until _sm.Init runs for the
                // next fragment.
                _sm._SkillLock = true;
                string resName = PlayerData.dataConfig.Skill[skillId].res;
                string powerStr = PlayerData.dataConfig.Skill[skillId].power;
                // The power display deducts the skill's power string times 10 from myTeam; a power
                // of "3" shows 30 less. int.Parse throws if the string is not an integer.
                fightMainUI.SetPower(_FightCtor.myTeam.power - int.Parse(powerStr) * 10, _FightCtor.rivalTeam.power);
                // The caster is the focused player of the casting side.
                PersonAi pai = isSelf ? focus.T1 : focus.T2;
                // Knocks out every opponent of the caster whose perpendicular distance in the XZ
                // plane from the line through pa and pb is at most dis, and returns their player
                // ids. The line is unbounded, so players beyond either end still count.
                Func<Vector3, Vector3, float, List<string>> GetbuffPlayers = (pa, pb, dis) =>
                {
                    List<string> outData = new List<string>();
                    Vector3 AB = Vector3.Normalize(pb - pa);
                    Vector2 NormalsAB = new Vector2(-AB.z, AB.x);
                    Action<Dictionary<string, PersonAi>> task = (arrPai) =>
                      {
                          foreach (var item in arrPai)
                          {
                              var bp = item.Value.transform.position;
                              var PA = pa - bp;
                              // The Vector3 built from (PA.x, PA.z) converts to a Vector2 that
                              // keeps exactly those two values.
                              Vector2 PNam = new Vector3(PA.x,PA.z);
                              // The dot product with the rotated direction gives the distance
                              // scaled by that vector's length. For pb = pa + Vector3.one the XZ
                              // normal has length √(2/3) ≈ 0.816, so a player 2 units off the
                              // diagonal line gets d ≈ 1.63.
                              var d = Math.Abs(Vector2.Dot(PNam, NormalsAB));
                              if (d <= dis)
                              {
                                  outData.Add(item.Value.fp.players.id);
                                  item.Value.IsLife(false);
                                  skillBase.PlayFollor(item.Value, "jifei", 2);
                              }
                          }
                      };
                    // Only the caster's opponents can be hit.
                    if (isSelf)
                        task(T2.arrPai);
                    else
                        task(T1.arrPai);
                    Debug.LogWarning(outData.Count + " 技能波及人数");
                    return outData;
                };
                // Dribble skill: the caster is given the ball and runs to the enemy goal while the
                // FengKuangPanDai component watches the opposing players. Reaching the goal ends
                // the fragment as a goal.
                Action<string> fkpdTask = (sName) =>
                  {
                      var effect = skillBase.PlayFollor(pai, sName, 0);
                      FengKuangPanDai fkpd = effect.AddComponent<FengKuangPanDai>();
                      fkpd.arrPai = isSelf ? T2.arrPai : T1.arrPai;
                      StopAllAi();
                      // pauseFragment makes the caster's remaining AI steps return early, and
                      // isEnd is cleared so the caster can still move.
                      pai.pauseFragment = true;
                      pai.isEnd = false;
                      pai.SetBall(true);
                      pai.SetAddSpeed(2.5f, 7);
                      pai.LookAt(pai.enemyGoal.transform.position);

                      // startSkill waits until EndFragment so it receives the ids fkpd collected
                      // during the run; the effect object is destroyed at the same point.
                      _FightAct.Add(() =>
                      {
                          _FightCtor.startSkill(skillId, pai.fp, fkpd.GetIDs());
                          Destroy(effect);
                      });

                      pai.MoveTo(pai.enemyGoal.transform, (_pai) =>
                      {
                          EndFragment(true);
                      },true);
                  };
                // Plays the effect for the skill's resource name. Each case below decides whether
                // the fragment ends with a goal, with no goal, or keeps going.
                switch (resName)
                {
                    //守门直射
                    case "menshenzhinu":
                        // Defensive clear: after 0.1 the ball flies 5 units away with the same
                        // ±0.5 x nudge as GKSaveBall, opponents within 3 of the diagonal line
                        // through the ball are hit, and the fragment ends with no goal at 1.5.
                        StopAllAi();
                        skillBase.PlayNormal(ballFly.gameObject, "menshenzhinu");
                        StartCoroutine(WaitFunc.IEStart(0.1f, () =>
                        {
                            Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                            if (pai.MyTeam == "Team1")
                                normal.x += 0.5f;
                            else
                                normal.x -= 0.5f;
                            Vector3 fp = ballFly.transform.position + normal * 5;
                            ballFly.Fly2Point(fp, "", pai);
                            _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(ballFly.transform.position, ballFly.transform.position + Vector3.one, 3));
                        }));
                        StartCoroutine(WaitFunc.IEStart(1.5f, () =>
                        {
                            Debug.Log("111111111");
                            EndFragment();

                        }));
                        break;
                    //铁卫冲锋
                    case "guidaodaji":
                        // Like the case above, but everything happens at once with a hit width of
                        // 2, a camera shake, the camera released, and the fragment ending with no
                        // goal after 1.0.
                        StopAllAi();
                        skillBase.PlayNormal(pai.gameObject, "guidaodaji");
                        MyEffect.StartShock(1.2f);
                        Vector3 normal_gdd = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                        if (pai.MyTeam == "Team1")
                            normal_gdd.x += 0.5f;
                        else
                            normal_gdd.x -= 0.5f;
                        Vector3 fp_gdd = ballFly.transform.position + normal_gdd * 5;
                        ballFly.Fly2Point(fp_gdd, "", pai);
                        _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(ballFly.transform.position, ballFly.transform.position + Vector3.one, 2));
                        CameraLook.SetTarget(null);
                        StartCoroutine(WaitFunc.IEStart(1.0f, () =>
                        {
                            Debug.Log("111111111");
                            EndFragment();
                        }));
                        break;
                    //水晶直击
                    case "shuijingzhibi":
                        // Same timing and hit width as "menshenzhinu", with its own effect.
                        StopAllAi();
                        skillBase.PlayNormal(ballFly.gameObject, "shuijingzhibi");
                        StartCoroutine(WaitFunc.IEStart(0.1f, () =>
                        {
                            Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                            if (pai.MyTeam == "Team1")
                                normal.x += 0.5f;
                            else
                                normal.x -= 0.5f;
                            Vector3 fp = ballFly.transform.position + normal * 5;
                            ballFly.Fly2Point(fp, "", pai);
                            _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(ballFly.transform.position, ballFly.transform.position + Vector3.one, 3));
                        }));
                        StartCoroutine(WaitFunc.IEStart(1.5f, () =>
                        {
                            Debug.Log("111111111");
                            EndFragment();

                        }));
                        break;
                    //寒冰风暴
                    case "hanbing":
                        // Shot skill: opponents within 2 of the line from caster to enemy goal are
                        // hit at once, and after 0.8 the ball is placed in the enemy goal and the
                        // fragment ends as a goal.
                        pai.transform.LookAt(pai.enemyGoal.transform.position);
                        skillBase.PlayDirection(pai.gameObject, "hanbing");
                        StopAllAi();
                        MyEffect.StartShock(0.8f);
                        StartCoroutine(WaitFunc.IEStart(0.8f, () =>
                        {
                            CameraLook.SetTarget(ballFly.transform);
                            ballFly.ReturnSoccerroot();
                            ballFly.transform.position = Vector3.zero;
                            ballFly.transform.position = pai.enemyGoal.transform.position;
                            EndFragment(true);
                        }));
                        CameraLook.SetTarget(null);
                        _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(pai.transform.position, pai.enemyGoal.transform.position, 2));
                        break;
                    //流星炮
                    case "lizhipao":
                        // Like "hanbing", with the narrowest line (0.5), the shake starting at 0.2
                        // and the goal at 0.7.
                        pai.transform.LookAt(pai.enemyGoal.transform.position);
                        StopAllAi();
                        skillBase.PlayDirection(pai.gameObject, "lizhipao");
                        StartCoroutine(WaitFunc.IEStart(0.2f, () =>
                        {
                            MyEffect.StartShock(0.8f);
                        }));
                        StartCoroutine(WaitFunc.IEStart(0.7f, () =>
                        {
                            CameraLook.SetTarget(ballFly.transform);
                            ballFly.ReturnSoccerroot();
                            ballFly.transform.position = Vector3.zero;
                            ballFly.transform.position = pai.enemyGoal.transform.position;
                            EndFragment(true);
                        }));
                        CameraLook.SetTarget(null);
                        _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(pai.transform.position, pai.enemyGoal.transform.position, 0.5f));
                        break;
                    //绕地太极
                    case "rongguang":
                        // Like "hanbing", with a hit width of 1.
                        pai.transform.LookAt(pai.enemyGoal.transform.position);
                        skillBase.PlayDirection(pai.gameObject, "rongguang");
                        StopAllAi();
                        MyEffect.StartShock(0.8f);
                        StartCoroutine(WaitFunc.IEStart(0.8f, () =>
                        {
                            CameraLook.SetTarget(ballFly.transform);
                            ballFly.ReturnSoccerroot();
                            ballFly.transform.position = Vector3.zero;
                            ballFly.transform.position = pai.enemyGoal.transform.position;
                            EndFragment(true);
                        }));
                        CameraLook.SetTarget(null);
                        _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(pai.transform.position, pai.enemyGoal.transform.position, 1));
                        break;
                    //落叶斩
                    case "luoye":
                        // Like "hanbing", but the effect starts 0.1 later.
                        pai.transform.LookAt(pai.enemyGoal.transform.position);
                        StopAllAi();
                        StartCoroutine(WaitFunc.IEStart(0.1f, () =>
                        {
                            skillBase.PlayDirection(pai.gameObject, "luoye");
                        }));
                        MyEffect.StartShock(0.8f);
                        StartCoroutine(WaitFunc.IEStart(0.8f, () =>
                        {
                            CameraLook.SetTarget(ballFly.transform);
                            ballFly.ReturnSoccerroot();
                            ballFly.transform.position = Vector3.zero;
                            ballFly.transform.position = pai.enemyGoal.transform.position;
                            EndFragment(true);
                        }));
                        CameraLook.SetTarget(null);
                        _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(pai.transform.position, pai.enemyGoal.transform.position, 2));
                        break;
                    //旋风破
                    case "xuanfeng":
                        // The goal and fragment end wait for PlayBlack's completion callback
                        // instead of a timer. The hit width is 3.
                        skillBase.PlayBlack(pai, "xuanfeng", () =>
                        {
                            CameraLook.SetTarget(ballFly.transform);
                            ballFly.ReturnSoccerroot();
                            ballFly.transform.position = Vector3.zero;
                            ballFly.transform.position = pai.enemyGoal.transform.position;
                            EndFragment(true);

                        });
                        StopAllAi();
                        _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(pai.transform.position, pai.enemyGoal.transform.position, 3));
                        break;
                    //疯狂盘带
                    case "fengkuangpandai":
                        // Both dribble skills go through fkpdTask and differ only in their effect.
                        fkpdTask("fengkuangpandai");
                        break;
                    //幻影盘带
                    case "huanyingpandai":
                        fkpdTask("huanyingpandai");
                        break;
                    //闪电铲球
                    case "shandianchanqiu":
                        {
                            // Tackle skill: it hits opponents within 0.35 of the line from the
                            // tackler to the carrier and ends the fragment with no goal at once.
                            skillBase.PlayFollor(pai, "shandianchanqiu", 1);
                            PersonAi target = ballFly.GetPerson();
                            Vector3 normal = Vector3.Normalize(ballFly.transform.position - pai.transform.position);
                            normal.y = 0;
                            // The tackler snaps to 2 units behind the ball when farther away. With
                            // no carrier, the hit line ends at the ball.
                            if (Vector3.Distance(ballFly.transform.position, pai.transform.position) > 2)
                            {
                                pai.transform.position = ballFly.transform.position - normal * 2;
                            }
                            _FightCtor.startSkill(skillId, pai.fp, GetbuffPlayers(pai.transform.position, target ? target.transform.position : ballFly.transform.position, 0.35f));
                            pai.SlidingTackle(true);
                            Debug.Log("111111111");
                            EndFragment();
                        }
                        break;
                    //全队抢断
                    case "qianghua":
                        // Team buff: every player on the caster's team gets the effect, the caster
                        // a second time. startSkill gets no hit list and the fragment keeps going.
                        if (pai.MyTeam == "Team1")
                            foreach (var item in T1.arrPai.Values)
                                skillBase.PlayFollor(item, "qianghua", 1);
                        else
                            foreach (var item in T2.arrPai.Values)
                                skillBase.PlayFollor(item, "qianghua", 1);
                        skillBase.PlayFollor(pai, "qianghua", 1);
                        _FightCtor.startSkill(skillId, pai.fp);
                        break;
                    // An unknown resource name plays nothing, but _SkillLock stays set and the
                    // sound below still plays.
                    default:
                        break;
                }
                // Plays for every skill id that passed the checks, whatever the case did.
                SoundDrive.Play("sound_skill");
            }
        }
    }

    static void py()
    {
        MyEffect.StartShock(0.8f);
    }
    /// <summary>
    /// Per-fragment flags and the timeout counter. Init resets everything except _isGoal at the
    /// start of each fragment.
    /// </summary>
    public class StateMachine
    {
        public bool _SkillLock;
        public bool _isEnd;
        public bool _waitEnd;
        public bool _isRun;

        public bool _isGoal;//是否进球
        public bool _blockadeGoal;//标记不能进球
        /// <summary>
        /// A counter held as a list: each true entry blocks skills until it is removed, so
        /// overlapping pauses from different steps stack.
        /// </summary>
        public List<bool> _SkillPause = new List<bool>();
        public bool SkillPause
        {
            get
            {
                return _SkillPause.Count > 0;
            }
        }

        /// <summary>
        /// A skill may start only while the fragment runs, no delayed end is pending, no skill has
        /// been cast yet, and no pause entry is held.
        /// </summary>
        public bool ShowSkill()
        {

            bool bl = true;
            if (!_isRun)
                bl = false;
            if (_waitEnd)
                bl = false;
            if (_SkillLock)
                bl = false;
            if (SkillPause)
                bl = false;
            return bl;
        }
        /// <summary>
        /// Must run before Update's per-frame work, because it sets _isRun and restarts the timeout
        /// from 0.
        /// </summary>
        public void Init()
        {
            _isEnd = false;
            _waitEnd = false;
            _SkillLock = false;
            _isRun = true;
            _blockadeGoal = false;
            _SkillPause.Clear();
            _timmer = 0;
        }
        float _timmer;
        /// <summary>
        /// Called once per frame from Update while running. It returns true once the summed
        /// deltaTime passes 20 and keeps returning true until Init resets it.
        /// </summary>
        public bool OutTime()
        {
            _timmer += Time.deltaTime;
            return _timmer > 20;
        }
    }
}
