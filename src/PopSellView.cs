/*
 * Sale dialog for one bag item. OnEnable takes the unit price and name from the config matching
 * the bag's current tab (0 equipment, 3 players, any other value items) and resets the amount to
 * 1. The plus and minus buttons change the amount between 1 and the item's count, repeating while
 * held. The right button sends a sellItem request, and the reply shows what was gained and closes
 * the dialog.
 */
using System.Collections.Generic;
using UnityEngine;



public class PopSellView : MonoBehaviour {
    public BagItem bagItem;
    public BagView _BagView;
    [HideInInspector]
    public int sellNum;
    private UILabel sellNumTxt;
    private UILabel sellMoneyTxt;
    /// <summary>
    /// Unit price kept as the config string; it is parsed each time a total is shown.
    /// </summary>
    private string price;
    /// <summary>
    /// Seconds between steps while a plus or minus button is held.
    /// </summary>
    private float timing = 0.1f;

    void OnEnable() {
        Transform _Tran = transform.FindChild("dynamic");
        sellNumTxt = _Tran.FindChild("numTxt").GetComponent<UILabel>();
        sellMoneyTxt = _Tran.FindChild("moneyTxt").GetComponent<UILabel>();
        UILabel infoTxt = _Tran.FindChild("infoTxt").GetComponent<UILabel>();
        GameObject addBtn = _Tran.FindChild("addBtn").gameObject;
        GameObject minusBtn = _Tran.FindChild("minusBtn").gameObject;
        GameObject btnLeft = _Tran.FindChild("btnLeft").gameObject;
        GameObject btnRight = _Tran.FindChild("btnRight").gameObject;
        UISprite sp = _Tran.FindChild("moneyMc").GetComponent<UISprite>();
        sp.spriteName = "1006";

        string bagName = string.Empty;
        // Equipment sells at the price listed in the upgrade table for its level. The currency
        // icon also depends on level: below 5, 5 to 9, and 10 or above each use a different
        // sprite.
        if (_BagView.type == 0) {
            EquipConf eqConf = PlayerData.dataConfig.Equips[bagItem.tid.ToString()];
            price = PlayerData.dataConfig.EquipmentUpgrades[bagItem.level.ToString()].soldcount;
            bagName = Tools.QColor(int.Parse(eqConf.quality), 0) + eqConf.name;
            if (bagItem.level < 5) {
                sp.spriteName = "1009";
            } else if (bagItem.level < 10) {
                sp.spriteName = "1010";
            } else {
                sp.spriteName = "1011";
            }
        } else if (_BagView.type == 3) {
            PlayerConf eqConf = PlayerData.dataConfig.Players[bagItem.tid.ToString()];
            price = eqConf.price;
            bagName = Tools.QColor(int.Parse(eqConf.quality), 0) + eqConf.name;
        } else {
            ItemConf eqConf = PlayerData.dataConfig.Items[bagItem.tid.ToString()];
            price = eqConf.price;
            bagName = Tools.QColor(int.Parse(eqConf.quality), 0) + eqConf.name;
        }

        sellNumTxt.text = "1";
        sellMoneyTxt.text = price;
        infoTxt.text = "出售[ffff00]" + bagName + "[-]可获得";

        // The amount always restarts at 1 when the dialog reopens.
        sellNum = 1;

        UIEventListener.Get(addBtn).onClick = addHandle;
        UIEventListener.Get(addBtn).onPress = addLastHandle;
        UIEventListener.Get(minusBtn).onClick = minusHandle;
        UIEventListener.Get(minusBtn).onPress = minusLastHandle;
        UIEventListener.Get(btnLeft).onClick = btnLeftHandle;
        UIEventListener.Get(btnRight).onClick = btnRightHandle;
    }

    /// <summary>
    /// Holding the button starts stepping after one second, then steps every timing seconds until
    /// release; a short tap still steps once through onClick.
    /// </summary>
    private void addLastHandle(GameObject b, bool flag) {
        if (flag) {
            InvokeRepeating("addRepeat", 1, timing);
        } else {
            CancelInvoke("addRepeat");
        }
    }

    private void minusLastHandle(GameObject b, bool flag) {
        if (flag) {
            InvokeRepeating("minusRepeat", 1, timing);
        } else {
            CancelInvoke("minusRepeat");
        }
    }

    private void addRepeat() {
        addHandle(null);
    }

    private void minusRepeat() {
        minusHandle(null);
    }

    private void addHandle(GameObject b) {
        // Caps the amount at the item's count. The total is unit price times amount; for example,
        // price "50" with amount 3 shows 150.
        if (sellNum < bagItem.num) {
            sellNum++;
            sellMoneyTxt.text = (int.Parse(price) * sellNum).ToString();
            sellNumTxt.text = sellNum.ToString();
        }
    }

    private void minusHandle(GameObject b) {
        // The amount never drops below 1.
        if (sellNum > 1) {
            sellNum--;
            sellMoneyTxt.text = (int.Parse(price) * sellNum).ToString();
            sellNumTxt.text = sellNum.ToString();
        }
    }

    private void btnLeftHandle(GameObject b) {
        _BagView.setCollider(true);
        NGUITools.SetActive(gameObject, false);
    }

    private void btnRightHandle(GameObject b) {
        BagItem item = bagItem;
        SellItemReq sellModel = new SellItemReq();
        sellModel.name = "sellItem";
        sellModel.num = sellNum;

        // Equipment is sold by its instance id with type 1. Players are sold by tid with type 2,
        // and items by tid with type 0.
        if (_BagView.type == 0) {
            EquipConf eqConf = PlayerData.dataConfig.Equips[item.tid.ToString()];
            sellModel.id = item.id;
            sellModel.type = 1;
        } else if (_BagView.type == 3) {
            PlayerConf eqConf = PlayerData.dataConfig.Players[item.tid.ToString()];
            sellModel.id = item.tid.ToString();
            sellModel.type = 2;
        } else {
            ItemConf eqConf = PlayerData.dataConfig.Items[item.tid.ToString()];
            sellModel.id = item.tid.ToString();
            sellModel.type = 0;
        }
        List<object> objectList = new List<object> { sellModel };
        // On reply, the toast reports unit price times amount, as material for equipment and as
        // gold otherwise. The dialog then closes, the bag's colliders come back and the sale sound
        // plays.
        NetWorkBase.NetWorkFunc.Req(objectList, (Response data) => {
            if (_BagView.type == 0) {
                Toast.Show("获得材料[ffff00]"+int.Parse(price)*sellNum);
            } else {
                Toast.Show("获得金币[ffff00]" + int.Parse(price) * sellNum);
            }

            _BagView.setCollider(true);
            NGUITools.SetActive(gameObject, false);
            SoundDrive.Play("出售");
            return;
        }, false, true);
    }
}
