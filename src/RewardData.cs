/*
 * Describes one reward tile and fills a prefab with it. The tile is a player card shown through
 * CardShow (type 1), a card sprite (type 2) or an item sprite with a caption (type 3, the
 * default). GetData builds the list from PlayerData.generalReward. Show binds an entry to a
 * GameObject, and ShowActive dims that object and toggles its Active marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardData {
    public string picName;
    public string name;
    public string count;
    public Players _player;
    public CardPlayer _cardPlayer;
    public GameObject go;
    CardShow _cs;
    UISprite _card;
    UISprite _item;
    public UISprite active;
    /// <summary>
    /// The type is fixed by the constructor used: 1 for Players, 2 for CardPlayer, 3 for the
    /// name/picture form.
    /// </summary>
    public int _itemType;
    public RewardData(string pname, string name, string count, int itemType = 3)
    {
        this.picName = pname;
        this.name = name;
        this.count = count;
        this._itemType = itemType;
    }
    public RewardData(CardPlayer cardPlayer)
    {
        this._cardPlayer = cardPlayer;
        _itemType = 2;
    }
    public RewardData(Players player)
    {
        this._player = player;
        _itemType = 1;
    }
    public void Show(GameObject go)
    {
        this.go = go;
        GameObject o1 = go.transform.Find("Item/player").gameObject;
        GameObject o2 = go.transform.Find("Item/card").gameObject;
        GameObject o3 = go.transform.Find("Item/item").gameObject;
        // All three variants are hidden first, so only the one matching _itemType stays visible.
        // Any other type leaves all three hidden.
        NGUITools.SetActive(o1,false);
        NGUITools.SetActive(o2,false);
        NGUITools.SetActive(o3,false);
        switch (_itemType)
        {
          case 1:
           _cs = o1.GetComponent<CardShow>();
           _cs.Init(_player);
           NGUITools.SetActive(_cs.gameObject,true);
                break;
            case 2:
                _card = o2.GetComponent<UISprite>();
                NGUITools.SetActive(_card.gameObject, true);
                // The card sprite comes from the player config keyed by the card's tid as a
                // string.
                _card.spriteName = PlayerData.dataConfig.Players[_cardPlayer.tid + ""].resID;
                break;
            case 3:
                _item = o3.GetComponent<UISprite>();
                NGUITools.SetActive(_item.gameObject, true);
                _item.spriteName = picName;
                // A count of "1" shows the bare name, and "5" shows the name followed by "x5".
                _item.transform.Find("txt").GetComponent<UILabel>().text = name + (count == "1" ? "" : "x" + count);
                break;
        }
     
    }

    /// <summary>
    /// Hides each given object and skips null entries.
    /// </summary>
    public void ClossGO(params GameObject[] arrGo)
    {
        foreach (var go in arrGo)
        {
            if (go != null)
            {
                NGUITools.SetActive(go, false);
            }
        }
    }

    public void ShowActive(bool b)
    {
        // Must follow Show, which sets go. Active tiles drop to alpha 0.6 at once (duration 0),
        // and inactive ones return to 1.
        TweenAlpha.Begin(go.transform.Find("Item").gameObject, 0, b ? 0.6f : 1);
        // The Active sprite is looked up once and then cached.
        if (active == null) active = go.transform.Find("Active").GetComponent<UISprite>();
        active.gameObject.SetActive(b);
    }

    public static List<RewardData> GetData()
    {
        Reward _Rd = PlayerData.generalReward;
        List<RewardData> list = new List<RewardData>();
        // Money and exp use -1 to mean absent, so 0 still produces a tile.
        if (_Rd.money != -1)
        {//金钱
            list.Add(new RewardData("1001", "金钱", _Rd.money + ""));
        }
        if (_Rd.exp != -1)
        {//经验
            list.Add(new RewardData("1002", "经验", _Rd.exp + ""));
        }
        if (_Rd.items != null)
        {
            foreach (var v in _Rd.items)
            {
                ItemConf _conf = PlayerData.dataConfig.Items[v.tid.ToString()];
                list.Add(new RewardData(_conf.resID, _conf.name, v.num + ""));
            }
        }
        if (_Rd.equips != null)
        {
            foreach (var v in _Rd.equips)
            {
                EquipConf _conf = PlayerData.dataConfig.Equips[v.tid.ToString()];
                // Equipment tiles always show count "1", so only the name appears.
                list.Add(new RewardData(_conf.resID, _conf.name, "1"));
            }
        }
        if (_Rd.players != null)
        {
            foreach (var v in _Rd.players)
            {
                list.Add(new RewardData(v));
            }
        }

        if (_Rd.playerCards != null)
        {
            foreach (var v in _Rd.playerCards)
            {
                PlayerConf _conf = PlayerData.dataConfig.Players[v.tid.ToString()];
                // Player cards are shown as plain type-3 item tiles with the player config's
                // picture and name, not through the type-2 card path.
                list.Add(new RewardData(_conf.resID, _conf.name, v.num + ""));
            }
        }
        return list;
    }


}
