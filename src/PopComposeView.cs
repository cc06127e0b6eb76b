/*
 * Lets the player pick up to four equipment pieces of the same quality as fusion materials.
 * OnEnable loads the role's equipment, empties the four material slots and wires the category
 * tabs. showData then fills the grid with the current category from getData, which always leaves
 * out whatever is already in mEquips. Clicking a grid item moves it into the first free slot and
 * clicking a slot sends it back; each change redraws both the slots (showMaterial) and the grid.
 * Grid items and slots carry their index in their object names, so every handler relies on getData
 * returning the same order showData used to build the grid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 装备合成view
/// </summary>
public class PopComposeView : MonoBehaviour {
    public BagItem bagItem;
    public List<Equip> equips;
    public Transform UIGrid;
    public GameObject _ItemModel;
    public GameObject _eqInfoModel;
    private GameObject curBtn;

    public BagView _BagView;

    /// <summary>
    /// Equipment whose stats setTxt shows in the result panel. Every material change resets it to
    /// null, which blanks that panel.
    /// </summary>
    public Equip equipCompose;//用于合成装备类型

    private UILabel moneyTxt;
    private UILabel useMoneyTxt;
    private int type;

    public UIScrollView ScrollView;
    public UIScrollBar ScrollBar;

    /// <summary>
    /// Fixed list of four slots where null means empty. OnEnable rebuilds it, and itemHandle and
    /// showMaterial assume it has exactly four entries.
    /// </summary>
    public List<Equip> mEquips = new List<Equip>();//存放用于合成的材料的容器
    private GameObject eqFlash;
    private GameObject eqItem;
    /// <summary>
    /// Set to true once the long-press info popup has appeared. itemHandle then ignores the next
    /// click, so a long press does not also pick the item.
    /// </summary>
    private bool isEqShow = false;

    private GameObject composeFlash;


    void Awake() {
        composeFlash = transform.FindChild("quan").gameObject;
    }

    void OnEnable() {
        OpenGuideAction.Show("GuideCompose");

        equips = PlayerData.roleInfo.equips;
        // Cleared before the first getData call so that materials from an earlier opening do not
        // hide equipment from the grid. The four empty slots are added back further down.
        mEquips.Clear();

        for (int i = 0; i < 4; i++) {
            GameObject btn = transform.FindChild("dynamic").FindChild("btn").FindChild("btn" + i).gameObject;
            UIEventListener.Get(btn).onClick = btnHandle;
        }

        // Opens on the first category, in tab order, that has any equipment. If every category is
        // empty, type keeps its previous value.
        if (getData(0).Count > 0)
            type = 0;
        else if (getData(1).Count > 0)
            type = 1;
        else if (getData(2).Count > 0)
            type = 2;
        else if (getData(3).Count > 0)
            type = 3;

        showData(type);

        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = backHandle;

        moneyTxt = transform.FindChild("dynamic").FindChild("moneyTxt").gameObject.GetComponent<UILabel>();
        moneyTxt.text = "现有金币[ffff00]" + PlayerData.roleInfo.money;

        useMoneyTxt = transform.FindChild("dynamic").FindChild("useTxt").gameObject.GetComponent<UILabel>();
        useMoneyTxt.text = "本次合成消耗金币[ffff00]0";

        // Exactly four empty slots, matching material0 to material3 and the fixed four-step loops
        // in itemHandle.
        mEquips.Add(null);
        mEquips.Add(null);
        mEquips.Add(null);
        mEquips.Add(null);

        showMaterial();
        equipCompose = null;
        setTxt();

        GameObject btnCompose = transform.FindChild("dynamic").FindChild("composebtn").gameObject;
        UIEventListener.Get(btnCompose).onClick = composeHandle;

        ScrollBar.value = 0.01f;
    }

    //合成处理
    private void composeHandle(GameObject b) {
    }

    //取消延迟动画
    private void flashHandlerFalse() {
        //把合成光圈禁用掉
        composeFlash.SetActive(false);
    }

    /// <summary>
    /// Closes the view and hands control back to the bag view. CancelInvoke also stops a pending
    /// info popup. The shared back button, which OnEnable pointed at this view, is bound again to
    /// the bag's own handler.
    /// </summary>
    private void backHandle(GameObject b) {
        //取消延迟动画
        CancelInvoke();
        //把合成光圈禁用掉
        composeFlash.SetActive(false);

        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = _BagView.backHandle;
        NGUITools.SetActive(_BagView._Content, true);
        NGUITools.SetActive(gameObject, false);
        _BagView.setCollider(true);
    }

    /// <summary>
    /// Highlights tab pos, turns off the previous tab's highlight, and rebuilds the grid from
    /// getData(pos). Cells are filled in reverse because count starts at the last index. With six
    /// items, item0 gets count 5, so x = 124 + 157 * 1 = 281 and y = -2 - 160 * 1 = -162. The last
    /// item, item5, lands at x 124, y -2. Names keep the list index, not the cell.
    /// </summary>
    private void showData(int pos) {
        if (curBtn != null) {
            UISprite sp = curBtn.transform.FindChild("ef").gameObject.GetComponent<UISprite>();
            sp.enabled = false;
            UILabel label = curBtn.transform.FindChild("ef").FindChild("txt").gameObject.GetComponent<UILabel>();
            label.enabled = false;
        }
        curBtn = transform.FindChild("dynamic").FindChild("btn").FindChild("btn" + pos).gameObject;
        UISprite spr = curBtn.transform.FindChild("ef").gameObject.GetComponent<UISprite>();
        spr.enabled = true;
        UILabel la = curBtn.transform.FindChild("ef").FindChild("txt").gameObject.GetComponent<UILabel>();
        la.enabled = true;

        ExtString.clear(UIGrid);

        List<Equip> tempEquips = getData(pos);

        int ww = 157;
        int hh = -160;

        int paddingX = 124;
        int paddingY = -2;

        int count = tempEquips.Count - 1;
        int index = 0;
        foreach (Equip eq in tempEquips) {
            int x = paddingX + ww * (count % 4);
            // count / 4 is already integer division, so each row sits 160 lower than the one
            // before.
            float y = paddingY + hh * Mathf.Floor(count / 4);

            GameObject go = Instantiate(_ItemModel) as GameObject;
            go.transform.parent = UIGrid;
            go.transform.localPosition = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.name = "item" + index;
            UISprite underSp = go.GetComponent<UISprite>();

            UILabel nameTxt = go.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();

            EquipConf eqConf = PlayerData.dataConfig.Equips[eq.tid.ToString()];
            underSp.spriteName = eqConf.resID;
            nameTxt.text = Tools.QColor(int.Parse(eqConf.quality), 0) + eqConf.name;

            UIEventListener.Get(go).onClick = itemHandle;
            UIEventListener.Get(go).onPress = itemPressHandle;

            index++;
            count--;
        }
    }

    /// <summary>
    /// A press starts a 0.3-second timer for the info popup. Releasing before the timer fires
    /// cancels it; releasing after it fired destroys the popup. A new press is ignored while a
    /// popup still exists.
    /// </summary>
    private void itemPressHandle(GameObject go, bool b) {
        if (b) {
            if (eqFlash != null) {
                return;
            }
            eqItem = go;
            Invoke("startEqInfo", 0.3f);
            isEqShow = false;
        } else {
            if (isEqShow) {
                Destroy(eqFlash);
            } else {
                CancelInvoke("startEqInfo");
            }
        }
    }

    /// <summary>
    /// Places the info popup beside the pressed item. It uses the item's grid position, adjusted by
    /// the local y of the grid's grandparent so the popup follows the scrolled content. It then
    /// fills the popup with the equipment that the item's name points to.
    /// </summary>
    private void startEqInfo() {
        isEqShow = true;
        float pox = eqItem.transform.localPosition.x - 190;
        float poy = eqItem.transform.localPosition.y - (-172 - eqItem.transform.parent.parent.localPosition.y) + 80;

        eqFlash = Instantiate(_eqInfoModel) as GameObject;
        eqFlash.transform.parent = this.transform;
        eqFlash.transform.localPosition = new Vector3(pox, poy, 0);
        eqFlash.transform.localScale = new Vector3(1, 1, 1);
        eqFlash.name = "eqFlash";

        // "item" is four characters long, so "item3" gives index 3 into the current category list.
        int ind = int.Parse(eqItem.name.Substring(4));
        Equip tempEq = getData(type)[ind];
        eqFlash.GetComponent<EquipInfoPop>().initData(tempEq);
    }

    /// <summary>
    /// 显示选中的材料属性
    /// </summary>
    private void setTxt() {
        UISprite equipImg = transform.FindChild("dynamic").FindChild("material").gameObject.GetComponent<UISprite>();
        Transform proTxt = transform.FindChild("dynamic").FindChild("propTxt");

        UILabel strength = proTxt.FindChild("strength").gameObject.GetComponent<UILabel>();
        UILabel shoot = proTxt.FindChild("shoot").gameObject.GetComponent<UILabel>();
        UILabel through = proTxt.FindChild("through").gameObject.GetComponent<UILabel>();
        UILabel pass = proTxt.FindChild("pass").gameObject.GetComponent<UILabel>();
        UILabel defen = proTxt.FindChild("defen").gameObject.GetComponent<UILabel>();
        UILabel save = proTxt.FindChild("save").gameObject.GetComponent<UILabel>();

        UILabel pre = proTxt.FindChild("pre").gameObject.GetComponent<UILabel>();

        // With no result chosen, every stat and the picture are blanked.
        if (equipCompose == null) {
            strength.text = string.Empty;
            shoot.text = string.Empty;
            through.text = string.Empty;
            pass.text = string.Empty;
            defen.text = string.Empty;
            save.text = string.Empty;
            pre.text = string.Empty;

            equipImg.spriteName = string.Empty;
        } else {
            equipImg.enabled = true;

            EquipConf eqConf = PlayerData.dataConfig.Equips[equipCompose.tid.ToString()];
            equipImg.spriteName = eqConf.resID;
            strength.text = equipCompose.strength.ToString();
            shoot.text = equipCompose.shoot.ToString();
            through.text = equipCompose.through.ToString();
            pass.text = equipCompose.pass.ToString();
            defen.text = equipCompose.defen.ToString();
            save.text = equipCompose.save.ToString();

            // Only the first nonzero rate is shown, checked in this order: shoot, pass,
            // breakthrough, tackle, intercept, save. The stored fraction is multiplied by 100, so
            // 0.15 reads as 15%.
            if (equipCompose.shootPre != 0) {
                pre.text = "射门成功率  [ffff00]" + equipCompose.shootPre*100 + "%";
            } else if (equipCompose.passPre != 0) {
                pre.text = "传球成功率  [ffff00]" + equipCompose.passPre*100 + "%";
            } else if (equipCompose.throughPre != 0) {
                pre.text = "突破成功率  [ffff00]" + equipCompose.throughPre*100 + "%";
            } else if (equipCompose.tacklePre != 0) {
                pre.text = "铲球成功率  [ffff00]" + equipCompose.tacklePre*100 + "%";
            } else if (equipCompose.headOffPre != 0) {
                pre.text = "拦截成功率  [ffff00]" + equipCompose.headOffPre*100 + "%";
            } else if (equipCompose.savePre != 0) {
                pre.text = "扑救成功率  [ffff00]" + equipCompose.savePre*100 + "%";
            } else {
                pre.text = "无";
            }
        }
    }

    //点击装备加入合成
    private void itemHandle(GameObject b) {
        // Swallows the click that ends a long press after the info popup was shown, and clears the
        // flag for the next click.
        if (isEqShow) {
            isEqShow = false;
            return;
        }
        int index = int.Parse(b.name.Substring(4));
        Equip equip = getData(type)[index];

        // Holds the quality of the first filled slot, which every selected material must share. If
        // it stays empty, all slots are empty, and this item sets the displayed cost instead; for
        // example, quality "2" shows 4000.
        string firstQuality = string.Empty;
        for (int i = 0; i < 4; i++) {
            if (mEquips[i] != null) {
                firstQuality = PlayerData.dataConfig.Equips[mEquips[i].tid.ToString()].quality;
                break;
            }
        }
        if (firstQuality != string.Empty) {
            if (PlayerData.dataConfig.Equips[equip.tid.ToString()].quality != firstQuality) {
                Toast.Show("材料品质不同哦,需要同等品质材料才能合成!");
                return;
            }
        } else {
            useMoneyTxt.text = "本次合成消耗金币[ffff00]" + getUseMoney(PlayerData.dataConfig.Equips[equip.tid.ToString()].quality);
        }

        bool flag = false;

        // Puts the item in the first empty slot. If all four slots are filled, the item is refused
        // with a toast.
        for (int i = 0; i < 4; i++) {
            if (mEquips[i] == null) {
                mEquips[i] = equip;
                flag = true;
                break;
            }
        }

        // Redrawing the grid drops the chosen item from it, because getData excludes anything in
        // mEquips.
        if (flag) {
            showMaterial();
            showData(type);
            equipCompose = null;
            setTxt();
        } else {
            Toast.Show("材料已足够,请点击合成吧!");
        }
    }

    /// <summary>
    /// Maps a config quality string to the gold a fusion costs: "1" gives 800, "2" 4000, "3" 20000,
    /// "4" 100000 and "5" 800. Any other value gives 0.
    /// </summary>
    private int getUseMoney(string pos) {
        int money = 0;
        switch (pos) {
            case "1":
                money = 800;
                break;
            case "2":
                money = 4000;
                break;
            case "3":
                money = 20000;
                break;
            case "4":
                money = 100000;
                break;
            case "5":
                money = 800;
                break;
        }
        return money;
    }

    /// <summary>
    /// Shows each slot's icon for material0 to material3 and hides empty ones. A click listener is
    /// bound to a slot once it is filled.
    /// </summary>
    private void showMaterial() {
        int k = 0;
        foreach (Equip item in mEquips) {
            GameObject material = transform.FindChild("dynamic").FindChild("material" + k).gameObject;
            UISprite matSp = material.GetComponent<UISprite>();
            if (item != null) {
                EquipConf eqConf = PlayerData.dataConfig.Equips[item.tid.ToString()];
                matSp.spriteName = eqConf.resID;
                matSp.enabled = true;
                UIEventListener.Get(material).onClick = materialHandle;
            } else {
                matSp.enabled = false;
            }
            k++;
        }
    }

    private void materialHandle(GameObject b) {
        // "material" is eight characters long, so "material2" gives slot 2. Clearing the slot and
        // redrawing the grid returns that equipment to the list.
        int index = int.Parse(b.name.Substring(8));
        if (mEquips.Count > index) {
            UISprite sps = b.GetComponent<UISprite>();
            sps.enabled = false;
            mEquips[index] = null;
        }
        showMaterial();
        showData(type);
    }

    /// <summary>
    /// "btn" is three characters long, so "btn2" gives tab 2. The view switches only if that
    /// category has equipment; otherwise a toast says none has been obtained yet.
    /// </summary>
    private void btnHandle(GameObject b) {
        int index = int.Parse(b.name.Substring(3));
        if (getData(index).Count > 0) {
            type = index;
            showData(type);
            ScrollBar.value = 0.01f;
        } else {
            Toast.Show("还没获得此类装备");
        }
    }

    /// <summary>
    /// Returns a new list of the role's equipment whose config type matches category pos (0 wrist
    /// guards, 1 shirts, 2 boots, 3 shin guards). The order follows the role's equipment list, and
    /// the item names built by showData depend on that order.
    /// </summary>
    private List<Equip> getData(int pos) {
        List<Equip> temp = new List<Equip>();

        string TequipType = string.Empty;
        switch (pos) {
            case 0:
                TequipType = "护腕类";
                break;
            case 1:
                TequipType = "球衫类";
                break;
            case 2:
                TequipType = "球鞋类";
                break;
            case 3:
                TequipType = "护腿类";
                break;
        }
        IEnumerable<Equip> tempData = equips.Where(n => PlayerData.dataConfig.Equips[n.tid.ToString()].type == TequipType);
        if (tempData.Any()) {
            temp = tempData.ToList();
        }

        // Each slot removes at most one matching entry, so equipment picked as material disappears
        // from the grid until its slot is cleared.
        foreach (Equip item in mEquips)
        {
            temp.Remove(item);
        }

        return temp;
    }
}
