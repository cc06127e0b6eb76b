/*
 * Builds a selection grid of players and item cards, then hands the chosen entry to the
 * UpgradeStar view. Each time the object is enabled, OnEnable clears UIGrid and places one
 * _ItemModel per player, followed by one _CardModel per card, with the cards sorted first. Entries
 * are laid out in six columns and named "item"+index or "card"+index, and the scroll bar is reset.
 * The click handlers read the list index back from that name, set the selection on
 * _UpgradeStarView, close this view and call selPlayerBackFun. players and cards must be assigned
 * before the object is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopSelPlayerView : MonoBehaviour {

    public List<Players> players;
    public List<Item> cards;
    public Transform UIGrid;
    public GameObject _ItemModel, _CardModel;
    public UpgradeStar _UpgradeStarView;

    UIScrollBar  ScrollBar;

    void Awake() {
        // Found by global name, so the scene must contain an object called "Scroll Bar" that
        // carries a UIScrollBar.
        ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
    }

	void OnEnable () {
        ExtString.clear(UIGrid);

        int x_num = 163;  //Item之间x坐标差
        int y_num = -220;  //Item之间y坐标差
        int xx_num = -398; //第一个Item位置x偏移 
        int yy_num = 49; //第一个Item位置y偏移
        int n = 0;  //当前Item计数
        foreach (var p in players)
        {
            // The slot comes from n, which counts across both loops: column n%6 and row n/6
            // (integer division). For example, n=7 gives x=-398+163=-235 and y=49-220=-171.
            int x = xx_num + x_num * (n % 6);
            float y = yy_num + y_num * Mathf.Floor(n / 6);

            GameObject tpl = Instantiate(_ItemModel) as GameObject;
            tpl.transform.parent = UIGrid;
            tpl.transform.localPosition = new Vector3(x, y, 0);
            tpl.transform.localScale = new Vector3(1, 1, 1);
            tpl.name = "item" + n;

            CardShow pCard = tpl.GetComponent<CardShow>();
            pCard.Init(Tools.CopyData<PlayerConf, Players>(new PlayerConf(), p));

            UIEventListener.Get(tpl).onClick = playerHandle;
            n++;
        }
        // Cards keep advancing n so they fill the slots after the players, but they use their own
        // index so each name matches a position in cards.
        int index = 0;
        if (cards.Count > 0)
        {
            // Sorting happens before naming, so each "card" index refers to the sorted list, which
            // is what cardHandle reads.
            cards.Sort(PlayerData.CompareQualityItem2);
            foreach (var c in cards)
            {
                int x = xx_num + x_num * (n % 6);
                float y = yy_num + y_num * Mathf.Floor(n / 6);

                GameObject tpl = Instantiate(_CardModel) as GameObject;
                tpl.transform.parent = UIGrid;
                tpl.transform.localPosition = new Vector3(x, y, 0);
                tpl.transform.localScale = new Vector3(1, 1, 1);
                tpl.name = "card" + index;
                UISprite cCard = tpl.GetComponent<UISprite>();
                cCard.spriteName = PlayerData.dataConfig.Items[c.tid + ""].resID; ;

                UIEventListener.Get(tpl).onClick = cardHandle;
                n++; 
                index++;
            }
        }


        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = backHandle;

        ScrollBar.value = 0;
	}

    void backHandle(GameObject obj)
    {
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Player").FindChild("UpgradeStar").gameObject, true);
    }

    void cardHandle(GameObject obj)
    {
        // Substring(4) strips "card" and leaves the index; playerHandle relies on the same
        // four-character length of "item".
        int index = int.Parse(obj.name.Substring(4));
        Item item = cards[index];
        backHandle(null);
        _UpgradeStarView.rightCard = item;
        // A chosen card keeps the left player on the right side too, with the card recorded in
        // rightCard.
        _UpgradeStarView.rightPlayer = _UpgradeStarView.leftPlayer;
        _UpgradeStarView.selPlayerBackFun();
        Debug.Log("选择卡片:" + item.tid);
    }

    void playerHandle(GameObject obj)
    {
        int index = int.Parse(obj.name.Substring(4));
        Players p = players[index];
        // rightCard is cleared so that only the player selection is set.
        _UpgradeStarView.rightCard = null;
        _UpgradeStarView.rightPlayer = p;
        backHandle(null);

        _UpgradeStarView.selPlayerBackFun();
        Debug.Log("选择球员:" + p.name);
    }
}
