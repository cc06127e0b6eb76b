/*
 * Lists the players that can be exchanged for an item balance, lets the user filter them by
 * position through a dropdown, and sends the exchange request. On enable it refreshes the balance
 * label, sorts the exchangeable player ids by computed ability, builds a three-column card grid
 * through showList, then wires the back, dropdown and dropdown-entry buttons. The selected filter
 * lives in curDrop, and that entry's sActive child is its highlight. Each card is named after its
 * player id, which the card buttons parse back to look up config and cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExChangeView : MonoBehaviour
{
    /// <summary>
    /// Each entry must match a child name under dynamic/DropContent, since OnEnable and the
    /// handlers build paths from it; "All" is the unfiltered entry.
    /// </summary>
    private string[] dropList = new string[] { "All", "FW", "ST", "AMF", "SMF", "DMF", "SB", "CB", "GK" };
    public Transform UIGrid;
    public GameObject _ItemModel;
    private UIScrollBar ScrollBar;
    private GameObject DropContent;
    /// <summary>
    /// Null until the first OnEnable, which lets OnEnable skip turning off a highlight that was
    /// never set.
    /// </summary>
    private string curDrop;

    /// <summary>
    /// Holds the same list object as PlayerData.exChangeListResp.playerTids, so sorting it also
    /// reorders that shared response list.
    /// </summary>
    private List<int> data;

    private UILabel pointTxt;

    private static Dictionary<string, int> xu = null;
    private void Awake()
    {
        ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
        DropContent = transform.FindChild("dynamic/DropContent").gameObject;
        pointTxt = transform.FindChild("dynamic/pointTxt").GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        // The balance shown is the count of item 14, the same value playerHandle checks against
        // the cost.
        pointTxt.text = PlayerData.getItem(14).num.ToString();
        this.UIGrid.clear();
        data = PlayerData.exChangeListResp.playerTids;
        data.Sort(CompareSort);
        showList(data);

        GameObject btnBack = transform.FindChild("back").gameObject;
        UIEventListener.Get(btnBack).onClick = backHandle;
        //下拉框按钮
        GameObject dropBtnGo = transform.FindChild("dynamic/DropBar").gameObject;
        UIEventListener.Get(dropBtnGo).onClick = dropBtnHandle;

        for (int i = 0; i < dropList.Length; i++)
        {
            GameObject dropContent = transform.FindChild("dynamic/DropContent/" + dropList[i]).gameObject;
            UIEventListener.Get(dropContent).onClick = dropContentHandle;
        }
        GameObject dropMask = transform.FindChild("dynamic/DropContent/Mask").gameObject;
        UIEventListener.Get(dropMask).onClick = dropBackHandle;
        // Clears the highlight of whatever filter was chosen last time, because the view always
        // reopens on "All".
        if (curDrop != null)
        {
            NGUITools.SetActive(transform.FindChild("dynamic/DropContent/" + curDrop + "/sActive").gameObject, false);
        }
        curDrop = "All";
        transform.FindChild("dynamic/DropBar/txt").GetComponent<UILabel>().text = "全部球员";
    }


    /// <summary>
    /// Sorts by ability in descending order by comparing b against a: with a at 80 and b at 60,
    /// 60.CompareTo(80) is negative, so a comes first.
    /// </summary>
    public static int CompareSort(int a,int b)
    {
        int aData = PlayerData.countAbility(Tools.CopyData(new Players(), PlayerData.dataConfig.Players[a.ToString()]), string.Empty);
        int bData = PlayerData.countAbility(Tools.CopyData(new Players(), PlayerData.dataConfig.Players[b.ToString()]), string.Empty);
        int isAsc = bData.CompareTo(aData);
        return isAsc;
    }
    private void dropBackHandle(GameObject b)
    {
        NGUITools.SetActive(DropContent, false);
    }

    private void dropContentHandle(GameObject b)
    {
        // Picking the entry that is already active does nothing, which avoids rebuilding the same
        // grid.
        if (b.name != curDrop)
        {
            List<int> list = new List<int>();
            switch (b.name)
            {
                case "All":
                    list = data;
                    break;
                default:
                    // Keeps ids whose semicolon-separated position list contains the chosen code
                    // exactly, so a player listed as "ST;FW" appears under both ST and FW.
                    var _data = data.Where((n) => ifPos(PlayerData.dataConfig.Players[n.ToString()].position.Split(";"),b.name));
                    if (_data.Any())
                    {
                        list = _data.ToList();
                    }
                    else
                    {
                        Toast.Show("没有此位置的可兑换球员!");
                        // Returns before curDrop, the highlight or the grid change, so the
                        // previous filter stays in effect.
                        return;
                    }
                    break;
            }

            // The old highlight is turned off before curDrop is reassigned, because the path is
            // built from curDrop.
            NGUITools.SetActive(transform.FindChild("dynamic/DropContent/" + curDrop + "/sActive").gameObject , false);
            curDrop = b.name;
            NGUITools.SetActive(transform.FindChild("dynamic/DropContent/" + curDrop + "/sActive").gameObject, true);
            

            NGUITools.SetActive(DropContent, false);
            transform.FindChild("dynamic/DropBar/txt").GetComponent<UILabel>().text = curDrop == "All"?"全部球员":curDrop;
            
            showList(list);
        }

    }

    /// <summary>
    /// Returns true when any element equals tpos, and false for an empty array.
    /// </summary>
    private bool ifPos(string[] pos, string tpos)
    {
        bool if_drop = false;
        foreach(string s in pos)
        {
            if (tpos == s)
            {
                if_drop = true;
            }
        }
        return if_drop;
    }

    private void dropBtnHandle(GameObject b)
    {
        NGUITools.SetActive(DropContent, true);
        NGUITools.SetActive(transform.FindChild("dynamic/DropContent/" + curDrop + "/sActive").gameObject, true);
    }

    /// <summary>
    /// Rebuilds the grid from scratch each time, and the data parameter hides the field of the same
    /// name. Card positions come from their index: the 5th card (count 4) gets x = -304 + 337 * (4
    /// % 3) = 33 and y = 73 - 213 * (4 / 3) = -140. Because count / 3 is integer division,
    /// Mathf.Floor receives a value that is already whole.
    /// </summary>
    private void showList(List<int> data)
    {
        this.UIGrid.clear();

        int wspace = 337;
        int hspace = -213;
        int startx = -304;
        int starty = 73;

        int count = 0;
        foreach (int pid in data)
        {
            PlayerConf dplayer = PlayerData.dataConfig.Players[pid.ToString()];

            int x = startx + wspace * (count % 3);
            var y = starty + hspace * Mathf.Floor(count / 3);

            GameObject item = Instantiate(_ItemModel) as GameObject;
            item.transform.parent = this.UIGrid;
            item.transform.localPosition = new Vector3(x, y, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            // The "item" prefix is four characters, which is why the click handlers read the id
            // with Substring(4).
            item.name = "item" + pid;

            //球员等级
            UILabel lv = item.transform.FindChild("box/LV/content").gameObject.GetComponent<UILabel>();
            //球员合力
            UILabel lpow = item.transform.FindChild("box/lpow").gameObject.GetComponent<UILabel>();

            //球队位置
            UISprite pos1 = item.transform.FindChild("box/s1").gameObject.GetComponent<UISprite>();
            UISprite pos2 = item.transform.FindChild("box/s2").gameObject.GetComponent<UISprite>();
            //球员头像
            UISprite face = item.transform.FindChild("box/face").gameObject.GetComponent<UISprite>();
            //球员名称
            UILabel lname = item.transform.FindChild("box/lName").gameObject.GetComponent<UILabel>();
            //球员名称背景
            UISprite pBG = item.transform.FindChild("box").gameObject.GetComponent<UISprite>();

            //通过品质来区分球员人物框
            pBG.spriteName = "hr" + (dplayer.quality == "0" ? 15 : int.Parse(dplayer.quality)+14);

            //赋值
            lv.text = dplayer.level.ToString();

            lpow.text = PlayerData.countAbility(Tools.CopyData(new Players(), dplayer), string.Empty).ToString();

            string[] pArr = dplayer.position.Split(";");

            pos1.spriteName = "hr" + Tools.getIcon(pArr[0]);
            pos1.GetComponentInChildren<UILabel>().text = pArr[0];

            // Only the first two positions are displayed; the second badge is hidden for
            // single-position players, and any further positions are ignored.
            if (pArr.Length == 1)
            {
                pos2.gameObject.SetActive(false);
            }
            else
            {
                pos2.spriteName = "hr"+ Tools.getIcon(pArr[1]);
                pos2.GetComponentInChildren<UILabel>().text = pArr[1];
                pos2.gameObject.SetActive(true);
            }

            face.spriteName = dplayer.resID;
            lname.text = Tools.QColor(int.Parse(dplayer.quality), 0) + dplayer.name;

            //星级更改
            StarDrive star = item.transform.FindChild("Star").GetComponent<StarDrive>();
            star.SetStar(int.Parse(dplayer.star));

            //兑换价格
            UILabel pointTxt = item.transform.FindChild("pointTxt").GetComponent<UILabel>();
            pointTxt.text = PlayerData.dataConfig.ExChange[pid.ToString()].cost;

            GameObject OKBtn = item.transform.FindChild("OK").gameObject;
            GameObject playerBtn = item.transform.FindChild("box").gameObject;

            UIEventListener.Get(OKBtn).onClick = playerHandle;
            UIEventListener.Get(playerBtn).onClick = playerInfoHandle;

            count++;

        }

        // Resets the scroll bar so a rebuilt list starts at its first row.
        ScrollBar.value = 0;

    }

    private void playerInfoHandle(GameObject b)
    {
        // Reads the id from the parent card's name, for example "item1203" gives 1203.
        var pid = int.Parse(b.transform.parent.name.Substring(4));
        PlayerConf dplayer = PlayerData.dataConfig.Players[pid.ToString()];
        PlayerInfoView.Show(Tools.CopyData(new Players(), dplayer));
    }

    private void playerHandle(GameObject b)
    {
        var id = int.Parse(b.transform.parent.name.Substring(4));
        var point = int.Parse(PlayerData.dataConfig.ExChange[id.ToString()].cost);
        PlayerConf dplayer = PlayerData.dataConfig.Players[id.ToString()];

        // The bag check runs before the balance check, so a full bag reports that first. Either
        // failure returns before the dialog and the click sound.
        if (Limit.BagFull())
        {
            Toast.Show(Limit.FullMessage);
            return;
        }
        if (PlayerData.getItem(14).num < point)
        {
            Toast.Show("兑换劵不足!");
            return;
        }
        var word = "是否要花费[ffff00]" + point + "[-]兑换券获得一张[ffff00]" + dplayer.name + "!";

        Dialog.Show(word, "是", "否", (bool value) =>
        {
            if (value)
            {
                ExChangeRep rd = new ExChangeRep();
                rd.name = "exChange";
                rd.tid = id;
                List<object> req = new List<object> { rd };
                // The reply callback only re-reads the item balance into the header label; the
                // card list is not rebuilt here.
                NetWorkBase.NetWorkFunc.Req(req, (Response data) =>
                {
                    pointTxt.text = PlayerData.getItem(14).num.ToString();
                }, false, true);
            }
        }, false);
        SoundDrive.Play("sound_buttonClick");
    }

    private void backHandle(GameObject b)
    {
        Tools.UISwitch(gameObject, "MainHall", "Main");
    }


}
