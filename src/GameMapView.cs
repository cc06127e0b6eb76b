/*
 * Drives the chapter map screen. Awake wires the buttons and builds a MapBox, which holds one GMap
 * per entry in arrMapName; each GMap holds one Levels per child of its "c" object. The static
 * _gameMode ("1" or "2") decides which configured level each Levels slot shows. SetMode pushes a
 * mode change down through RefreshMap, SetPic and RefreshData. Overlays that RefreshData creates
 * are queued in the static _AllEffect list and destroyed on the next RefreshMap. Paging by button
 * or swipe goes through ChangeMap, which keeps the static _mapIndex and the arrow visibility in
 * step with OpenMaxPage.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 主页面的地图显示管理
/// </summary>
public class GameMapView : MonoBehaviour
{
    /// <summary>
    /// One title per map page. Its length sets how many "M1".."Mn" children MapBox looks up, and
    /// Update and PressButton index it with the current mapIndex.
    /// </summary>
    private string[] arrMapName = { "第一章 一箭封喉", "第二章 梅开二度", "第三章 帽子戏法", "第四章 大四喜", "第五章 过五关斩六将", "第六章 独中六元", "第七章 七进七出", "第八章 威风八面", "第九章 九死一生", "第十章 十步一杀" };
    public GameObject buttonBack;        //返回主页按钮
    public GameObject buttonL;           //L按钮
    public GameObject buttonR;           //R按钮
    public GameObject buttonChange;      //转换地图的按钮
    public UILabel mapname;          //章节名称的物体s

    public MapBox _MapBox;
    public RaidsView _RaidsView;
    public RewardView _RewardView;

    private Vector3 v3Start = Vector3.zero;
    /// <summary>
    /// Holds the highest mapID among open levels. OnEnable only raises it, never lowers it, and it
    /// acts as a 1-based page limit for paging: with a value of 3, pages 0 to 2 can be reached.
    /// </summary>
    private static int OpenMaxPage = 0;

    public static GameMapView _ThisInst;

    /// <summary>
    /// Mode and page are static, so they survive the view being disabled and enabled again. In
    /// GetLevelData, "1" selects the normal and BOSS level types, and "2" selects the elite types.
    /// </summary>
    public static string _gameMode = "1";
    public static int _mapIndex = 0;

    public GameObject _LuckStar;
    public static int _eliteWinCount; //胜利多少次

    void Awake()
    {
        // Pressing the guide's black backdrop hides the guide, and the LuckStar button shows it
        // again.
        Transform glsBlack = transform.Find("Buttons/GuideLuckStar/Black");
        UIEventListener.Get(glsBlack.gameObject).onPress = (GameObject go, bool press) =>
                {
                    glsBlack.parent.gameObject.SetActive(false);
                };

        UIEventListener.Get(transform.Find("Buttons/LuckStar").gameObject).onClick = (GameObject go) =>
                {
                    glsBlack.parent.gameObject.SetActive(true);
                };

        // Set before the exchange dialog below is shown, because its callback switches the UI
        // through _ThisInst.
        _ThisInst = this;

        UIEventListener.Get(buttonBack).onClick = (go) =>
        {
            Tools.UISwitch(this.gameObject, "MainHall", "Main");
        };

        // MapBox must exist before the arrow, swipe and SetMode code runs, since all of it goes
        // through it.
        _MapBox = new MapBox(transform.Find("Maps").gameObject, this);

        UIEventListener.Get(buttonL).onClick = (go) =>
        {
            _MapBox.ChangeMap(false);
            PressButton(go);
        };

        UIEventListener.Get(buttonR).onClick = (go) =>
        {
            _MapBox.ChangeMap(true);
            PressButton(go);
        };

        UIEventListener.Get(buttonChange).onClick = (go) =>
        {
            //第一章全3星之后开启
            bool power = PlayerData.maps.Values.Where(d => PlayerData.dataConfig.Levels[d.tid + ""].levelType == "精英关" && d.open).ToList().Count > 0;
            if (power == false)
            {
                Toast.Show("第一章关卡全三星后开启。");
                return;
            }

            // Any value other than "1" toggles back to "1".
            if (_gameMode == "1")
                _gameMode = "2";
            else
                _gameMode = "1";
            SetMode(_gameMode);
            
        };

        // Every slot on every page shares this handler, which opens the raid view with that slot's
        // level data. Levels invokes it only when the slot is open.
        _MapBox.AddClick((d) =>
        {
            _RaidsView.Show(d._levelData);
        });

        Debug.Log(PlayerData.maps.Count);
        PlayerData.mapLevelID = "";
        // With effect false, icons are swapped at once, with no fade, while the screen is first
        // built.
        SetMode(_gameMode, false);

        //玩家排序变化 这里会有玩家顺序交换
        if (PlayerData.exchangeablePlayerTids.Count > 0)
        {
            // Init destroys any earlier dialog first. Clearing the list afterwards means these
            // tids are offered only once. A true answer switches to the exchange screen, and in
            // either case the dialog is destroyed.
            DialogExchange de = DialogExchange.Init();
            de.Show(PlayerData.exchangeablePlayerTids, (g) =>
            {
                if (g)
                {
                    Tools.UISwitch(_ThisInst.gameObject, "ExChange", "Main");
                }
                DialogExchange.DestroyInit();
            });
            PlayerData.exchangeablePlayerTids.Clear();
        }
    }

    void OnEnable()
    {
        // Each open level's config mapID is parsed as an integer, and the largest one becomes the
        // paging limit.
        var openmap = PlayerData.maps.Values.Where(d => d.open);
        foreach (var item in openmap)
        {
            var v1 = PlayerData.dataConfig.Levels[item.tid + ""];
            var v2 = int.Parse(v1.mapID);
            if (OpenMaxPage < v2)
            {
                OpenMaxPage = v2;
            }
        }

        buttonR.SetActive(_MapBox.mapIndex != OpenMaxPage - 1);
        buttonL.SetActive(_MapBox.mapIndex != 0);

        // Restores the last viewed page, shows only that page, and sets the arrows against it.
        // Example: OpenMaxPage 3 and _mapIndex 2 hide R and show L.
        _MapBox.mapIndex = _mapIndex;
        _MapBox.ShowMap();
        buttonR.SetActive(_mapIndex != OpenMaxPage - 1);
        buttonL.SetActive(_mapIndex != 0);
    }

    void OnDisable()
    {

    }


    void Update()
    {
        // Swipes count only while neither popup is visible. Otherwise the start point follows the
        // pointer, so releasing after a popup closes does not page.
        if (_RaidsView.gameObject.activeSelf == false && _RewardView.gameObject.activeSelf == false)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                v3Start = Input.mousePosition;
            }
            // A release more than 40 pixels from the press point pages the map. Moving left goes
            // to the next page: pressing at x 500 and releasing at x 420 gives a distance of 80
            // and calls ChangeMap(true).
            if (Input.GetKeyUp(KeyCode.Mouse0) && Vector3.Distance(v3Start, Input.mousePosition) > 40f)
            {
                _MapBox.ChangeMap(v3Start.x > Input.mousePosition.x);
            }
            // The title is refreshed every frame, so it follows page changes from any source.
            mapname.text = arrMapName[_MapBox.mapIndex];
        }
        else
        {
            v3Start = Input.mousePosition;
        }
    }

    /// <summary>
    /// 修改地图模式
    /// </summary>
    private void SetMode(string m, bool effect = true)
    {
        //mode 1 为普通 2 为勇士

        if (m == "1")
        {
            // The c1 and c2 children show which mode is active.
            buttonChange.transform.Find("c1").gameObject.SetActive(true);
            buttonChange.transform.Find("c2").gameObject.SetActive(false);
        }
        else
        {
            buttonChange.transform.Find("c1").gameObject.SetActive(false);
            buttonChange.transform.Find("c2").gameObject.SetActive(true);
        }
        //修改gk关
        _MapBox.RefreshMap(effect);
        //刷新地图上的效果
        if(effect)
        {
            // The map roots fade to 0.2 alpha and back over 0.2 s. RefreshMap delays the icon swap
            // by the same 0.2 s, so the swap lands at the faded point.
            _MapBox.RefreshEffect();
        }

        _LuckStar.SetActive(m == "2");
        // The label text is set even in mode 1, where its object is hidden.
        _LuckStar.transform.Find("T").GetComponent<UILabel>().text = "[ffff00]幸运点" + _eliteWinCount + "/90[-]";
        if (m == "2")
            OpenGuideAction.Show("GuideLuckStar");
    }

    /// <summary>
    /// 按压效果
    /// </summary>
    private void PressButton(GameObject go)
    {
        mapname.text = arrMapName[_MapBox.mapIndex];
        // Snapping back to scale 1 first restarts the pop cleanly if the button is clicked
        // mid-animation. The button then grows to 1.3 over 0.05 s and shrinks back after 0.05 s.
        TweenScale.Begin(go, 0, Vector3.one);
        TweenScale.Begin(go, 0.05f, Vector3.one * 1.3f);
        StartCoroutine(WaitFunc.IEStart(0.05f,()=>
        {
            TweenScale.Begin(go, 0.05f, Vector3.one);
        }));
    }

    //存放要销毁的物体集合
    private static List<DestroyItem> _AllEffect = new List<DestroyItem>();
    /// <summary>
    /// Pairs an overlay with the level icon it covers. Start destroys the overlay and fades the
    /// icon to full alpha over 0.65 s, undoing the 0.005 alpha that RefreshData gives challenge
    /// levels.
    /// </summary>
    private class DestroyItem
    {
        public GameObject destroyGo;
        public GameObject Root;
        public DestroyItem(GameObject destroy, GameObject root)
        {
            destroyGo = destroy;
            Root = root;
        }
        public void Start()
        {
            Destroy(destroyGo);

            if (Root != null)
            {
                TweenAlpha.Begin(Root, 0.65f, 1f);
            }
        }
    }

    public class MapBox
    {
        public GameMapView _gmv;
        public GameObject go;
        private List<GMap> arrMap;
        public int mapIndex = 0;

        //正在改变地图
        private bool isChange = false;

        public MapBox(GameObject go, GameMapView gmv)
        {
            this.go = go;
            arrMap = new List<GMap>();
            _gmv = gmv;
            // Page index i shows the child "M(i+1)" with mapID i+1, so mapIDs are 1-based while
            // page indexes are 0-based.
            for (int i = 0; i < _gmv.arrMapName.Length; i++)
            {
                arrMap.Add(new GMap(go.transform.Find("M" + (i + 1)).gameObject, i + 1));
            }
        }

        public void ChangeMap(bool toNext)
        {
            int ni = 0;
            if (toNext)
            {
                // Next is allowed only while the next page's 1-based id is within OpenMaxPage.
                // Example: mapIndex 1 and OpenMaxPage 2 give 3 > 2, so the call returns. The wrap
                // to page 0 applies only when OpenMaxPage exceeds the page count.
                if (OpenMaxPage < mapIndex + 2)
                {
                    return;
                }
                ni = mapIndex + 1;
                if (ni >= arrMap.Count) ni = 0;
            }
            else
            {
                ni = mapIndex - 1;
                if (ni < 0) return;
            }

            // Calls made while a 0.5 s slide is running are ignored.
            if (isChange) return;
            isChange = true;
            //当前的index
            int oldIndex = mapIndex;

            mapIndex = ni;
            _mapIndex = mapIndex;

            // Going next, the old page slides 1280 units to the left, while the new page is placed
            // at +1280 and slides to the centre. Going back mirrors this.
            TweenPosition.Begin(arrMap[oldIndex].go, 0.5f, Vector3.zero);//返回到原来的位置
            TweenPosition.Begin(arrMap[oldIndex].go, 0.5f, new Vector3(1280 * (toNext ? -1 : 1), 0, 0));//旧的物体从原来的位置退出
            NGUITools.SetActive(arrMap[ni].go, true);
            TweenPosition.Begin(arrMap[ni].go, 0f, new Vector3(1280 * (toNext ? 1 : -1), 0, 0));//新的物体进入
            TweenPosition.Begin(arrMap[ni].go, 0.5f, Vector3.zero);//新的物体进入的速度
            _gmv.StartCoroutine(WaitFunc.IEStart(0.5f, () =>
            {
                // The old page is hidden, and isChange cleared, only once the slide has had time
                // to finish.
                NGUITools.SetActive(arrMap[oldIndex].go, false);
                isChange = false;
            }));
            // The arrows update at once, not after the slide.
            _gmv.buttonR.SetActive(mapIndex != OpenMaxPage - 1);
            _gmv.buttonL.SetActive(mapIndex != 0);

        }

        public void ShowMap()
        {
            foreach (var item in arrMap)
            {
                NGUITools.SetActive(item.go, false);
            }
            // mapIndex must already be within 0 to page count minus 1.
            NGUITools.SetActive(arrMap[mapIndex].go, true);
        }

        public GMap This()
        {
            return arrMap[mapIndex];
        }

        public void AddClick(System.Action<Levels> clickAction)
        {
            for (int i = 0; i < arrMap.Count; i++)
            {
                arrMap[i].AddClick(clickAction);
            }
        }

        //刷新地图信息 模式切换
        public void RefreshMap(bool effect)
        {
            // Overlays from the previous refresh are destroyed and the list replaced, so only
            // those created by the coming RefreshData calls are tracked.
            foreach (var item in _AllEffect)
            {
                item.Start();
            }
            _AllEffect = new List<DestroyItem>();

            // SetPic changes only icons currently using one of these two sprites and leaves any
            // other sprite alone.
            string picName = _gameMode == "1" ? "gk5" : "gk10";
            if (effect)
            {
                // The delay matches the fade-out in RefreshEffect.
                _gmv.StartCoroutine(WaitFunc.IEStart(0.2f, () =>
                {
                    foreach (GMap item in arrMap)
                    {
                        item.SetPic(picName);
                    }
                }));
            }
            else
            {
                foreach (GMap item in arrMap)
                {
                    item.SetPic(picName);
                }
            }
        }

        public void RefreshEffect()
        {
            foreach (var item in arrMap)
            {
                // Each map's level layer drops to 0.2 alpha over 0.2 s, then returns to full
                // alpha.
                TweenAlpha.Begin(item.cRoot, 0.2f, 0.2f);
            }
            _gmv.StartCoroutine(WaitFunc.IEStart(0.2f, () =>
            {
                foreach (var item in arrMap)
                {
                    TweenAlpha.Begin(item.cRoot, 0.2f, 1f);
                }
            }));
        }
    }

    public class GMap
    {
        public GameObject go;
        private List<Levels> arrLevels;
        public int mapID;
        public GameObject cRoot;
        public GMap(GameObject go, int mapID)
        {
            this.go = go;
            this.mapID = mapID;
            arrLevels = new List<Levels>();
            // Level slots are children "C1".."Cn" of "c", counted from childCount, so levelID is
            // 1-based.
            cRoot = go.transform.Find("c").gameObject;
            for (int i = 0; i < cRoot.transform.childCount; i++)
            {
                arrLevels.Add(new Levels(go.transform.Find("c/C" + (i + 1)).gameObject, i + 1, this));
            }
        }

        public void SetPic(string n)
        {
            foreach (Levels item in arrLevels)
            {
                item.SetPic(n);
                // RefreshData re-reads the level for the current mode and rebuilds its overlays.
                item.RefreshData();
            }
        }

        public void AddClick(System.Action<Levels> clickAction)
        {
            for (int i = 0; i < arrLevels.Count; i++)
            {
                // Replaces any previous handler on each slot.
                arrLevels[i].clickAction = clickAction;
            }
        }
    }

    public class Levels
    {
        public GameObject go;
        /// <summary>
        /// 是否开启
        /// </summary>
        public bool isOpen = false;
        public GMap fMap;

        
        /// <summary>
        /// The constructor reads bOcGo before calling RefreshData, so this field is already set
        /// when SetOpen and RefreshData use bOc directly.
        /// </summary>
        GameObject bOc;
        GameObject bOcGo
        {
            get
            {
                if (bOc == null)
                {
                    bOc = go.transform.Find("Oc").gameObject;
                }
                return bOc;
            }
        }
        GameObject bLock;
        GameObject lockGo
        {
            get
            {
                if (bLock == null)
                {
                    bLock = go.transform.Find("Lock").gameObject;
                }
                return bLock;
            }
        }
        public int levelID;

        public System.Action<Levels> clickAction;

        public int mapID
        {
            get { return fMap.mapID; }
        }

        public LevelData _levelData;
        public Levels(GameObject go, int levelID, GMap fMap)
        {
            this.go = go;
            this.levelID = levelID;
            this.fMap = fMap;
            // Clicks do nothing unless the slot is open and a handler is set.
            UIEventListener.Get(bOcGo).onClick = (g) =>
                {
                    if (clickAction != null && isOpen)
                    {
                        SoundDrive.Play("sound_buttonClick2");
                        clickAction.Invoke(this);
                    }
                };
            RefreshData();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            GetLevelData();
            // SetOpen acts only when the state changes. Because isOpen starts false, a locked
            // level leaves the lock and icon alpha as the prefab has them.
            SetOpen(_levelData.open);
            SetStart(_levelData.star);

            // A tid with no config stops here, after the lock and stars are set.
            if (!PlayerData.dataConfig.Levels.ContainsKey(_levelData.tid + ""))
            {
                return;
            }

            LevelsConf config = PlayerData.dataConfig.Levels[_levelData.tid + ""];
            // Spawns the Pic prefab beside the icon with the given sprite and queues it with the
            // icon for destruction. Callers move it to x 9.
            Func<string, GameObject> af = (picName) =>
            {
                GameObject jq3 = (GameObject)Resources.Load("Prefabs/Map/Pic");
                GameObject jq3a = Instantiate(jq3) as GameObject;
                jq3a.transform.parent = bOc.transform.parent;
                jq3a.transform.localScale = new Vector3(1, 1, 1);
                jq3a.transform.localPosition = new Vector3(4.5f, 0, 0);
                jq3a.transform.GetComponent<UISprite>().spriteName = picName;
                _AllEffect.Add(new DestroyItem(jq3a, bOc));

                return jq3a;
            };

            if (config.levelType == "镜像挑战关卡")
            {
                _AllEffect.Add(new DestroyItem(MyEffect.AddUI(go, "Map/镜像"), bOc));
                // The icon is hidden almost at once, behind an effect and a picture, until
                // DestroyItem.Start restores it.
                TweenAlpha.Begin(bOc, 0, 0.005f);
                af("jskp10").transform.localPosition = new Vector3(9, 0, 0);
            }
            if (config.levelType == "特殊挑战关卡")
            {
                _AllEffect.Add(new DestroyItem(MyEffect.AddUI(go, "Map/特殊"), bOc));
                TweenAlpha.Begin(bOc, 0, 0.005f);
                af("jskp9").transform.localPosition = new Vector3(9, 0, 0);
            }
            //新关卡指导
            if (_levelData.open && _levelData.star == 0)
            {
                _AllEffect.Add(new DestroyItem(MyEffect.AddUI(go, "Map/新关卡指导"), bOc));
            }
        }

        public void SetOpen(bool v)
        {
            if (isOpen != v)
            {
                isOpen = v;
                NGUITools.SetActive(lockGo, !v);
                TweenAlpha.Begin(bOc, 0, v ? 1 : 0.005f);
            }
        }

        public void SetStart(int v)
        {
            // Shows the first v of S1 to S3. For v 2, S1 and S2 show and S3 hides, and any v of 3
            // or more shows all three.
            for (int i = 0; i < 3; i++)
            {
                NGUITools.SetActive(go.transform.Find("Oc/S" + (i + 1)).gameObject, i < v);
            }
        }

        public void SetPic(string n)
        {
            UISprite sp = bOcGo.GetComponent<UISprite>();
            if (sp.spriteName == "gk5" || sp.spriteName == "gk10")
            {
                sp.spriteName = n;
            }
        }

        public LevelData GetLevelData()
        {
            // A fresh LevelData is returned unchanged when no player entry matches.
            _levelData = new LevelData();
            Func<string, bool> ChackMapName = (ltype) =>
            {
                if (_gameMode == "1")
                {
                    return ltype == "普通关" || ltype == "BOSS关";
                }
                else if (_gameMode == "2")
                {
                    return ltype == "精英关" || ltype == "精英BOSS关";
                }
                else
                {
                    return false;
                }
            };

            // conf holds every config at this page and slot, and conf2 those whose type fits the
            // mode. The first match wins.
            List<LevelsConf> conf = PlayerData.dataConfig.Levels.Values.Where(d2 => d2.mapID == mapID + "" && d2.levelID == levelID+"").ToList();
            List<LevelsConf> conf2 = conf.Where(d2 => ChackMapName(d2.levelType)).ToList();
            // A mode match with no player entry returns early and skips the challenge check below.
            if (conf2.Count > 0 && !PlayerData.maps.ContainsKey(conf2[0].tid)) return _levelData;
            if(conf2.Count>0)
            _levelData = PlayerData.maps[conf2[0].tid];

            //镜像挑战 特殊挑战是特殊的
            foreach (var item in conf)
            {
                // An open "镜像挑战关卡" in mode 1, or an open "特殊挑战关卡" in mode 2, replaces the regular
                // level. The first such entry in conf wins.
                if (PlayerData.maps.ContainsKey(item.tid) && item.levelType == "镜像挑战关卡" && _gameMode == "1" && PlayerData.maps[item.tid].open)
                {
                    _levelData = PlayerData.maps[item.tid];
                    break;
                }
                if (PlayerData.maps.ContainsKey(item.tid) && item.levelType == "特殊挑战关卡" && _gameMode == "2" && PlayerData.maps[item.tid].open)
                {
                    _levelData = PlayerData.maps[item.tid];
                    break;
                }
            }

            return _levelData;
        }
    }

    public class DialogExchange : DialogPageBase
    {
        public GameObject _c1;
        public UILabel _LabelSell;
        public UITable _Scroll;

        public DialogExchange(GameObject go, ChangePlayerView father)
            : base(go, father)
        {
            _c1 = go.transform.Find("UIScroll/C1").gameObject;
            _Scroll = go.Binding<UITable>("UIScroll/Scroll");
        }
        public void Show(List<int> players, System.Action<bool> act)
        {
            // The callback is kept in _pressAct for the dialog's base class.
            _pressAct = act;
            _go.SetActive(true);

            foreach (var item in players)
            {
                PlayerConf config = PlayerData.dataConfig.Players[item + ""];
                // Each tid clones the hidden C1 template into the table at 0.9 scale, and the
                // table is repositioned once after all cards are added.
                CardShow card = ((GameObject)UnityEngine.Object.Instantiate(_c1)).Binding(_Scroll.gameObject).GetComponent<CardShow>();
                card.transform.localScale *= .9f;
                card.gameObject.SetActive(true);
                card.Init(config);
            }
            _Scroll.Reposition();
        }

        private static DialogExchange init;
        public static DialogExchange Init()
        {
            // Any earlier instance is destroyed first. The new one is parented under "UI
            // Root/Main".
            DestroyInit();
            init = new DialogExchange((GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Dialog/DialogExchange")), null);
            init._go.Binding(GameObject.Find("UI Root/Main"));
            return init;
        }
        public static void DestroyInit()
        {
            if (init != null)
            {
                Destroy(init._go);
                init = null;
            }
        }
    }
}
