/*
 * Drives the login scene's server picker, rotating notice strip and announcement popup. Awake
 * builds the ServerPage, Note and AnnouncementPage helpers from fixed child paths and stores the
 * first two in static fields. The static InitSS is called after a successful platform login. It
 * fills the picker from PlayerData.platformLogin, auto-selects a server and starts the notice
 * rotation. Selecting a server, through a click or through InitSS, writes PlayerData.myServer and
 * CommParameter.ServerIP and shows the server name in SName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoginView : MonoBehaviour
{
    //选择服务器界面
    class ServerPage
    {//选择服务器界面
        public GameObject go;
        private LoginView rv;
        public GameObject _BackButton;
        public UIScrollBar _UIScrollBar;
        public Item _top1;
        public Item _top2;
        public GameObject Item1;

        public UIPanel _UIScroll;

        public List<Item> _arrItem;
        // Use this for initialization
        public ServerPage(GameObject go, LoginView rv)
        {
            this.go = go;
            this.rv = rv;
            // Every child is looked up by a fixed path, so a renamed or missing child makes the
            // constructor throw at the .gameObject or GetComponent access.
            _BackButton = go.transform.Find("ServerPage/ButtonCancel").gameObject;

            _top1 = new Item(go.transform.Find("ServerPage/top1").gameObject, rv);
            _top2 = new Item(go.transform.Find("ServerPage/top2").gameObject, rv);
            _UIScroll = go.transform.Find("TopButton/UIScroll/UIScroll").GetComponent<UIPanel>();
            Item1 = go.transform.Find("TopButton/Item1").gameObject;
            //事件绑定
            UIEventListener.Get(_BackButton).onClick = (GameObject g) =>
            {
                // Cancel only hides the picker and leaves the current selection unchanged.
                NGUITools.SetActive(this.go, false);

            };
        }

        public void InitData()
        {
            // The two top slots show up to two entries of lastList. With one entry, top1 moves to
            // x 265. With two, it sits at x 60 beside top2. With three or more, neither slot is
            // changed here.
            List<Servers> _servers = PlayerData.platformLogin.lastList;
            if (_servers.Count == 0)
            {
                _top1.go.SetActive(false);
                _top2.go.SetActive(false);
            }
            if (_servers.Count == 1)
            {
                _top1.go.SetActive(true);
                _top2.go.SetActive(false);
                _top1.go.transform.localPosition = new Vector3(265, 213, 0);
                _top1.SetDate(_servers[0]);
            }
            if (_servers.Count == 2)
            {
                _top1.go.transform.localPosition = new Vector3(60, 213, 0);
                _top1.go.SetActive(true);
                _top2.go.SetActive(true);
                _top1.SetDate(_servers[0]);
                _top2.SetDate(_servers[1]);
            }



            // A fresh Item is cloned from the Item1 template for each entry of
            // platformLogin.servers.
            _arrItem = new List<Item>();
            GameObject _group = _UIScroll.transform.Find("Group").gameObject;
            foreach (var v in PlayerData.platformLogin.servers)
            {
                Item _Item = new Item(Instantiate(Item1) as GameObject, rv);
                _Item.go.Binding(_group);
                _Item.go.SetActive(true);
                _Item.SetDate(v);
                _arrItem.Add(_Item);
            }
            // UITable lays out its children only when Reposition is called, so this runs after all
            // clones are added.
            _group.GetComponent<UITable>().Reposition();
            // The first lastList entry is selected by default. If lastList is empty, the last
            // server whose status is not 3 is chosen. If every server has status 3, SName shows a
            // red-marked notice instead.
            if (_servers.Count != 0) _top1.Click();
            else
            {
                var list = _arrItem.Where(d => d._loginInfo.status != 3).ToList();
                if (list.Count > 0) list[list.Count - 1].Click();
                else rv.SName.text = "[ff0000]维护中[-]";
            }
        }


        //每个服务器的item

        public class Item
        {
            public GameObject go;
            public UILabel _Tpow;
            public UISprite _Round;
            public Servers _loginInfo;
            LoginView _rv;
            public Item(GameObject go, LoginView rv)
            {
                this.go = go;
                this._rv = rv;
                _Tpow = go.transform.Find("Tpow").GetComponent<UILabel>();
                _Round = go.transform.Find("Round").GetComponent<UISprite>();
                UIEventListener.Get(go).onClick = (GameObject g) =>
                {
                    // Items whose server status is 3 ignore clicks. Otherwise the server is
                    // selected and the picker is closed through the static _SSelection.
                    if (_loginInfo.status == 3) return;
                    Click();
                    LoginView._SSelection.go.SetActive(false);





                };
            }

            public void Click()
            {
                // PlayerData.baiduFlag decides whether the connection goes to the fixed
                // CommParameter.ServerIPSELF or to the server's own address.
                PlayerData.myServer = _loginInfo;
                if (PlayerData.baiduFlag)
                {
                    CommParameter.ServerIP = CommParameter.ServerIPSELF;
                }
                else
                {
                    CommParameter.ServerIP = _loginInfo.address;
                }

                _rv.SName.text = _loginInfo.name;
            }

            public void SetDate(Servers info)
            {
                _loginInfo = info;
                // For serverId 7, name "A" and status 2, the label reads "7-A" and the sprite is
                // "s2".
                _Tpow.text = info.serverId + "-" + info.name;
                _Round.spriteName = ("s" + info.status);
            }
        }

    }
    class Note
    {
        public GameObject go;
        UILabel n1, n2;

        /// <summary>
        /// Index of the first of the two notes shown next. It advances by two per Show.
        /// </summary>
        int _index = 0;
        private MonoBehaviour _father;

        public Note(GameObject go, MonoBehaviour father)
        {
            this.go = go;
            this._father = father;
            n1 = go.transform.Find("N1").GetComponent<UILabel>();
            n2 = go.transform.Find("N2").GetComponent<UILabel>();
        }

        public void Show()
        {
            List<string> _notes = PlayerData.platformLogin.notes;
            if (_notes.Count == 0) return;
            // With three notes, the first pass shows 0 and 1 and the second shows 2 with N2 blank.
            // _index then reaches 4 and wraps back to 0.
            if (_index >= _notes.Count)
            {
                _index = 0;
            }
            n1.text = _notes[_index];
            if (_index + 1 == _notes.Count) n2.text = String.Empty;
            else n2.text = _notes[_index + 1];
            _index += 2;

            // The strip is snapped to y -60 with duration 0, then slid to y 0 over 0.3 seconds.
            TweenPosition.Begin(this.go, 0, new Vector3(0, -60, 0));
            TweenPosition.Begin(this.go, 0.3f, new Vector3(0, 0, 0));
            // Two coroutines are started on the owner with 5 and 5.4. The first slides the strip
            // up to y 60 and the second calls Show again, so the rotation repeats.
            _father.StartCoroutine(WaitFunc.IEStart(5, () => { TweenPosition.Begin(this.go, 0.3f, new Vector3(0, 60, 0)); }));
            _father.StartCoroutine(WaitFunc.IEStart(5.4f, () =>
            {

                Show();
            }));


        }

    }

    public UILabel SName;
    GameObject _Login;
    public GameObject ButtonLogin;
    public GameObject ButtonSelect;
    public GameObject ButtonBack;
    public GameObject GetPic;

    /// <summary>
    /// These are static so that InitSS and Item's click handler can reach the helpers built by the
    /// current instance's Awake.
    /// </summary>
    static ServerPage _SSelection;//选择服务器界面
    static Note _notes;

    AnnouncementPage _announcementPage;

    // Use this for initialization
    void Awake()
    {
        //公告

        _announcementPage = new AnnouncementPage(transform.Find("Announcement").gameObject);

        _Login = transform.Find("Login").gameObject;
        _SSelection = new ServerPage(transform.Find("SSelection").gameObject, this);
        _notes = new Note(transform.Find("Login/Notes/Note").gameObject, this);



        UIEventListener.Get(GetPic).onClick = d =>
        {
            Application.LoadLevel("GetPic");

        };


        UIEventListener.Get(ButtonSelect).onClick = d =>
        {
            _SSelection.go.SetActive(true);

        };

        // The announcement popup opens on Awake only when the announcement text is not empty.
        if (PlayerData.platformLogin.announcement != string.Empty)
        {
            _announcementPage.Setlabel(PlayerData.platformLogin.announcement);
            _announcementPage.go.SetActive(true);
        }
    }

    #region 公告界面
    class AnnouncementPage
    {
        public GameObject go;
        UILabel labelM;

        public AnnouncementPage(GameObject go)
        {
            this.go = go;
            labelM = go.Binding<UILabel>("item0/UIScroll/LabelTitle/LabelM");
            UIEventListener.Get(go.transform.Find("ButtonYes").gameObject).onClick = g =>
            {
                go.SetActive(false);
            };
        }

        public void Setlabel(string v)
        {
            // Splits on the two-character sequence backslash-n and rejoins with real newlines, so
            // "a\nb" typed literally becomes "a", a newline, "b" and a trailing newline.
            var ss = v.Split("\\n");
            string str = String.Empty;
            foreach (var v1 in ss)
            {
                str = str + v1 + "\n";
            }
            labelM.text = str;
        }
    }
    #endregion

    #region 静态方法
    public static void InitSS()
    {
        // Awake must have run first, or these static fields are still null.
        _SSelection.InitData();
        _notes.Show();
    }

    #endregion


}
