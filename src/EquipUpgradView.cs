/*
 * Drives an equipment upgrade screen with two tabs, upgrade and remake, for the Equip held in the
 * static equip field, which has to be set before the object is enabled. OnEnable wires the back
 * button and the tab buttons and draws the upgrade tab; each tab method fills its panel and binds
 * its action button to a network request. When a request succeeds the handler redraws the tab,
 * replays a flash effect and schedules showEquip and flashHandlerFalse, with isFlash blocking
 * further clicks until the latter runs. showEquip draws the item and, from the second call on,
 * shows each stat's change against the Equip it drew last time.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipUpgradView : MonoBehaviour {
    /// <summary>
    /// Shared static input: every method here reads it, and both request handlers send its id.
    /// </summary>
    public static Equip equip;
    GameObject rightContent0;
    GameObject rightContent1;

    GameObject pageBtn0;
    GameObject pageBtn1;

    /// <summary>
    /// Equip drawn by the previous showEquip call; while it is null no stat changes are shown.
    /// </summary>
    private Equip oldEquip;
    /// <summary>
    /// Sprite of the selected tab button, used to reset the other tab's sprite and to ignore clicks
    /// on the tab already active.
    /// </summary>
    private UISprite curBtn;
    GameObject flash;

    void Awake()
    {
        flash = transform.FindChild("quan").gameObject;
        rightContent0 = transform.FindChild("dynamic/rightContent0").gameObject;  
        rightContent1 = transform.FindChild("dynamic/rightContent1").gameObject;

        pageBtn0 = transform.FindChild("dynamic/pageBtn0").gameObject;
        pageBtn1 = transform.FindChild("dynamic/pageBtn1").gameObject;
    }
    void OnEnable()
    {
        // The back button is found by name anywhere in the scene, and its handler is rebound each
        // time the screen is enabled.
        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = backHandle;

        // Cleared before the first showEquip so that reopening the screen shows plain values
        // instead of changes relative to the item last viewed.
        oldEquip = null;

        showPage0(null);

        showEquip();

        pageBtn0.GetComponent<UISprite>().spriteName = "phb24";
        pageBtn1.GetComponent<UISprite>().spriteName = "phb25"; 

        curBtn = pageBtn0.GetComponent<UISprite>();

        // Clicking the tab already selected does nothing; otherwise the previous button gets the
        // unselected sprite, the clicked one becomes curBtn with the selected sprite, and the page
        // and item panel are redrawn.
        UIEventListener.Get(pageBtn0).onClick = (GameObject go) =>
        {
            if(curBtn != null && curBtn == go.GetComponent<UISprite>())
                return;
            if (curBtn != null)
            {
                curBtn.spriteName = "phb25"; 
            }
            curBtn = go.GetComponent<UISprite>(); 
            curBtn.spriteName = "phb24"; 

            showPage0(go);

            showEquip();
        };

        UIEventListener.Get(pageBtn1).onClick = (GameObject go) =>
        {
            if (curBtn != null && curBtn == go.GetComponent<UISprite>())
                return;
            if (curBtn != null)
            {
                curBtn.spriteName = "phb25";
            }
            curBtn = go.GetComponent<UISprite>(); 
            curBtn.spriteName = "phb24"; 

            showPage1(go);
            showEquip();
        };
    }

    public void showPage0(GameObject go)
    {
        rightContent0.SetActive(true);
        rightContent1.SetActive(false);

        UISprite icon = rightContent0.transform.FindChild("item0").GetComponent<UISprite>();
        UILabel name = rightContent0.transform.FindChild("item0/nameTxt").GetComponent<UILabel>(); 
        UILabel name2 = rightContent0.transform.FindChild("item1/nameTxt").GetComponent<UILabel>(); 

        UILabel mat1 = rightContent0.transform.FindChild("mat1/moneyTxt").GetComponent<UILabel>();
        UILabel mat2 = rightContent0.transform.FindChild("mat2/moneyTxt").GetComponent<UILabel>();
        UILabel mat3 = rightContent0.transform.FindChild("mat3/moneyTxt").GetComponent<UILabel>();  
        UILabel money = rightContent0.transform.FindChild("money/moneyTxt").GetComponent<UILabel>();

        GameObject upBtn = rightContent0.transform.FindChild("upBtn").gameObject;

        // Level 12 or above counts as maxed: both labels get a fixed text, the button gets another
        // sprite and loses its click handler, and the method returns before any config lookup, so
        // no upgrade row for that level is read.
        if (equip.level >= 12)
        {
            name.text = "装备已满级";
            name2.text = "装备已满级";

            upBtn.GetComponent<UISprite>().spriteName = "灰按钮";
            UIEventListener.Get(upBtn).onClick = null;

            return;
        }
        upBtn.GetComponent<UISprite>().spriteName = "phb29";
        // The upgrade row is keyed by the current level, so a level 5 item reads row "5" for the
        // item id, count and money it needs.
        EquipmentUpgradeConf upConf = PlayerData.dataConfig.EquipmentUpgrades[equip.level.ToString()];
        ItemConf itemConf = PlayerData.dataConfig.Items[upConf.needItem];

        icon.spriteName = itemConf.resID;
        name.text = itemConf.name + "×" + upConf.count;
        name2.text = upConf.money;

        // The three material labels show the counts held of items 118, 119 and 120, whichever item
        // the upgrade row asks for.
        mat1.text = PlayerData.getItem(118).num.ToString();
        mat2.text = PlayerData.getItem(119).num.ToString();
        mat3.text = PlayerData.getItem(120).num.ToString();
        money.text = PlayerData.roleInfo.money.ToString(); 

        // upConf and itemConf are captured by this closure, so each redraw of the page rebinds the
        // button to the costs for the level at that moment.
        UIEventListener.Get(upBtn).onClick = (GameObject g) =>
        {
            if (isFlash)
            {
                return;
            }
            // Both costs are checked locally before any request: with count "3" and only 2 of the
            // needed item held, a toast is shown and nothing is sent.
            if (int.Parse(upConf.count) > PlayerData.getItem(int.Parse(upConf.needItem)).num)
            {
                Toast.Show(itemConf.name+"不足!");
                return;
            }
            if (int.Parse(upConf.money) > PlayerData.roleInfo.money)
            {
                Toast.Show("金钱不足!");
                return;
            }

            ComposeEquipReq req = new ComposeEquipReq();
            req.name = "composeEquip";
            req.id = equip.id;
            List<object> reqs = new List<object>();
            reqs.Add(req);

            // On success the page is redrawn for the new level at once, while the item panel waits
            // 1.5 s so the flash plays first; CancelInvoke drops timers left from an earlier
            // success, and switching the flash object off and on re-enables it so its OnEnable
            // runs again even if it was still active.
            NetWorkBase.NetWorkFunc.Req(reqs, data =>
            {
                isFlash = true;

                showPage0(null);

                CancelInvoke();
                Invoke("showEquip", 1.5f);
                Invoke("flashHandlerFalse", 2.0f);
                flash.SetActive(false);
                flash.SetActive(true);
            });
        };
    }

    public void showPage1(GameObject go)
    {
        rightContent0.SetActive(false);
        rightContent1.SetActive(true);
        UILabel name = rightContent1.transform.FindChild("item0/nameTxt").GetComponent<UILabel>();

        UILabel mat1 = rightContent1.transform.FindChild("mat1/moneyTxt").GetComponent<UILabel>();  

        GameObject remakeBtn = rightContent1.transform.FindChild("remakeBtn").gameObject;

        // isRemakeEquip switches the cost text between the ticket cost and the daily free remake.
        if (PlayerData.roleInfo.isRemakeEquip)
        {
            name.text = "服装重制券 × 1"; 
        }
        else
        {
            name.text = "每日首次重制免费";
        } 

        mat1.text = PlayerData.getItem(72).num.ToString(); 

        UIEventListener.Get(remakeBtn).onClick = (GameObject g) =>
        {
            if (isFlash)
            {
                return;
            } 
            // A click is refused only when no item 72 is held and the free remake is already used;
            // while isRemakeEquip is false the request goes out even with zero tickets.
            if (PlayerData.getItem(72).num <= 0 &&  PlayerData.roleInfo.isRemakeEquip)
            {
                Toast.Show("重制卷不足!");
                return;
            } 

            RemakeEquipReq req = new RemakeEquipReq();
            req.name = "remakeEquip";
            req.id = equip.id;
            List<object> reqs = new List<object>();
            reqs.Add(req);

            NetWorkBase.NetWorkFunc.Req(reqs, data =>
            {
                // The flag is set locally on success so the redraw below already shows the ticket
                // cost.
                PlayerData.roleInfo.isRemakeEquip = true;
                isFlash = true;

                showPage1(null);

                CancelInvoke();
                Invoke("showEquip", 1.5f);
                Invoke("flashHandlerFalse", 2.0f);
                flash.SetActive(false);
                flash.SetActive(true); 
            });
        };
    }

    /// <summary>
    /// Draws the icon, name, set marker, level digits and stats of equip, then stores equip in
    /// oldEquip; it runs on enable, on tab switches and 1.5 s after a successful request.
    /// </summary>
    void showEquip()
    {
        GameObject equipModel = transform.FindChild("dynamic/equipModel").gameObject;

        UISprite icon = equipModel.gameObject.GetComponent<UISprite>();
        EquipConf conf = PlayerData.dataConfig.Equips[equip.tid.ToString()];
        UILabel nameTxt = equipModel.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();

        icon.spriteName = conf.resID;
        nameTxt.text = Tools.QColor(int.Parse(conf.quality)) + conf.name;

        GameObject suit = equipModel.transform.FindChild("suit").gameObject;
        UISprite num0Sp = equipModel.transform.FindChild("level/num0").GetComponent<UISprite>();
        UISprite num1Sp = equipModel.transform.FindChild("level/num1").GetComponent<UISprite>();

        suit.SetActive(true);
        equipModel.transform.FindChild("level").gameObject.SetActive(true);
        if (conf.equipmentSet == string.Empty)
        {
           suit.SetActive(false);
        }
        // The level is drawn with two digit sprites: for level 12, num0 shows "2" and num1 shows
        // "1"; below 10 only num0 is used and num1 is hidden.
        if (equip.level > 9)
        {
            num0Sp.spriteName = (equip.level - 10).ToString();
            num1Sp.spriteName = "1";
            num1Sp.gameObject.SetActive(true);
        }
        else
        {
            num0Sp.spriteName = equip.level.ToString();
            num1Sp.gameObject.SetActive(false);
        } 

        Transform propTxt = transform.FindChild("dynamic").FindChild("propTxt");
        UILabel strength = propTxt.FindChild("strength").gameObject.GetComponent<UILabel>();
        UILabel shoot = propTxt.FindChild("shoot").gameObject.GetComponent<UILabel>();
        UILabel through = propTxt.FindChild("through").gameObject.GetComponent<UILabel>();
        UILabel pass = propTxt.FindChild("pass").gameObject.GetComponent<UILabel>();
        UILabel defen = propTxt.FindChild("defen").gameObject.GetComponent<UILabel>();
        UILabel save = propTxt.FindChild("save").gameObject.GetComponent<UILabel>();
        UILabel pre = propTxt.FindChild("pre").gameObject.GetComponent<UILabel>();

        string strengthAttr = string.Empty;
        string shootAttr = string.Empty;
        string throughAttr = string.Empty;
        string passAttr = string.Empty;
        string defenAttr = string.Empty;
        string saveAttr = string.Empty;
        string preAttr = string.Empty;

        int strengthAdd = 0;
        int shootAdd = 0;
        int throughAdd = 0;
        int passAdd = 0;
        int defenAdd = 0;
        int saveAdd = 0;
        double preAdd = 0;

        // Changes are current minus previous values per stat; the rate change uses the first
        // non-zero rate field of each item in the same order as the display below, so if the rate
        // type differs the old type's value is still subtracted.
        if (oldEquip != null)
        {
            Equip cur = equip;
            Equip old = oldEquip;
            strengthAdd = cur.strength;
            shootAdd = cur.shoot;
            throughAdd = cur.through;
            passAdd = cur.pass;
            defenAdd = cur.defen;
            saveAdd = cur.save;
            if (cur.shootPre != 0)
            {
                preAdd = cur.shootPre;
            }
            else if (cur.passPre != 0)
            {
                preAdd = cur.passPre;
            }
            else if (cur.throughPre != 0)
            {
                preAdd = cur.throughPre;
            }
            else if (cur.tacklePre != 0)
            {
               preAdd = cur.tacklePre;
            }
            else if (cur.headOffPre != 0)
            {
                preAdd = cur.headOffPre;
            }
            else if (cur.savePre != 0)
            {
                preAdd = cur.savePre;
            }
            else
            {
                preAdd = 0;
            }

            if (old != null)
            {
                strengthAdd -= old.strength;
                shootAdd -= old.shoot;
                 throughAdd -= old.through;
                passAdd -= old.pass;
                defenAdd -= old.defen;
                saveAdd -= old.save;
                if (old.shootPre != 0)
                {
                    preAdd -= old.shootPre;
                }
                else if (old.passPre != 0)
                {
                    preAdd -= old.passPre;
                }
                else if (old.throughPre != 0)
                {
                    preAdd -= old.throughPre;
                }
                else if (old.tacklePre != 0)
                {
                    preAdd -= old.tacklePre;
                }
                else if (old.headOffPre != 0)
                {
                    preAdd -= old.headOffPre;
                }
                else if (old.savePre != 0)
                {
                    preAdd -= old.savePre;
                }
            }

            // A positive change is shown green with a plus sign, a negative one red with its own
            // minus sign, and zero leaves the string empty so no brackets are added later.
            if (strengthAdd != 0)
            {
                if(strengthAdd > 0)
                {
                    strengthAttr = "[00ff00] +" + strengthAdd + "[-]";
                }
                else
                {
                    strengthAttr = "[ff0000] " + strengthAdd + "[-]"; 
                }
            }
            if (shootAdd != 0)
            {
                if (shootAdd > 0)
                {
                    shootAttr = "[00ff00] +" + shootAdd + "[-]";
                }
                else
                {
                    shootAttr = "[ff0000] " + shootAdd + "[-]";
                }
            }
            if (throughAdd != 0)
            {
                if (throughAdd > 0)
                {
                    throughAttr = "[00ff00] +" + throughAdd + "[-]";
                }
                else
                {
                    throughAttr = "[ff0000] " + throughAdd + "[-]";
                }
            }
            if (passAdd != 0)
            {
                if (passAdd > 0)
                {
                    passAttr = "[00ff00] +" + passAdd + "[-]";
                }
                else
                {
                    passAttr = "[ff0000] " + passAdd + "[-]";
                }
            }
            if (defenAdd != 0)
            {
                if (defenAdd > 0)
                {
                    defenAttr = "[00ff00] +" + defenAdd + "[-]";
                }
                else
                {
                    defenAttr = "[ff0000] " + defenAdd + "[-]";
                } 
            }
            if (saveAdd != 0)
            {
                if (saveAdd > 0)
                {
                    saveAttr = "[00ff00] +" + saveAdd + "[-]";
                }
                else
                {
                    saveAttr = "[ff0000] " + saveAdd + "[-]"; 
                }
            } 

            // The rate change is rounded to one decimal of a percent: 0.035 becomes 35 after
            // multiplying by 1000, and dividing by 10 gives 3.5, shown as +3.5%.
            if (preAdd != 0)
            {
                if (preAdd > 0)
                {
                    preAttr = "[00ff00] +" + Mathf.RoundToInt(System.Convert.ToSingle(preAdd * 1000)) / 10d + "%[-]";
                }
                else
                {
                    preAttr = "[ff0000] " + Mathf.RoundToInt(System.Convert.ToSingle(preAdd * 1000)) / 10d + "%[-]";
                }
            }
        }

        // Each stat shows its current value, followed by the change in brackets only when one was
        // computed.
        strength.text = equip.strength.ToString() + (strengthAttr != string.Empty ? "(" + strengthAttr + ")" : string.Empty);
        shoot.text = equip.shoot.ToString() + (shootAttr != string.Empty ? "(" + shootAttr + ")" : string.Empty);
        through.text = equip.through.ToString() + (throughAttr != string.Empty ? "(" + throughAttr + ")" : string.Empty); ;
        pass.text = equip.pass.ToString() + (passAttr != string.Empty ? "(" + passAttr + ")" : string.Empty); ;
        defen.text = equip.defen.ToString() + (defenAttr != string.Empty ? "(" + defenAttr + ")" : string.Empty); ;
        save.text = equip.save.ToString() + (saveAttr != string.Empty ? "(" + saveAttr + ")" : string.Empty); ;

        // Same first-non-zero rule as the change above: only one rate line is shown, scaled so 0.2
        // reads as 20%.
        if(equip.shootPre != 0)
        {
            pre.text = "[853cff]射门成功率[-]  [ffff00]" + equip.shootPre * 100 + "%[-]" + (preAttr != string.Empty ? "(" + preAttr + ")" : string.Empty);
        }
        else if (equip.passPre != 0)
        {
            pre.text = "[853cff]传球成功率[-]  [ffff00]" + equip.passPre * 100 + "%[-]" + (preAttr != string.Empty ? "(" + preAttr + ")" : string.Empty); ;
        }
        else if (equip.throughPre != 0)
        {
            pre.text = "[853cff]突破成功率[-]  [ffff00]" + equip.throughPre * 100 + "%[-]" + (preAttr != string.Empty ? "(" + preAttr + ")" : string.Empty); ;
        }
        else if (equip.tacklePre != 0)
        {
            pre.text = "[853cff]铲球成功率[-]  [ffff00]" + equip.tacklePre * 100 + "%[-]" + (preAttr != string.Empty ? "(" + preAttr + ")" : string.Empty); ;
        }
        else if (equip.headOffPre != 0)
        {
            pre.text = "[853cff]拦截成功率[-]  [ffff00]" + equip.headOffPre * 100 + "%[-]" + (preAttr != string.Empty ? "(" + preAttr + ")" : string.Empty); ;
        }
        else if (equip.savePre != 0)
        {
            pre.text = "[853cff]扑救成功率[-]  [ffff00]" + equip.savePre * 100 + "%[-]" + (preAttr != string.Empty ? "(" + preAttr + ")" : string.Empty); ;
        }
        else
        {
            pre.text = "无"; 
        }

        // Storing the reference here makes the next call compare against this draw.
        oldEquip = equip;
    }

    /// <summary>
    /// Set when a request succeeds and cleared, together with hiding the flash, by
    /// flashHandlerFalse 2 s later; while true, both action buttons ignore clicks.
    /// </summary>
    bool isFlash = false;

    void flashHandlerFalse()
    {
        isFlash = false;
        flash.SetActive(false);
    }
    /// <summary>
    /// Leaves the screen through Tools.UISwitchBack, passing this screen's GameObject.
    /// </summary>
    public void backHandle(GameObject go)
    {
        Tools.UISwitchBack(gameObject);
    }
}
