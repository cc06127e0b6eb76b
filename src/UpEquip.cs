/*
 * Drives an equipment screen for one player chosen in ChangePlayerView. It lists the owned,
 * unequipped items of one of five slot categories in a grid, shows the player's equipped items,
 * stats and 3D model, and equips or unequips items through server requests. OnEnable picks the
 * player and the first non-empty category, then showData builds the grid and auto-selects its
 * first item through itemHandle, which sets curPos and refreshes setTxt. The shared upBtn switches
 * between equip mode (upBtnHandle, then upHandle) and unequip mode (downHandle), depending on
 * whether a grid item or an equipped slot was last clicked, as tracked by curItemMc and
 * eqSelfItem. After each server response the callback re-reads the player from
 * PlayerData.roleInfo, adjusts the inventory list and redraws grid, slots, stats and fight points,
 * while holding a press for 0.3 seconds opens an info popup that is destroyed on release.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class UpEquip : MonoBehaviour
{
    /// <summary>
    /// Index of the category shown in the grid: 0 huwan, 1 qiushan, 2 qiuxie, 3 hutui, 4 teshu, the
    /// same mapping used by getData and getPlayerE. It is kept across enables, so if every category
    /// is empty OnEnable reuses the last value.
    /// </summary>
    private int type;
    public Transform UIGrid;
    /// <summary>
    /// Tab button currently highlighted by showData; its ef sprite and label are switched off
    /// before the next tab is lit.
    /// </summary>
    private GameObject curBtn;

    private GameObject upBtn;
    private GameObject upgradeBtn;
    private GameObject downMask;
    /// <summary>
    /// Set while the slot highlight mode of downBtnHandle is open, so a second call returns early;
    /// cleared by downMaskHandle.
    /// </summary>
    private bool isDown;

    /// <summary>
    /// Grid item whose ef highlight is on; itemHandle moves the highlight, and downEquipBtnHandle
    /// turns it off without clearing this reference.
    /// </summary>
    private GameObject curItemMc;
    public GameObject _ItemModel;
    /// <summary>
    /// Popup prefab for items whose config names no equipment set; _eqInfoSuitModel is used for
    /// items that belong to a set.
    /// </summary>
    public GameObject _eqInfoModel;
    public GameObject _eqInfoSuitModel;
    public List<Equip> equips;

    /// <summary>
    /// Index into getData(type) of the selected grid item, or -1 when none is selected. setTxt
    /// shows stat differences only when it is not -1, while upBtnHandle and upHandle index with it
    /// directly.
    /// </summary>
    private int curPos;
    /// <summary>
    /// Player copy returned by Tools.countEquipPlayer; replaced after each equip or unequip
    /// response by a fresh lookup in PlayerData.roleInfo.players.
    /// </summary>
    private Players player;

    public ChangePlayerView _ChangePlayerView;
    private UILabel fightPointTxt;
    private UIScrollView ScrollView;

    /// <summary>
    /// Main/Player panel; backHandle deactivates it when leaving this screen.
    /// </summary>
    private GameObject goPa;

    public EquipPopView _EquipPopView;

    public GameObject _PlayerModel;

    [HideInInspector]
    public Transform _PlayerShow;

    [HideInInspector]
    public GameObject playerItem;
    /// <summary>
    /// Info popup currently open, created by startEqInfo and destroyed on release in
    /// itemPressHandle.
    /// </summary>
    private GameObject eqFlash;


    /// <summary>
    /// Grid item or slot that started the current press; startEqInfo reads its name and position.
    /// </summary>
    private GameObject eqItem;
    /// <summary>
    /// Equipped slot sprite chosen for unequipping; while it is non-null, upBtn is in unequip mode
    /// with downHandle attached.
    /// </summary>
    private GameObject eqSelfItem;
    /// <summary>
    /// True once startEqInfo has run for the current press, telling the release branch to destroy
    /// the popup instead of cancelling the pending Invoke.
    /// </summary>
    private bool isEqShow;

    /// <summary>
    /// Equip shown by the info popup and handed to EquipUpgradView by upgradeBtnHandle; set on
    /// press and by itemHandle, and never cleared.
    /// </summary>
    private Equip popData;

    /// <summary>
    /// Caches the Main/Player panel and the nodes under this object's dynamic child once; OnEnable
    /// looks up the rest on every activation.
    /// </summary>
    void Awake() {

        goPa = GameObject.Find("Main").transform.FindChild("Player").gameObject;

        upBtn = this.transform.FindChild("dynamic").FindChild("upBtn").gameObject;

        upgradeBtn = this.transform.FindChild("dynamic").FindChild("upgradeBtn").gameObject;

        downMask = this.transform.FindChild("dynamic").FindChild("Mask").gameObject;

        _PlayerShow = this.transform.FindChild("Camera/PlayerShow");

    }

    /// <summary>
    /// Runs each time the screen is shown, so all view state is rebuilt from PlayerData. Handlers
    /// are assigned with =, so repeated enables replace them rather than stack them.
    /// </summary>
    void OnEnable()
    {
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();

        // Clears any selection left from a previous visit before showData auto-selects the first
        // item.
        curPos = -1;

        this.equips = PlayerData.roleInfo.equips;

        // First throws if no player in roleInfo has the id of the card selected in
        // ChangePlayerView.
        player = PlayerData.roleInfo.players.Where(n => n.id == _ChangePlayerView._selectCard.players.id).First();
        player = Tools.countEquipPlayer(player, false);

        PlayerData.countAbility(player,string.Empty);

        GameObject backBtn = GameObject.Find("back");


        UIEventListener.Get(backBtn).onClick = backHandle;


        GameObject btn1 = this.transform.FindChild("dynamic").FindChild("pageBtn").FindChild("btn1").gameObject;
        GameObject btn2 = this.transform.FindChild("dynamic").FindChild("pageBtn").FindChild("btn2").gameObject;

        UIEventListener.Get(btn1).onClick = btn1Handle;
        UIEventListener.Get(btn2).onClick = btn2Handle;




        // Wires the five category tabs btn0 to btn4. btnHandle reads the digit after "btn" from
        // the clicked object's name, so these names must keep that form.
        for (int i = 0; i < 5; i++)
        {
            GameObject btn = this.transform.FindChild("dynamic").FindChild("btn").FindChild("btn" + i).gameObject;
            UIEventListener.Get(btn).onClick = btnHandle;
        }

        // Chooses the first category, in order 0 to 4, that has items. When all are empty, type
        // keeps its earlier value and showData falls into its empty-list branch.
        if (getData(0).Count > 0)
        {
            type = 0;
        }
        else if (getData(1).Count > 0)
        {
            type = 1;
        }
        else if (getData(2).Count > 0)
        {
            type = 2;
        }
        else if (getData(3).Count > 0)
        {
            type = 3;
        }else if (getData(4).Count > 0)
        {
            type = 4;
        }

        showData(type);
        UIEventListener.Get(upBtn).onClick = upBtnHandle;
        UIEventListener.Get(upgradeBtn).onClick = upgradeBtnHandle;

        UIEventListener.Get(downMask).onClick = downMaskHandle;


        // Redraws the six stat labels for whatever curPos showData left behind.
        setTxt();

        Transform leftItem = this.transform.FindChild("dynamic").FindChild("leftItem");
        UILabel nameTxt = leftItem.FindChild("nameTxt").gameObject.GetComponent<UILabel>();
        fightPointTxt = leftItem.FindChild("info").FindChild("fightPointTxt").gameObject.GetComponent<UILabel>();
        UILabel levelTxt = leftItem.FindChild("info").FindChild("levelTxt").gameObject.GetComponent<UILabel>();
        // Quality is parsed as an integer for Tools.QColor, whose result is prefixed to the name;
        // a non-numeric quality throws here.
        nameTxt.text = Tools.QColor(int.Parse(player.quality), 0) + player.name;
        fightPointTxt.text = player.ability.ToString();
        levelTxt.text = "LV." + player.level;


        ExpCom expCom = leftItem.FindChild("info").FindChild("exp").gameObject.GetComponent<ExpCom>();
        expCom.SetExp(player);

        StarDrive stars = leftItem.FindChild("Star").gameObject.GetComponent<StarDrive>();

        stars.SetStar(player.star);

        // showEquip attaches the slot handlers and showPlayer rebuilds the 3D model; both rely on
        // player being set above.
        showEquip();
        showPlayer();

        isDown = false;
    }

    /// <summary>
    /// Hands the equip last pressed or selected (popData) to EquipUpgradView through its static
    /// field, then switches to the EquipUpgrad screen, so popData must already be set.
    /// </summary>
    void upgradeBtnHandle(GameObject b)
    {
        EquipUpgradView.equip = popData;

        Tools.UISwitch(this.gameObject, "EquipUpgrad", "Main");
    }


    /// <summary>
    /// Closes the mode opened by downBtnHandle: it clears isDown, re-enables the grid colliders,
    /// and hides the mask and the four slot highlights. downHandle's response also calls it with
    /// null, since the argument is never read.
    /// </summary>
    void downMaskHandle(GameObject b)
    {
        isDown = false;

        setCollider(true);

        NGUITools.SetActive(downMask,false);
        Transform equip = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("equip");
        GameObject huwanG = equip.FindChild("huwanG").gameObject;
        GameObject qiushanG = equip.FindChild("qiushanG").gameObject;
        GameObject hutuiG = equip.FindChild("hutuiG").gameObject;
        GameObject qiuxieG = equip.FindChild("qiuxieG").gameObject;
        
        NGUITools.SetActive(huwanG, false);
        NGUITools.SetActive(qiushanG, false);
        NGUITools.SetActive(hutuiG, false);
        NGUITools.SetActive(qiuxieG, false);
    }

    /// <summary>
    /// Opens a mode that highlights every occupied slot among huwan, qiushan, hutui and qiuxie,
    /// with teshu not included, and disables grid item colliders so that only the slots react.
    /// </summary>
    void downBtnHandle(GameObject b)
    {
        if (isDown == true) return;

        setCollider(false);

        isDown = true;

       

        bool flag = false;
        

        Transform equip = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("equip");
        GameObject huwanG = equip.FindChild("huwanG").gameObject;
        GameObject qiushanG = equip.FindChild("qiushanG").gameObject;
        GameObject hutuiG = equip.FindChild("hutuiG").gameObject;
        GameObject qiuxieG = equip.FindChild("qiuxieG").gameObject;

        
        if (player.huwan.tid != 0)
        {
            flag = true;
            NGUITools.SetActive(huwanG, true);
        }
        if (player.qiushan.tid != 0)
        {
            flag = true;
            NGUITools.SetActive(qiushanG, true);
        }
        if (player.hutui.tid != 0)
        {
            flag = true;
            NGUITools.SetActive(hutuiG, true);
        }
        if (player.qiuxie.tid != 0)
        {
            flag = true;
            NGUITools.SetActive(qiuxieG, true);
        }

        // No slot is occupied: a toast is shown and the flag and colliders are restored, leaving
        // the screen as it was.
        if (!flag)
        {

            Toast.Show("没有穿装备!");
            isDown = false;

            setCollider(true);
        }
        else
        {

            // The mask covers the rest of the screen; clicking it runs downMaskHandle.
            NGUITools.SetActive(downMask, true);

            UILabel infoTxt = this.transform.FindChild("dynamic").FindChild("infoTxt").GetComponent<UILabel>();

            infoTxt.text = string.Empty;
        }
    }

    /// <summary>
    /// Click handler for the four non-teshu slot sprites, wired in showEquip and also called by
    /// showData when a category is empty. It puts upBtn into unequip mode for the slot named
    /// b.name.
    /// </summary>
    void downEquipBtnHandle(GameObject b)
    {

        // Turns off the highlight of the previously chosen slot; each highlight object is found by
        // the slot name plus "G", e.g. huwan gives huwanG.
        if (eqSelfItem != null)
        {

            string mName = eqSelfItem.name;
            Transform equip = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("equip");
            GameObject mG = equip.FindChild(mName + "G").gameObject;
            mG.SetActive(false);
        }

        eqSelfItem = b;

        string name = b.name;
        Transform _equip = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("equip");
        GameObject _G = _equip.FindChild(name + "G").gameObject;
        _G.SetActive(true);
        
        // From here upBtn sends a down request; itemHandle restores upBtnHandle and the label when
        // a grid item is picked again.
        UIEventListener.Get(upBtn).onClick = downHandle;

        this.transform.FindChild("dynamic/upBtn/Label").GetComponent<UILabel>().text = "卸下";

        // With no grid item selected, setTxt writes the plain stats without differences.
        curPos = -1;

        setTxt();
        NGUITools.SetActive(upBtn,true);

        // Clears the grid selection highlight but keeps curItemMc, so itemHandle can still switch
        // it off later.
        if (curItemMc != null) {

            GameObject ef = curItemMc.transform.FindChild("ef").gameObject;
            NGUITools.SetActive(ef, false);
        }
    }

    /// <summary>
    /// Sends a single downEquip request for the slot named by eqSelfItem, which must be set. If the
    /// name matches no slot, id stays empty and the blank Equip created here is what gets added to
    /// the inventory on success.
    /// </summary>
    void downHandle(GameObject b)
    {
        string id = string.Empty;
        Equip equipTemp = new Equip();
        if (eqSelfItem.name == "teshu")
        {
            id = player.teshu.id;
            equipTemp = player.teshu;
        }
        else if (eqSelfItem.name == "huwan")
        {
            id = player.huwan.id;
            equipTemp = player.huwan;
        }
        else if (eqSelfItem.name == "qiushan")
        {
            id = player.qiushan.id;
            equipTemp = player.qiushan;
        }
        else if (eqSelfItem.name == "hutui")
        {
            id = player.hutui.id;
            equipTemp = player.hutui;
        }
        else if (eqSelfItem.name == "qiuxie")
        {
            id = player.qiuxie.id;
            equipTemp = player.qiuxie;
        }
        DownEquipReq downEquipReq = new DownEquipReq();
        downEquipReq.name = "downEquip";
        downEquipReq.player = player.id;
        downEquipReq.id = id;
        List<object> listdata = new List<object>() { downEquipReq };

        // Runs after the server replies; it re-reads the player from roleInfo rather than editing
        // player directly.
        NetWorkBase.NetWorkFunc.Req(listdata, (Response data) =>
        {
            Players playerTemp = PlayerData.roleInfo.players.Where(n => n.id == this.player.id).First();
            player = Tools.countEquipPlayer(playerTemp, false);
            // Puts the removed item back into the inventory list before showData rebuilds the grid
            // through getData.
            PlayerData.roleInfo.equips.Add(equipTemp);

            showData(type);
            PlayerData.countAbility(this.player,string.Empty);
            fightPointTxt.text = player.ability.ToString();
            showEquip();
            setTxt();

            PlayerData.calculateFightPoint();

            // Leaves any slot highlight mode opened by downBtnHandle.
            downMaskHandle(null);

            // Each successful unequip lowers the count of the item returned by
            // PlayerData.getItem(72) by one, and removes that entry from roleInfo.items once the
            // count reaches 0.
            Item item=PlayerData.getItem(72);
            item.num--;
            if (item.num == 0)
            {
                PlayerData.roleInfo.items.Remove(item);
            }


        }, false, true);
    }

    /// <summary>
    /// Rebuilds the 3D preview. The old instance is destroyed, a new copy of _PlayerModel is placed
    /// at the local origin of _PlayerShow with unit scale, and it is given the player's look and
    /// the role's shirt logo.
    /// </summary>
    void showPlayer()
    {
        if (playerItem != null)
        {
            GameObject.Destroy(playerItem);
        }

        playerItem = GameObject.Instantiate(_PlayerModel) as GameObject;
        playerItem.transform.parent = _PlayerShow;

        playerItem.transform.localPosition = new Vector3(0f, 0f, 0f);
        playerItem.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        playerItem.transform.localScale = new Vector3(1f, 1f, 1f);


        playerItem.GetComponent<PersonLooks>()
            .SetPlayer(PlayerData.getPlayersLook(this.player));

        playerItem.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);
    }



    /// <summary>
    /// Redraws the five slot sprites from player. An occupied slot (tid not 0) shows its configured
    /// sprite and gets a press handler for the info popup. The four non-teshu slots also get the
    /// unequip click handler, a level badge (name plus "L") with a suit marker, and a set-effect
    /// marker (name plus "E") set from Tools.isSuitEquipEffect.
    /// </summary>
    void showEquip()
    {
        Transform equip = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("equip");

        UISprite teshu = equip.FindChild("teshu").gameObject.GetComponent<UISprite>();
        UISprite huwan = equip.FindChild("huwan").gameObject.GetComponent<UISprite>();
        UISprite qiushan = equip.FindChild("qiushan").gameObject.GetComponent<UISprite>();
        UISprite hutui = equip.FindChild("hutui").gameObject.GetComponent<UISprite>();
        UISprite qiuxie = equip.FindChild("qiuxie").gameObject.GetComponent<UISprite>();

        if (player.teshu.tid != 0)
        {
            teshu.enabled = true;
            // The config table is keyed by tid converted to a string.
            EquipConf config=PlayerData.dataConfig.Equips[player.teshu.tid.ToString()];
            teshu.spriteName = config.resID;
            UIEventListener.Get(teshu.gameObject).onPress = itemPressHandle;
        }
        else
        {
            UIEventListener.Get(teshu.gameObject).onPress = null;
            teshu.enabled = false;
        }


        if (player.huwan.tid != 0)
        {
            huwan.enabled = true;
            EquipConf config = PlayerData.dataConfig.Equips[player.huwan.tid.ToString()];
            huwan.spriteName = config.resID;

            UIEventListener.Get(huwan.gameObject).onPress = itemPressHandle;
            UIEventListener.Get(huwan.gameObject).onClick = downEquipBtnHandle;

            equip.FindChild("huwanL").gameObject.SetActive(true);
            equip.FindChild("huwanE").gameObject.SetActive(Tools.isSuitEquipEffect(player, player.huwan));

            Equip equipData = player.huwan;
            GameObject huwanL = equip.FindChild("huwanL").gameObject;
            GameObject suit = huwanL.transform.FindChild("suit").gameObject;
            UISprite num0 = huwanL.transform.FindChild("level/num0").GetComponent<UISprite>();
            UISprite num1 = huwanL.transform.FindChild("level/num1").GetComponent<UISprite>();


            // The suit marker shows only when the item's config names an equipment set.
            if (config.equipmentSet == string.Empty)
            {
                suit.SetActive(false);
            }
            else
            {
                suit.SetActive(true);
            }
            // Levels are drawn with two digit sprites. Above 9, the tens sprite shows "1" and the
            // ones sprite shows level - 10, so level 13 gives "1" and "3"; at 9 or below only one
            // digit is shown.
            if (equipData.level > 9)
            {
                num0.spriteName=(equipData.level-10).ToString();
                num1.spriteName="1";
                num1.gameObject.SetActive(true);
            }
            else
            {
                num0.spriteName = equipData.level.ToString();
                num1.gameObject.SetActive(false);
            }
        }
        else
        {
            // Empty slot: the badge and set marker are hidden and the press handler is removed, so
            // no popup opens.
            equip.FindChild("huwanE").gameObject.SetActive(false);
            UIEventListener.Get(huwan.gameObject).onPress = null;
            huwan.enabled = false;
            equip.FindChild("huwanL").gameObject.SetActive(false);
        }


        // Same steps as the huwan slot, applied to qiushan.
        if (player.qiushan.tid != 0)
        {
            qiushan.enabled = true;
            EquipConf config = PlayerData.dataConfig.Equips[player.qiushan.tid.ToString()];

            qiushan.spriteName = config.resID;

            UIEventListener.Get(qiushan.gameObject).onPress = itemPressHandle;
            UIEventListener.Get(qiushan.gameObject).onClick = downEquipBtnHandle;

            equip.FindChild("qiushanL").gameObject.SetActive(true);
            equip.FindChild("qiushanE").gameObject.SetActive(Tools.isSuitEquipEffect(player, player.qiushan));

            Equip equipData = player.qiushan;
            GameObject qiushanL = equip.FindChild("qiushanL").gameObject;
            GameObject suit = qiushanL.transform.FindChild("suit").gameObject;
            UISprite num0 = qiushanL.transform.FindChild("level/num0").GetComponent<UISprite>();
            UISprite num1 = qiushanL.transform.FindChild("level/num1").GetComponent<UISprite>();


            if (config.equipmentSet == string.Empty)
            {
                suit.SetActive(false);
            }
            else
            {
                suit.SetActive(true);
            }
            if (equipData.level > 9)
            {
                num0.spriteName = (equipData.level - 10).ToString();
                num1.spriteName = "1";
                num1.gameObject.SetActive(true);
            }
            else
            {
                num0.spriteName = equipData.level.ToString();
                num1.gameObject.SetActive(false);
            }
        }
        else
        {
            equip.FindChild("qiushanE").gameObject.SetActive(false);
            UIEventListener.Get(qiushan.gameObject).onPress = null;
            qiushan.enabled = false;
            equip.FindChild("qiushanL").gameObject.SetActive(false);
        }


        // Same steps as the huwan slot, applied to hutui.
        if (player.hutui.tid != 0)
        {
            hutui.enabled = true;
            EquipConf config = PlayerData.dataConfig.Equips[player.hutui.tid.ToString()];
            hutui.spriteName = config.resID;

            UIEventListener.Get(hutui.gameObject).onPress = itemPressHandle;
            UIEventListener.Get(hutui.gameObject).onClick = downEquipBtnHandle;

            equip.FindChild("hutuiL").gameObject.SetActive(true);
            equip.FindChild("hutuiE").gameObject.SetActive(Tools.isSuitEquipEffect(player, player.hutui));
            Equip equipData = player.hutui;
            GameObject hutuiL = equip.FindChild("hutuiL").gameObject;
            GameObject suit = hutuiL.transform.FindChild("suit").gameObject;
            UISprite num0 = hutuiL.transform.FindChild("level/num0").GetComponent<UISprite>();
            UISprite num1 = hutuiL.transform.FindChild("level/num1").GetComponent<UISprite>();


            if (config.equipmentSet == string.Empty)
            {
                suit.SetActive(false);
            }
            else
            {
                suit.SetActive(true);
            }
            if (equipData.level > 9)
            {
                num0.spriteName = (equipData.level - 10).ToString();
                num1.spriteName = "1";
                num1.gameObject.SetActive(true);
            }
            else
            {
                num0.spriteName = equipData.level.ToString();
                num1.gameObject.SetActive(false);
            }
        }
        else
        {
            equip.FindChild("hutuiE").gameObject.SetActive(false);
            UIEventListener.Get(hutui.gameObject).onPress = null;
            hutui.enabled = false;
            equip.FindChild("hutuiL").gameObject.SetActive(false);
        }


        // Same steps as the huwan slot, applied to qiuxie.
        if (player.qiuxie.tid != 0)
        {
            qiuxie.enabled = true;
            EquipConf config = PlayerData.dataConfig.Equips[player.qiuxie.tid.ToString()];
            qiuxie.spriteName = config.resID;

            UIEventListener.Get(qiuxie.gameObject).onPress = itemPressHandle;
            UIEventListener.Get(qiuxie.gameObject).onClick = downEquipBtnHandle;

            equip.FindChild("qiuxieL").gameObject.SetActive(true);
            equip.FindChild("qiuxieE").gameObject.SetActive(Tools.isSuitEquipEffect(player, player.qiuxie));

            Equip equipData = player.qiuxie;
            GameObject qiuxieL = equip.FindChild("qiuxieL").gameObject;
            GameObject suit = qiuxieL.transform.FindChild("suit").gameObject;
            UISprite num0 = qiuxieL.transform.FindChild("level/num0").GetComponent<UISprite>();
            UISprite num1 = qiuxieL.transform.FindChild("level/num1").GetComponent<UISprite>();


            if (config.equipmentSet == string.Empty)
            {
                suit.SetActive(false);
            }
            else
            {
                suit.SetActive(true);
            }
            if (equipData.level > 9)
            {
                num0.spriteName = (equipData.level - 10).ToString();
                num1.spriteName = "1";
                num1.gameObject.SetActive(true);
            }
            else
            {
                num0.spriteName = equipData.level.ToString();
                num1.gameObject.SetActive(false);
            }
        }
        else
        {
            equip.FindChild("qiuxieE").gameObject.SetActive(false);
            UIEventListener.Get(qiuxie.gameObject).onPress = null;
            qiuxie.enabled = false;
            equip.FindChild("qiuxieL").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the six stat labels as the player's value, followed by a difference when a grid item
    /// is selected: the selected item's stat minus the stat of the item equipped in the same slot.
    /// Positive differences are green with a plus sign, negative ones red, and zero adds nothing;
    /// strength 50 with a selected item of 12 and an equipped item of 8 gives "50[00ff00] +4[-]".
    /// </summary>
    void setTxt()
    {


        Transform propTxt = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("propTxt");
        UILabel strength = propTxt.FindChild("strength").gameObject.GetComponent<UILabel>();
        UILabel shoot = propTxt.FindChild("shoot").gameObject.GetComponent<UILabel>();
        UILabel through = propTxt.FindChild("through").gameObject.GetComponent<UILabel>();
        UILabel pass = propTxt.FindChild("pass").gameObject.GetComponent<UILabel>();
        UILabel defen = propTxt.FindChild("defen").gameObject.GetComponent<UILabel>();
        UILabel save = propTxt.FindChild("save").gameObject.GetComponent<UILabel>();
        string strengthTxt = string.Empty;
        string shootTxt = string.Empty;
        string throughTxt = string.Empty;
        string passTxt = string.Empty;
        string defenTxt = string.Empty;
        string saveTxt = string.Empty;

        int a1 = 0;
        int a2 = 0;
        int a3 = 0;
        int a4 = 0;
        int a5 = 0;
        int a6 = 0;

        if (curPos != -1)
        {
            // Uses the same type and curPos as the grid, so curPos must be a valid index into
            // getData(type).
            Equip equip = getData(type)[curPos];

            Equip playerE = getPlayerE(type);

            a1 = equip.strength;
            a2 = equip.shoot;
            a3 = equip.through;
            a4 = equip.pass;
            a5 = equip.defen;
            a6 = equip.save;

            // Subtracting the equipped item's stats makes the label show the change a swap would
            // bring.
            if (playerE != null)
            {
                a1 = a1 - playerE.strength;
                a2 = a2 - playerE.shoot;
                a3 = a3 - playerE.through;
                a4 = a4 - playerE.pass;
                a5 = a5 - playerE.defen;
                a6 = a6 - playerE.save;
            }


            // [00ff00] and [ff0000] are NGUI colour tags, each closed by [-].
            if (a1 != 0)
            {
                if (a1 > 0)
                {
                    strengthTxt = "[00ff00] +" + a1 + "[-]";
                }
                else
                {
                    strengthTxt = "[ff0000] " + a1 + "[-]";
                }
            }
            if (a2 != 0)
            {
                if (a2 > 0)
                {
                    shootTxt = "[00ff00] +" + a2 + "[-]";
                }
                else
                {
                    shootTxt = "[ff0000] " + a2 + "[-]";
                }
            }
            if (a3 != 0)
            {
                if (a3 > 0)
                {
                    throughTxt = "[00ff00] +" + a3 + "[-]";
                }
                else
                {
                    throughTxt = "[ff0000] " + a3 + "[-]";
                }
            }
            if (a4 != 0)
            {
                if (a4 > 0)
                {
                    passTxt = "[00ff00] +" + a4 + "[-]";
                }
                else
                {
                    passTxt = "[ff0000] " + a4 + "[-]";
                }
            }
            if (a5 != 0)
            {
                if (a5 > 0)
                {
                    defenTxt = "[00ff00] +" + a5 + "[-]";
                }
                else
                {
                    defenTxt = "[ff0000] " + a5 + "[-]";
                }
            }
            if (a6 != 0)
            {
                if (a6 > 0)
                {
                    saveTxt = "[00ff00] +" + a6 + "[-]";
                }
                else
                {
                    saveTxt = "[ff0000] " + a6 + "[-]";
                }
            }
        }

        strength.text = player.strength.ToString() + strengthTxt;
        shoot.text = player.shoot.ToString() + shootTxt;
        through.text = player.through.ToString() + throughTxt;
        pass.text = player.pass.ToString() + passTxt;
        defen.text = player.defen.ToString() + defenTxt;
        save.text = player.save.ToString() + saveTxt;
    }

    /// <summary>
    /// Equip action for the selected grid item; curPos must not be -1, because both indexes are
    /// used without a check. If the slot already holds an item (tid not 0), grid colliders are
    /// disabled and _EquipPopView shows the old and new items; its callback re-enables the
    /// colliders and equips only when flag is true.
    /// </summary>
    void upBtnHandle(GameObject b)
    {
        Equip playerEquip = getPlayerE(type);
        Equip newEquip = getData(type)[curPos];

        if (playerEquip.tid != 0)
        {
            
            setCollider(false);
            _EquipPopView.setData(playerEquip, newEquip, (bool flag) =>
                {
                    setCollider(true);
                    if (flag) {
                        upHandle();
                    }
                });
        }
        else
        {
            upHandle();
        }
        
    }

    /// <summary>
    /// Enables or disables the BoxCollider on each direct child of UIGrid, that is, every grid
    /// item, to block list input while popups or the slot mode are open. Each child must carry a
    /// BoxCollider.
    /// </summary>
    public void setCollider(bool flag)
    {
        foreach (Transform item in this.UIGrid.transform)
        {
            item.GetComponent<BoxCollider>().enabled = flag;
        }
    }

    /// <summary>
    /// Builds an upEquip request for the selected item and, for categories 0 to 3, a downEquip
    /// request for the item currently in that slot.
    /// </summary>
    void upHandle()
    {
        UpEquipReq upEquipReq = new UpEquipReq();
        upEquipReq.name = "upEquip";
        upEquipReq.player = player.id;
        upEquipReq.id = getData(type)[curPos].id;


        DownEquipReq downEquipReq = new DownEquipReq();
        downEquipReq.name = "downEquip";
        downEquipReq.player = player.id;

        // Stays a blank Equip unless the slot holds an item with a non-empty id; category 4 never
        // fills it, so a teshu swap sends only upEquip.
        Equip equipTemp=new Equip();

        switch (type)
        {
            case 0:
                //护腕
                downEquipReq.id = player.huwan.id;
                if (player.huwan.id != null && player.huwan.id != string.Empty)
                {
                    equipTemp = player.huwan;
                }
                break;
            case 1:
                //球衫
                downEquipReq.id = player.qiushan.id;
                if (player.qiushan.id != null && player.qiushan.id != string.Empty)
                {
                    equipTemp = player.qiushan;
                }
                break;
            case 2:
                //球鞋
                downEquipReq.id = player.qiuxie.id;
                if (player.qiuxie.id != null && player.qiuxie.id != string.Empty)
                {
                    equipTemp = player.qiuxie;
                }
                break;
            case 3:
                //护腿
                downEquipReq.id = player.hutui.id;
                if (player.hutui.id != null && player.hutui.id != string.Empty)
                {
                    equipTemp = player.hutui;
                }
                break;
        }

        List<object> listdata;
        // With an occupied slot, the batch is downEquip followed by upEquip, with the down request
        // first; otherwise only upEquip is sent.
        if (equipTemp.id != null && equipTemp.id != string.Empty)
        {
            listdata = new List<object>() { downEquipReq, upEquipReq };
        }
        else
        {
            listdata = new List<object>() { upEquipReq };
        }
        NetWorkBase.NetWorkFunc.Req(listdata, (Response data) =>
        {
            // Read before the inventory changes, while curPos still points at the chosen item.
            Equip equipTemp2 = getData(type)[curPos];

            Players playerTemp = PlayerData.roleInfo.players.Where(n => n.id == this.player.id).First();
            switch (type)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    if (equipTemp.id != null && equipTemp.id != string.Empty)
                    {
                        // The replaced item returns to the inventory list; for categories 0 to 3
                        // the slot itself is not assigned here.
                        PlayerData.roleInfo.equips.Add(equipTemp);
                    }
                    break;
                // The new teshu item is stored on the player here. If it has a pos, that pos
                // replaces the first ';'-separated part of position: "A;B" with pos "C" becomes
                // "C;B", and "A" becomes "C".
                case 4:
                    playerTemp.teshu = equipTemp2;
                    if (playerTemp.teshu.pos != null && playerTemp.teshu.pos != string.Empty)
                    {
                        string[] sk = ExtString.Split(playerTemp.position, ";");
                        if (sk.Length > 1)
                        {
                            playerTemp.position = playerTemp.teshu.pos + ";" + sk[1];
                        }
                        else
                        {
                            playerTemp.position = playerTemp.teshu.pos;
                        }
                    }
                    break;
            }
            player = Tools.countEquipPlayer(playerTemp, false);

            // The chosen item is removed from the inventory before curPos is reset, because the
            // index is evaluated with the current curPos. showData then rebuilds the grid and
            // selects its first item again.
            PlayerData.roleInfo.equips.Remove(getData(type)[curPos]);
            curPos = -1;

            showData(type);
            PlayerData.countAbility(this.player,string.Empty);
            fightPointTxt.text = player.ability.ToString();
            showEquip();
            setTxt();

            PlayerData.calculateFightPoint();
        }, false, true);
    }


    /// <summary>
    /// Tab click: the category index is the text after "btn" in the object's name, so "btn3" gives
    /// 3. An empty category shows a toast and leaves the current grid in place.
    /// </summary>
    void btnHandle(GameObject b)
    {
        int pos = int.Parse(b.name.Substring(3));
        if (getData(pos).Count <= 0)
        {

            Toast.Show("还没获得此类装备");
            
        }
        else
        {
            type = pos;
            showData(type);
        }
    }

    /// <summary>
    /// Rebuilds the grid for category pos. It resets scrolling, passes UIGrid to ExtString.clear,
    /// moves the tab highlight to "btn" plus pos, and creates one copy of _ItemModel for each item.
    /// </summary>
    void showData(int pos)
    {

        ScrollView.ResetPosition();
        ExtString.clear(this.UIGrid);
        if (curBtn != null)
        {
            UISprite mEf = curBtn.transform.FindChild("ef").gameObject.GetComponent<UISprite>();
            mEf.enabled = false;
            UILabel mTxt = curBtn.transform.FindChild("ef").FindChild("txt").gameObject.GetComponent<UILabel>();
            mTxt.enabled = false;
        }

        curBtn = this.transform.FindChild("dynamic").FindChild("btn").FindChild("btn" + pos).gameObject;

        UISprite ef = curBtn.transform.FindChild("ef").gameObject.GetComponent<UISprite>();
        ef.enabled = true;
        UILabel txt = curBtn.transform.FindChild("ef").FindChild("txt").gameObject.GetComponent<UILabel>();
        txt.enabled = true;


        List<Equip> list1 = getData(pos);

        // Grid layout: 4 columns 160 apart starting at x -220, and rows 191 apart going down from
        // y 88. Item 5 lands in column 1, row 1, at (-60, -103).
        int w = 160;
        int h = -191;

        int x = -220;
        int y = 88;

        int num = 8;




        int i1 = 0;
        foreach (Equip node in list1)
        {
            float index = Mathf.Floor(i1 / num);

            int _x = x + (w * (i1 % 4));
            float _y = y + (h * Mathf.Floor(i1 / 4));

            GameObject item = GameObject.Instantiate(_ItemModel) as GameObject;
            item.transform.parent = this.UIGrid;
            item.transform.localPosition = new Vector3(_x, _y, 0f);
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            // The "item" prefix plus index is what itemHandle and itemPressHandle parse with
            // Substring(4) to index getData(type), so the grid order must match getData.
            item.name = "item" + i1;

            UISprite icon = item.GetComponent<UISprite>();
            UILabel nameTxt = item.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();
            GameObject suit = item.transform.FindChild("suit").gameObject;
            UISprite num0 = item.transform.FindChild("level/num0").GetComponent<UISprite>();
            UISprite num1 = item.transform.FindChild("level/num1").GetComponent<UISprite>();

            EquipConf conf = PlayerData.dataConfig.Equips[node.tid.ToString()];
            icon.spriteName = conf.resID;
            nameTxt.text = Tools.QColor(int.Parse(conf.quality), 0) + conf.name;
            // The suit marker copied from the model is hidden for items outside a set, and it is
            // never turned back on because each item is a fresh copy.
            if (conf.equipmentSet == string.Empty)
            {
                suit.SetActive(false);
            }
            if (node.level > 9)
            {
                num0.spriteName = (node.level - 10).ToString();
                num1.spriteName = "1";
                num1.gameObject.SetActive(true);
            }
            else
            {
                num0.spriteName = node.level.ToString();
                num1.gameObject.SetActive(false);
            }

            UIEventListener.Get(item).onClick = itemHandle;
            UIEventListener.Get(item).onPress = itemPressHandle;

            // The first item is selected at once, which sets curPos to 0 and refreshes the stat
            // labels.
            if (i1 == 0)
            {
                itemHandle(item);
            }

            i1++;

        }
        // An empty category hides upBtn and, if any non-teshu slot is occupied, switches to
        // unequip mode for the first one in the order huwan, qiushan, hutui, qiuxie. curPos is
        // left unchanged here.
        if (list1.Count == 0)
        {
            NGUITools.SetActive(upBtn, false);

            if (player.huwan.tid != 0)
            {
                downEquipBtnHandle(this.transform.FindChild("dynamic/leftItem/equip/huwan").gameObject);
            }
            else if (player.qiushan.tid != 0)
            {
                downEquipBtnHandle(this.transform.FindChild("dynamic/leftItem/equip/qiushan").gameObject);
            }
            else if (player.hutui.tid != 0)
            {
                downEquipBtnHandle(this.transform.FindChild("dynamic/leftItem/equip/hutui").gameObject);
            }
            else if (player.qiuxie.tid != 0)
            {
                downEquipBtnHandle(this.transform.FindChild("dynamic/leftItem/equip/qiuxie").gameObject);
            }
            
        }
        else
        {
            NGUITools.SetActive(upBtn, true);
        }


    }
    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Press handler for grid items and equipped slots. On press it schedules startEqInfo after 0.3
    /// seconds and picks popData from the slot name or the grid index. On release it destroys the
    /// popup if it opened, or cancels the pending call so that a short tap opens nothing.
    /// </summary>
    void itemPressHandle(GameObject go, bool flag)
    {
        if (flag)
        {
            // A new press is ignored while a popup still exists. After Destroy, Unity's == reports
            // the object as null, so presses work again once the popup is gone.
            if (eqFlash != null) return;

            eqItem = go;
            this.Invoke("startEqInfo", 0.3f);

            isEqShow = false;


            if (eqItem.name == "teshu")
            {
                popData = player.teshu;
            }
            else if (eqItem.name == "huwan")
            {
                popData = player.huwan;
            }
            else if (eqItem.name == "qiushan")
            {
                popData = player.qiushan;
            }
            else if (eqItem.name == "hutui")
            {
                popData = player.hutui;
            }
            else if (eqItem.name == "qiuxie")
            {
                popData = player.qiuxie;
            }
            else
            {
                // Grid items are named "item" plus index, so "item7" gives getData(type)[7].
                int pos = int.Parse(eqItem.name.Substring(4));
                popData = getData(type)[pos];
            }

        }
        else
        {
            if (isEqShow)
            {
                GameObject.Destroy(eqFlash);
            }
            else
            {
                this.CancelInvoke("startEqInfo");
            }

        }


        // Runs on both press and release.
        UnityEngine.Debug.Log(popData.level);

    }
    /// <summary>
    /// Invoked by itemPressHandle after the hold delay. It creates the popup for popData, using the
    /// suit prefab when the config names an equipment set, parents it to this object and fills it
    /// through EquipInfoPop.initData.
    /// </summary>
    void startEqInfo()
    {
        isEqShow = true;
        float x = 0f, y = 0f;


        if (PlayerData.dataConfig.Equips[popData.tid.ToString()].equipmentSet == string.Empty)
        {
            eqFlash = GameObject.Instantiate(_eqInfoModel) as GameObject;
        }
        else
        {
            eqFlash = GameObject.Instantiate(_eqInfoSuitModel) as GameObject;
        }

        // For grid items the popup sits 85 to the right of the item, and its y works out to item y
        // plus the y of UIGrid's parent plus 432, so it follows the scroll offset. For example,
        // item y -103 with offset 0 gives 329.
        if (eqItem.name.Substring(0, 4) == "item")
        {
            x = eqItem.transform.localPosition.x + 85f;

            y = eqItem.transform.localPosition.y - (-172 - eqItem.transform.parent.parent.localPosition.y) + 260f;
        }
        else
        {
            // Equipped slots use a fixed position.
            x = -423f;

            y = 236f;
        }

        // Popups for set items always appear at (50, 0), overriding either position above.
        if (PlayerData.dataConfig.Equips[popData.tid.ToString()].equipmentSet != string.Empty)
        {
            x = 50f;
            y = 0f;
        }


        eqFlash.transform.parent = this.transform;

        eqFlash.transform.localPosition = new Vector3(x, y, 0f);

        eqFlash.transform.localScale = new Vector3(1f, 1f, 1f);

        eqFlash.name = "eqFlash";

        eqFlash.GetComponent<EquipInfoPop>().initData(popData);
    }

    /// <summary>
    /// Selects a grid item: it parses the index from the name, moves the ef highlight, sets curPos
    /// and redraws the stats. If unequip mode was active, it also hides the slot highlight,
    /// reattaches upBtnHandle, restores the button label and clears eqSelfItem.
    /// </summary>
    void itemHandle(GameObject b)
    {

        int pos = int.Parse(b.name.Substring(4));

        if (curItemMc != null)
        {

            GameObject mEf = curItemMc.transform.FindChild("ef").gameObject;
            NGUITools.SetActive(mEf, false);
        }
        curItemMc = b;

        GameObject ef = curItemMc.transform.FindChild("ef").gameObject;
        NGUITools.SetActive(ef, true);


        curPos = pos;
        setTxt();

        if (eqSelfItem != null)
        {

            string mName = eqSelfItem.name;
            Transform equip = this.transform.FindChild("dynamic").FindChild("leftItem").FindChild("equip");
            GameObject mG = equip.FindChild(mName + "G").gameObject;
            mG.SetActive(false);

            UIEventListener.Get(upBtn).onClick = upBtnHandle;

            this.transform.FindChild("dynamic/upBtn/Label").GetComponent<UILabel>().text = "装上";

            eqSelfItem = null;
        }

        popData = getData(type)[pos];
    }

    /// <summary>
    /// Returns the equipped item for a category, using the same mapping as type, where 2 gives
    /// qiuxie and 3 gives hutui. Any other value returns a new blank Equip.
    /// </summary>
    Equip getPlayerE(int pos)
    {

        Equip equip=new Equip();
        switch (pos)
        {
            case 0:
                //护腕
                equip = player.huwan;
                break;
            case 1:
                //球衫
                equip = player.qiushan;
                break;
            case 2:
                //球鞋
                equip = player.qiuxie;
                break;
            case 3:
                //护腿
                equip = player.hutui;
                break;
            case 4:
                //特殊装备
                equip = player.teshu;
                break;
        }

        

        return equip;

    }

    /// <summary>
    /// Returns a new list of the items in equips whose configured type matches the category's type
    /// string, kept in their order in equips. The list is empty, not null, when equips is null or
    /// nothing matches, and each call rescans equips.
    /// </summary>
    List<Equip> getData(int pos)
    {
        List<Equip> list1=new List<Equip>();

        string typeStr = string.Empty;

        switch (pos)
        {
            case 0:
                //护腕
                typeStr = "护腕类";
                break;
            case 1:
                //球衫
                typeStr = "球衫类";
                break;
            case 2:
                //球鞋
                typeStr = "球鞋类";
                break;
            case 3:
                //护腿
                typeStr = "护腿类";
                break;
            case 4:
                //特殊装备
                typeStr = "特殊装备类";
                break;
        }


        if (equips != null)
        {
            // Each item's tid is looked up in the config table to read its type.
            var n1 = equips.Where(n => PlayerData.dataConfig.Equips[n.tid.ToString()].type == typeStr);
            if (n1.Any())
            {
                list1 = n1.ToList();
            }
        }

        return list1;
    }

    /// <summary>
    /// Hides this screen and shows Main/Player/UpgradeLevel directly, without going through
    /// Tools.UISwitch.
    /// </summary>
    void btn1Handle(GameObject b) {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Player").FindChild("UpgradeLevel").gameObject, true);
    }
    /// <summary>
    /// At star 9 only the toast is shown and this screen stays; otherwise it is swapped for
    /// Main/Player/UpgradeStar.
    /// </summary>
    void btn2Handle(GameObject b)
    {

        if (player.star == 9)
        {
            Toast.Show("升无可升！");
            return;
        }

        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Player").FindChild("UpgradeStar").gameObject, true);
        
    }
    /// <summary>
    /// Hides the Main/Player panel, switches to ChangePlayer and asks _ChangePlayerView to refresh
    /// its page.
    /// </summary>
    void backHandle(GameObject b) {

        NGUITools.SetActive(goPa, false);

        Tools.UISwitch(this.gameObject, "ChangePlayer", "Main");
        _ChangePlayerView.UpdatePage();

    }

}
