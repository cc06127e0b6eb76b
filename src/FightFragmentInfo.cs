/*
 * Plays the tactic comparisons of a match two rows at a time, with a running score drawn as stacks
 * of cards. Awake resets the shared static scores to 4 and wraps the title, row and card-stack
 * objects in helper classes. It also fills the titles with point totals, logos and team names and
 * wires the Pass button. Each enable takes the list from the FightCtor and runs StartAnimation,
 * which schedules timed steps as coroutines on that FightCtor. Revealing a row can raise a score,
 * which triggers a flying-card animation and a bigger stack. After the last pair, or on Pass,
 * control passes to PlayerController once, guarded by _runLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FightFragmentInfo : MonoBehaviour
{
    public GameObject Title1;
    public GameObject Title2;
    public GameObject Item1;
    public GameObject Item2;
    public GameObject _card1, _card2;
    public GameObject Items;
    public GameObject _Tips;

    public UISprite _card;
    public UILabel _score;

    public GameObject _addP1, _addP2;

    /// <summary>
    /// Scores last drawn as cards; a reveal step animates a card only when the live score differs
    /// from these.
    /// </summary>
    int _s1_old = 4, _s2_old = 4;

    int _Index;
    public static FightFragmentInfo _ThisInst;
    Title _Title1, _Title2;
    PKItem _Item1, _Item2;
    bool play = false;
    static FightCtor _fc;
    Cards _CardLeft, _CardRight;
    /// <summary>
    /// Static so the nested PKItem (which increments them) and Cards (which reads them) can reach
    /// them. They are reset in Awake because statics outlive any one instance.
    /// </summary>
    private static int _score1 = 4, _score2 = 4;
    private bool _runLock = false;

    private List<TacticalFlash> _arrT1;

    /// <summary>
    /// Builds a sample list; OnEnable replaces it with the FightCtor's list before any step reads
    /// it.
    /// </summary>
    public FightFragmentInfo()
    {
        List<TacticalFlash> tempArr = new List<TacticalFlash>();
        tempArr.Add(new TacticalFlash() { type = 1, tidL = 1, tidR = 2 });
        tempArr.Add(new TacticalFlash() { type = 1, tidL = 1, tidR = 2, isSelf = true });
        tempArr.Add(new TacticalFlash() { type = 3, tidR = 2 });
        tempArr.Add(new TacticalFlash() { type = 2, tidL = 1, tidR = 2 });
        tempArr.Add(new TacticalFlash() { type = 3, tidL = 1, isSelf = true });
        _arrT1 = tempArr;
    }


    void Awake()
    {
        _score1 = 4;
        _s1_old = 4;
        _score2 = 4;
        _s2_old = 4;
        _ThisInst = this;
        _fc = GameObject.Find("Scripts").GetComponent<FightCtor>();
        _Title1 = new Title(Title1);
        _Title2 = new Title(Title2);
        initTitle();
        _Item1 = new PKItem(Item1);
        _Item2 = new PKItem(Item2);
        _CardLeft = new Cards(_card1);
        _CardRight = new Cards(_card2);

        _CardLeft.InitCard(4, true);
        _CardRight.InitCard(4, false);

        // _runLock makes InitData run at most once, whether Pass is clicked first or the timeline
        // ends first.
        UIEventListener.Get(transform.Find("Buttons/Pass").gameObject).onClick = p =>
        {
            if (!_runLock)
            {
                PlayerController._thisInst.InitData();
                gameObject.SetActive(false);
                _runLock = true;
            }
        };

        UILabel txt1 = gameObject.Binding<UILabel>("Element/BottomTips/Txt");
        // Shows a random tip; the integer Random.Range excludes its upper bound, and tIPSConf
        // needs at least one entry.
        txt1.text = (PlayerData.dataConfig.tIPSConf.Values.ToList())[UnityEngine.Random.Range(0, PlayerData.dataConfig.tIPSConf.Count)].content;
    }

    void Start()
    {

    }

    void OnEnable()
    {
        _Index = 0;
        play = true;
        // The list is read again on each enable, and _Index restarts at 0, so re-enabling replays
        // from the first pair.
        _arrT1 = _fc.tacticalFlashs;
        StartAnimation();
    }

    void OnDisable()
    {
        play = false;
        // The timed steps run on the FightCtor, so stopping its coroutines halts the timeline,
        // along with any other coroutines it runs.
        _fc.StopAllCoroutines();
    }

    // Update is called once per frame
    void Update()
    {

    }


    void StartAnimation()
    {
        TacticalFlash tr1 = null, tr2 = null;
        // The tip object shows only when there is nothing to play. An empty list still runs one
        // pass with both rows hidden and then hands over at 4.12s.
        _Tips.gameObject.SetActive(_arrT1.Count == 0);

        if (_Index < _arrT1.Count)
        {
            tr1 = _arrT1[_Index];
        }

        if (_Index + 1 < _arrT1.Count)
        {
            tr2 = _arrT1[_Index + 1];
        }

        _Item1.InitData(tr1);
        _Item2.InitData(tr2);

        // Snaps the rows below view to y -330, rises past the rest point to 35, and settles at 0
        // from 0.51s.
        TweenPosition.Begin(Items, 0f, new Vector3(0, -330, 0));
        TweenPosition.Begin(Items, 0.5f, new Vector3(0, 35, 0));

        _fc.StartCoroutine(WaitFunc.IEStart(0.51f, () =>
        {
            TweenPosition.Begin(Items, 0.2f, new Vector3(0, 0, 0));
        }));

        // At 0.8s the first row is revealed; its Show may raise a score, so the scores are
        // compared afterwards. The flying card starts at the row's height, y 112, and the stack is
        // rebuilt 0.35s later.
        _fc.StartCoroutine(WaitFunc.IEStart(0.8f, () =>
        {
            _Item1.Show();

            if (_s1_old != _score1)
            {
                _s1_old = _score1;
                CardAnimation(new Vector3(-138, 112, 0), _addP1, "zdzjm10");
                _fc.StartCoroutine(WaitFunc.IEStart(0.35f, () =>
                {
                    _CardLeft.InitCard(_s1_old, true);
                }));
            }

            if (_s2_old != _score2)
            {
                _s2_old = _score2;
                CardAnimation(new Vector3(333, 112, 0), _addP2, "zdzjm11");
                _fc.StartCoroutine(WaitFunc.IEStart(0.35f, () =>
                {
                    _CardRight.InitCard(_s2_old, false);
                }));
            }

            _score.text = _score1 + ":" + _score2;
        }));

        // Same as the 0.8s step for the second row, at the lower height y -49.
        _fc.StartCoroutine(WaitFunc.IEStart(1.8f, () =>
        {
            _Item2.Show();

            if (_s1_old != _score1)
            {
                _s1_old = _score1;
                _fc.StartCoroutine(WaitFunc.IEStart(0.35f, () =>
                {
                    _CardLeft.InitCard(_s1_old, true);
                }));
                CardAnimation(new Vector3(-138, -49, 0), _addP1, "zdzjm10");
            }

            if (_s2_old != _score2)
            {
                _s2_old = _score2;
                CardAnimation(new Vector3(333, -49, 0), _addP2, "zdzjm11");
                _fc.StartCoroutine(WaitFunc.IEStart(0.35f, () =>
                {
                    _CardRight.InitCard(_s2_old, false);
                }));
            }

            _score.text = _score1 + ":" + _score2;
        }));

        // Dips to y -35, then from 3.61s slides up to 340 out of view, finishing near 4.11s.
        _fc.StartCoroutine(WaitFunc.IEStart(3.5f, () =>
        {
            TweenPosition.Begin(Items, 0.2f, new Vector3(0, -35, 0));
        }));

        _fc.StartCoroutine(WaitFunc.IEStart(3.61f, () =>
        {
            TweenPosition.Begin(Items, 0.5f, new Vector3(0, 340, 0));
        }));

        // Steps by two because each pass shows two rows. For example, five entries play at indexes
        // 0, 2 and 4, with row two hidden on the last pass; _Index then becomes 6 and control is
        // handed over.
        _fc.StartCoroutine(WaitFunc.IEStart(4.12f, () =>
        {
            _Index += 2;

            if (play && _Index < _arrT1.Count)
            {
                StartAnimation();
            }
            else if (!_runLock)
            {
                _runLock = true;
                PlayerController._thisInst.InitData();
                gameObject.SetActive(false);
            }
        }));
    }

    /// <summary>
    /// The shared _card sprite acts as the flying card. After 0.2s it appears at sPos and drops to
    /// y -150 over 0.3s, then hides at 0.55s. Toggling addOne off and on restarts whatever runs on
    /// its enable.
    /// </summary>
    private void CardAnimation(Vector3 sPos, GameObject addOne, string cardName)
    {
        _card.spriteName = cardName;
        _fc.StartCoroutine(WaitFunc.IEStart(0.2f, () =>
        {
            _card.gameObject.SetActive(true);
            _card.transform.localPosition = sPos;
            TweenPosition.Begin(_card.gameObject, 0.3f, new Vector3(sPos.x, -150f, 0f));

            addOne.SetActive(false);
            addOne.SetActive(true);
        }));

        _fc.StartCoroutine(WaitFunc.IEStart(0.55f, () =>
        {
            _card.gameObject.SetActive(false);
        }));
    }


    /// <summary>
    /// Totals the tactic points of the player's side and of the rival from the fight response, for
    /// the two titles.
    /// </summary>
    void initTitle()
    {
        int tPoint1 = 0, tPoint2 = 0;
        foreach (Tactical ta in PlayerData.roleInfo.tactical)
        {
            tPoint1 += ta.point;
        }
        foreach (Tactical ta in PlayerData.fightResp.tactical)
        {
            tPoint2 += ta.point;
        }
        _Title1._tPoint.text = tPoint1 + "";
        _Title2._tPoint.text = tPoint2 + "";

        _Title1._Logo.spriteName = _fc.myTeam.teamLogo + "";
        _Title2._Logo.spriteName = _fc.rivalTeam.teamLogo + "";

        _Title1._tname.text = _fc.myTeam.teamName + "";
        _Title2._tname.text = _fc.rivalTeam.teamName + "";
    }


    private class Title
    {
        public GameObject _go;
        public UILabel _tname, _tPoint;
        public UISprite _Logo;

        public Title(GameObject go)
        {
            _go = go;
            _tname = go.Binding<UILabel>("tname");
            _tPoint = go.Binding<UILabel>("tPoint");
            _Logo = go.Binding<UISprite>("Logo");
        }
    }

    private class PKItem
    {
        public GameObject _go;
        public UISprite _tname;
        public Player p1, p2;
        public TacticalFlash _tacticalFlash;
        public GameObject _Effect;

        public PKItem(GameObject go)
        {
            _go = go;

            p1 = new Player(go.transform.Find("P1").gameObject);
            p2 = new Player(go.transform.Find("P2").gameObject);
            _tname = go.Binding<UISprite>("tName");
            _Effect = go.transform.Find("diandian").gameObject;
        }

        /// <summary>
        /// A null entry hides the row. Otherwise the title sprite is picked by type, the title
        /// stays hidden until Show, and both VS bars snap to width 31.
        /// </summary>
        public void InitData(TacticalFlash tc)
        {
            if (tc == null)
            {
                _go.SetActive(false);
                return;
            }
            _go.SetActive(true);
            _tacticalFlash = tc;
            _tname.spriteName = "sqhhjs" + _tacticalFlash.type;
            p1.Show(_tacticalFlash.tidL + "");
            p2.Show(_tacticalFlash.tidR + "");

            _tname.gameObject.SetActive(false);

            TweenWidth.Begin(p1._VS, 0f, 31);
            TweenWidth.Begin(p2._VS, 0f, 31);
        }

        /// <summary>
        /// Maps type and isSelf to a layout. Type 1 gives Right1 when isSelf, else Left1. Type 3
        /// gives Left2 and raises _score1 when isSelf, else Right2 and raises _score2. Type 2 gives
        /// Normal. Any other type tweens nothing, but the title still appears.
        /// </summary>
        public void Show()
        {
            if (!_go.activeSelf)
            {
                return;
            }

            String type = string.Empty;
            if (_tacticalFlash.type == 2)
            {
                type = "Normal";
            }

            if (_tacticalFlash.type == 1)
            {
                if (_tacticalFlash.isSelf)
                {
                    type = "Right1";
                }
                else
                {
                    type = "Left1";
                }
            }
            if (_tacticalFlash.type == 3)
            {
                if (_tacticalFlash.isSelf)
                {
                    type = "Left2";
                    _score1++;
                }
                else
                {
                    type = "Right2";
                    _score2++;
                }
            }

            _tname.gameObject.SetActive(false);

            if ("Left1" == type)
            {
                TweenWidth.Begin(p1._VS, 0.3f, 78);
                TweenWidth.Begin(p2._VS, 0.3f, 288);
                PlayEffect(0);
            }
            // Only p1's bar grows here; p2 keeps the width 31 set in InitData, and Right2 mirrors
            // this.
            if ("Left2" == type)
            {
                TweenWidth.Begin(p1._VS, 0.3f, 365);
                PlayEffect(273);
            }
            if ("Right1" == type)
            {
                TweenWidth.Begin(p1._VS, 0.3f, 288);
                TweenWidth.Begin(p2._VS, 0.3f, 78);

                PlayEffect(230);
            }
            if ("Right2" == type)
            {
                TweenWidth.Begin(p2._VS, 0.3f, 365);
                PlayEffect(-85);
            }

            if ("Normal" == type)
            {
                TweenWidth.Begin(p1._VS, 0.3f, 180);
                TweenWidth.Begin(p2._VS, 0.3f, 180);
                PlayEffect(89);
            }

            // Waits for the 0.3s width tweens, then shows the title and slides it from y 150 up to
            // 210.
            _fc.StartCoroutine(WaitFunc.IEStart(0.3f, () =>
            {
                _tname.gameObject.SetActive(true);
                TweenPosition.Begin(_tname.gameObject, 0, new Vector3(50f, 150f, 0));
                TweenPosition.Begin(_tname.gameObject, 0.3f, new Vector3(50f, 210f, 0));
            }));
        }

        /// <summary>
        /// Moves the effect to x px at height 124. After 0.32s, as the bars finish, it toggles the
        /// effect off and on to restart it.
        /// </summary>
        private void PlayEffect(float px)
        {
            _Effect.transform.localPosition = new Vector3(px, 124); ;

            _fc.StartCoroutine(WaitFunc.IEStart(0.32f, () =>
            {
                _Effect.SetActive(false);
                _Effect.SetActive(true);
            }));
        }

        public class Player
        {
            public GameObject _go;
            public UILabel _lname;
            public UISprite _Image;
            public UISprite _VS;

            public Player(GameObject go)
            {
                _go = go;
                _lname = (UILabel)go.Binding<UILabel>("lname");
                _Image = (UISprite)go.Binding<UISprite>("Image");
                _VS = (UISprite)go.Binding<UISprite>("VS");
            }


            public void Show(string Id)
            {
                // An id of "0" hides this side's image, label and bar.
                if (Id == "0")
                {
                    _Image.gameObject.SetActive(false);
                    _lname.gameObject.SetActive(false);
                    _VS.gameObject.SetActive(false);
                }
                else
                {
                    _Image.gameObject.SetActive(true);
                    _lname.gameObject.SetActive(true);
                    _VS.gameObject.SetActive(true);
                    TacticsConf tc = PlayerData.dataConfig.Tactics[Id];
                    _Image.spriteName = tc.res;
                    String txt = tc.childTypeInfo;
                    // Labels of six or more characters get a line break after the second
                    // character, so "ABCDEF" becomes "AB" over "CDEF".
                    _lname.text = (txt.Length < 6) ? txt : txt.Insert(2, "\n");
                }
            }
        }
    }

    private class Cards
    {
        public Transform _CardGo;
        public List<GameObject> _arrCard = new List<GameObject>();

        /// <summary>
        /// Removes existing children from the last index down, so the remaining indexes stay valid
        /// while destroying.
        /// </summary>
        public Cards(GameObject go)
        {
            _CardGo = go.transform;
            for (int i = _CardGo.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.DestroyImmediate(_CardGo.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Clones the _card template until the stack matches the current score, picking _score1 or
        /// _score2 by b. Cards are only added: with score 4 and an empty list it creates cards 0–3,
        /// and a later score of 5 adds card 4. isleft is always true, so each clone starts at (-23,
        /// -285).
        /// </summary>
        public void InitCard(int index, bool b)
        {
            bool isleft = true;
            int num = (b ? _score1 : _score2);
            for (int i = _arrCard.Count; i < num; i++)
            {
                GameObject go1 = UnityEngine.Object.Instantiate(FightFragmentInfo._ThisInst._card.gameObject) as GameObject;
                go1.transform.parent = _CardGo;
                go1.transform.localScale = Vector3.one;
                go1.transform.localPosition = new Vector3(-23 + (isleft ? 0 : 165), -285 + (isleft ? 0 : 100), 0);
                UISprite spr = go1.GetComponent<UISprite>();
                spr.spriteName = b ? "zdzjm10" : "zdzjm11";
                // Lower indexes get higher depth, so the first cards draw above later ones.
                spr.depth = 30 - i;
                spr.name = i + "";
                go1.SetActive(true);
                _arrCard.Add(go1);
            }
            CardAnimation();
        }

        private void CardAnimation()
        {
            for (int i = 0; i < _arrCard.Count; i++)
            {
                // Spreads the cards with x = (28 − i)·i − 28, giving -28, -1, 24, 47, 68 for i =
                // 0..4. The gaps of 27, 25, 23 and 21 narrow by 2 each step.
                TweenPosition.Begin(_arrCard[i].gameObject, 0.3f, new Vector3((28 - i) * i - 28, -285f, 0f));
            }
        }

    }
}
