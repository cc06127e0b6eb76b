/*
 * Fills the top player bar with energy, currency, team name, level, logo, VIP icon and experience
 * from PlayerData. It wires the three "add" buttons to energy purchase, recharge and coin
 * purchase. InitData refreshes the labels on enable and after each purchase reply. An optional
 * PowerPanel child shows experience and energy bars and a countdown to the next energy point.
 * Update calls its ReTime once per frame while the panel is active, and ReTime throttles itself to
 * about one refresh per second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家信息栏
/// </summary>
public class PlayerInfoBar : MonoBehaviour
{
    UIScrollBar _Expbar;
    UILabel _Energy;
    UILabel _RMB;
    UILabel _Money;
    UILabel _TName;
    UILabel _Lv;
    UILabel _LExp;
    GameObject _add_1, _add_2, _add_3;
    UISprite _TLogo;
    UISprite _VIPLV;

    /// <summary>
    /// Stays null when the bar has no PowerPanel child, and every use checks for that.
    /// </summary>
    PowerPanel _PowerPanel;

    public class PowerPanel
    {
        public GameObject go;
        UIScrollBar _Pow;
        UIScrollBar _Exp;

        UILabel _ExpLabel;
        UILabel _EnergyLabel;
        UILabel _ETime1, _ETimeAll;

        /// <summary>
        /// Reference time for energy regeneration, built by InitTime from
        /// PlayerData.energyTime.time.
        /// </summary>
        DateTime _dt;

        /// <summary>
        /// Seconds until the next ReTime refresh. Zero or below forces an immediate refresh.
        /// </summary>
        float timer = 0;

        public PowerPanel(GameObject g)
        {
            go = g;
            _Pow = g.transform.Find("Pow").GetComponent<UIScrollBar>();
            _Exp = g.transform.Find("Exp").GetComponent<UIScrollBar>();
            _ExpLabel = g.transform.Find("Labels/ExpLabel").GetComponent<UILabel>();
            _EnergyLabel = g.transform.Find("Labels/EnergyLabel").GetComponent<UILabel>();

            _ETime1 = g.transform.Find("Labels/ETime1").GetComponent<UILabel>();
            _ETimeAll = g.transform.Find("Labels/ETimeAll").GetComponent<UILabel>();
        }

        public void Init() 
        {
            // At level 99 or above the divisor is 1, so the ratio clamps to a full bar. Otherwise
            // it is the exp needed for the next level, for example Exp["11"] at level 10.
            float to = PlayerData.roleInfo.level >= 99 ? 1 : float.Parse(PlayerData.dataConfig.Exp[(PlayerData.roleInfo.level + 1) + ""].exp);
            SetExp(PlayerData.roleInfo.exp / to);
            _ExpLabel.text = PlayerData.roleInfo.exp + "/" + to;
            SetPow(PlayerData.roleInfo.energy / (float)Limit.energy);

            _EnergyLabel.text = PlayerData.roleInfo.energy + "/" + Limit.energy;

            InitTime();
        }

        public void Show()
        {
            // Toggles visibility and refreshes the data either way.
            go.SetActive(!go.activeSelf);
            Init();
            ReTime();
            // ReTime has just set timer to 1, so resetting it makes the next Update refresh again
            // straight away.
            timer = 0;
        }

        public void Close()
        {
            go.SetActive(false);
        }

        public void ReTime()
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                TimeSpan ts = DateTime.Now - _dt;
                // Energy ticks every 480 s. Example: 100 s after _dt gives 380, shown as 6:20.
                int mm = 480 - (int)ts.TotalSeconds % 480;
                // Full-energy time: each missing point adds 8 minutes to _dt.
                DateTime dt2 = _dt.AddMinutes((Limit.energy - PlayerData.energyTime.energy) * 8);
                _ETime1.text = Limit.energy <= PlayerData.roleInfo.energy ? "[00ff00]已满[-]" : "[ff0000]" + mm / 60 + ":" + (mm % 60).ToString("00") + "[-]";
                _ETimeAll.text = Limit.energy <= PlayerData.roleInfo.energy ? "[00ff00]已满[-]" : "[00ff00]" + dt2.ToString("MM月dd日 HH:mm") + "[-]";

                timer = 1;

                // A value of 480 means elapsed seconds is an exact multiple of 480. That is the
                // moment a point is due, so energyTime is requested.
                if (mm == 480)
                {
                    var req = new EnergyTimeReq();
                    req.name = "energyTime";
                    NetWorkBase.NetWorkFunc.Req(new List<object> { req }, (data) =>
                    {
                        Debug.Log("刷新信息");
                    }, true, true);
                }
            }
        }

        void SetExp(float v)
        {
            // Only the top is clamped. Values at or above 1 become a full bar.
            if (v >= 1) v = 1;
            _Exp.barSize = v;
        }

        void SetPow(float v)
        {
            if (v >= 1) v = 1;
            _Pow.barSize = v;
        }

        void InitTime()
        {
            long sec = PlayerData.energyTime.time;
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            long time = dt.Ticks;
            // Ticks are 100 ns, so sec × 10000 treats the stored value as milliseconds since 1970.
            long etime = time + sec * 10000;
            // The result is shifted by 8 hours before use.
            _dt = new DateTime(etime).AddHours(8);
        }
    }

    void Awake()
    {
        _Expbar = base.transform.Find("Exp").GetComponent<UIScrollBar>();
        _Energy = base.transform.Find("Labels/Energy").GetComponent<UILabel>();
        _RMB = base.transform.Find("Labels/RMB").GetComponent<UILabel>();
        _Money = base.transform.Find("Labels/Money").GetComponent<UILabel>();
        _TName = base.transform.Find("Labels/TName").GetComponent<UILabel>();
        _Lv = base.transform.Find("Labels/Lv").GetComponent<UILabel>();
        _LExp = base.transform.Find("Labels/LExp").GetComponent<UILabel>();
        _TLogo = base.transform.Find("TLogo").GetComponent<UISprite>();
        _VIPLV = base.transform.Find("VIPLV").GetComponent<UISprite>();
        _add_1 = base.transform.Find("add_1").gameObject;
        _add_2 = base.transform.Find("add_2").gameObject;
        _add_3 = base.transform.Find("add_3").gameObject;

        // The panel and its toggle button are wired only when the PowerPanel child exists.
        Transform pp = base.transform.Find("PowerPanel");
        if (pp != null)
        {
            _PowerPanel = new PowerPanel(pp.gameObject);
            GameObject pb = base.transform.Find("PowerPanelButton").gameObject;
            UIEventListener.Get(pb).onClick = (go) =>
            {
                _PowerPanel.Show();
            };
        }

        UIEventListener.Get(_add_1).onClick = (go) =>
        {
            //购买体力
            DialogEnergy.Show((v) =>
            {
                if (v)
                {
                    // Energy above 99 is refused before any request is sent.
                    if (PlayerData.roleInfo.energy > 99)
                    {
                        Toast.Show("能量已达最大上限");
                        return;
                    }
                    BuyEnergyRep req = new BuyEnergyRep();
                    req.name = "buyEnergy";
                    NetWorkBase.NetWorkFunc.Req(new List<object> { req }, (data) =>
                    {
                        Toast.Show("购买" + (PlayerData.buyEnergy.success ? "成功" : "失败"));

                        if (PlayerData.buyEnergy.success)
                        {
                            // The reported price is (buyEnergy + 2) × 25, for example 50 when
                            // buyEnergy is 0.
                            Umeng.GA.Buy("10002", 1, (PlayerData.roleInfo.buyEnergy + 2) * 25);
                        }
                        InitData();
                    }, false, true);
                }
            }, false);
        };
        UIEventListener.Get(_add_2).onClick = (go) =>
        {
            Transform uiparent = base.transform.parent;

            // The recharge switch happens only when the bar sits directly under the MainHall
            // object.
            if (uiparent.name == "MainHall")
            {
                //充值
                Tools.UISwitch(uiparent.gameObject, "Recharge", "Main");
            }
        };
        UIEventListener.Get(_add_3).onClick = (go) =>
        {
            //购买金币
            DialogBuyMoney.Show((v) =>
            {
                if (v)
                {
                    BuyMoneyRep req = new BuyMoneyRep();
                    req.name = "buyMoney";
                    NetWorkBase.NetWorkFunc.Req(new List<object> { req }, (data) =>
                    {
                        Toast.Show("购买" + (PlayerData.buyMoney.success ? "成功" : "失败"));
                        if (PlayerData.buyMoney.success)
                        {
                            // The reported price is buyMoney × 25 + 50, for example 100 when
                            // buyMoney is 2.
                            Umeng.GA.Buy("10001", 1, PlayerData.roleInfo.buyMoney * 25 + 50);
                        }
                        InitData();
                    }, false, true);
                }
            }, false);
        };
    }

    void OnEnable()
    {
        // Re-reads all values each time the bar is shown, and starts with the power panel closed.
        InitData();

        if (_PowerPanel != null)
        {
            _PowerPanel.Close();
        }
    }

    void Update()
    {
        // The countdown only advances while the panel is visible.
        if (_PowerPanel != null && _PowerPanel.go.activeSelf)
        {
            _PowerPanel.ReTime();
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        _Energy.text = PlayerData.roleInfo.energy + "/" + Limit.energy;
        _RMB.text = PlayerData.roleInfo.rmb.ToString("N0") + "";
        _Money.text = PlayerData.roleInfo.money.ToString("N0") + "";
        _TName.text = PlayerData.roleInfo.teamName + "";
        _Lv.text = "Lv." + PlayerData.roleInfo.level;
        _TLogo.spriteName = PlayerData.roleInfo.teamLogo + "";
        _VIPLV.spriteName = "s" + PlayerData.roleInfo.vip;

        // Same divisor rule as PowerPanel.Init. Level 99 or above gives a full bar.
        float to = PlayerData.roleInfo.level >= 99 ? 1 : float.Parse(PlayerData.dataConfig.Exp[(PlayerData.roleInfo.level + 1) + ""].exp);

        SetExp(PlayerData.roleInfo.exp / to);
    }

    public void SetExp(float v)
    {
        if (v >= 1) v = 1;
        _Expbar.barSize = v;
        // Truncates rather than rounds, so 0.456 shows as 45%.
        _LExp.text = (int)(v * 100) + "%";
    }
}
