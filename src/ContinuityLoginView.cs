/*
 * Draws the reward list of a continuity-login activity and lets the player claim the current day's
 * reward. init clears UIGrid and sets the scroll bar from the login count. It then clones one row
 * per reward, each with its day number, claim state and reward slots filled in a fixed category
 * order. getRewardHandle sends a claim request for the stored activity; its callback shows the
 * popup, clears the pending flag and calls init again to redraw. Awake resolves the popup and
 * scroll bar, so it must run before init, which ActivityView calls when this panel is opened.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinuityLoginView : MonoBehaviour
{
    /// <summary>
    /// Sibling PopReward view, looked up under the parent and shown after a successful claim.
    /// </summary>
    private StarPopRewardView _PopRewardView;
    UIScrollView ScrollView;
    private UIScrollBar ScrollBar;
    /// <summary>
    /// Row template cloned once per reward day.
    /// </summary>
    public GameObject _ItemModel;
    /// <summary>
    /// Parent of the cloned rows.
    /// </summary>
    public Transform UIGrid;
    /// <summary>
    /// Activity last passed to init; getRewardHandle reads its id and clears its
    /// isContinuityLoginReward.
    /// </summary>
    private ContinuityLoginActivity data;

    void Awake()
    {
        _PopRewardView = transform.parent.transform.FindChild("PopReward").GetComponent<StarPopRewardView>();
        // Found by name across the whole scene, not under this view; init writes ScrollBar.value,
        // so this must have run first.
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
        ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
    }

    void OnEnable()
    {
    }

    public void init(ContinuityLoginActivity _data)
    {
		data = _data;

        // Used as the vertical step between rows: row idx sits at y = 301 - 170 * idx, so row 2 is
        // at y -39.
        int itemWidth = -170;

        int startX = -337;
        int startY = 301;

        // Called on UIGrid before any new row is cloned into it, since init runs again after each
        // claim.
        ExtString.clear(UIGrid);
        // Scroll position from progress: with 7 rewards, continuityLoginCount 3 and a reward
        // waiting, val = 1/5 * 3 = 0.6; once claimed the flag is false and val = 1/5 * 2 = 0.4.
        // Only the upper bound is clamped.
        float val = System.Convert.ToSingle(1f / (data.rewards.Count - 2) * (data.continuityLoginCount - (data.isContinuityLoginReward ? 0 : 1)));
        ScrollBar.value = val > 1 ? 1 : val;
        int idx = 0;
        foreach (Reward rDate in data.rewards)
        {
            int x = startX;
            int y = startY + itemWidth * idx;

            // Assigning transform.parent keeps the world transform, so local position and scale
            // are set after parenting.
            GameObject item = Instantiate(_ItemModel) as GameObject;
            item.transform.parent = UIGrid;
            item.transform.localPosition = new Vector3(x, y, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.name = "item" + idx;

            GameObject btn = item.transform.FindChild("btn").gameObject;
            btn.SetActive(true);

            // With continuityLoginCount 3 and isContinuityLoginReward true, rows 0 to 2 show the
            // claimed sprite, row 3 gets the claim handler and later rows hide the button; with
            // the flag false, row 3 also shows as claimed.
            if (data.continuityLoginCount > idx || (data.continuityLoginCount == idx && data.isContinuityLoginReward == false))
            {
                btn.GetComponent<UISprite>().spriteName = "已领取";
            }
            else if (data.continuityLoginCount == idx && data.isContinuityLoginReward == true)
            {
                UIEventListener.Get(btn).onClick = getRewardHandle;
            }
            else
            {
                btn.SetActive(false);
            }
            //显示天数，大于10天，显示两位数
            item.transform.FindChild("day10").gameObject.SetActive(false);
            item.transform.FindChild("day0").gameObject.SetActive(false);
            // The shown day is idx + 1; from day 10 on it is split into digit sprites, so idx 11
            // gives day 12 with tens 1 and ones 2.
            if (idx >= 9)
            {
                item.transform.FindChild("day10").gameObject.SetActive(true);
                int c = (idx + 1) / 10;
                int d = (idx + 1) - c * 10;
                item.transform.FindChild("day10/num0").GetComponent<UISprite>().spriteName = c.ToString();
                item.transform.FindChild("day10/num1").GetComponent<UISprite>().spriteName = d.ToString();
            }
            else
            {
                item.transform.FindChild("day0").gameObject.SetActive(true);
                int c = (idx + 1);
                item.transform.FindChild("day0/num0").GetComponent<UISprite>().spriteName = c.ToString();
            }

            Reward r = rDate;
            // j is the next free slot in the row; each shown reward fills reward{j} and advances
            // j, in the order exp, energy, money, rmb, items, equips, players, playerCards.
            // Currency types show only when positive; null lists are skipped.
            int j = 0;
            if (r.exp > 0)
            {
                GameObject reward = item.transform.FindChild("reward" + j).gameObject;

                GameObject item1 = reward.transform.FindChild("item").gameObject;
                NGUITools.SetActive(item1, true);
                UISprite spr = item1.gameObject.GetComponent<UISprite>();
                UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                spr.spriteName = "1002";
                blb.text = "经验 ×" + r.exp;
                j++;
            }
            if (r.energy > 0)
            {
                GameObject reward = item.transform.FindChild("reward" + j).gameObject;

                GameObject item1 = reward.transform.FindChild("item").gameObject;
                NGUITools.SetActive(item1, true);
                UISprite spr = item1.gameObject.GetComponent<UISprite>();
                UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                spr.spriteName = "体力道具";
                blb.text = "体力 ×" + r.energy;
                j++;
            }
            if (r.money > 0)
            {
                GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                GameObject item1 = reward.transform.FindChild("item").gameObject;
                NGUITools.SetActive(item1, true);
                UISprite spr = item1.gameObject.GetComponent<UISprite>();
                UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                spr.spriteName = "1001";
                blb.text = "金钱 ×" + r.money;
                j++;
            }
            if (r.rmb > 0)
            {
                GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                GameObject item1 = reward.transform.FindChild("item").gameObject;
                NGUITools.SetActive(item1, true);
                UISprite spr = item1.gameObject.GetComponent<UISprite>();
                UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                spr.spriteName = "1003";
                blb.text = "宝石 ×" + r.rmb;
                j++;
            }
            if (r.items != null)
            {
                foreach (var item2 in r.items)
                {
                    // Items with a count of zero or less take no slot.
                    if (item2.num <= 0)
                    {
                        continue;
                    }
                    // Items whose config overlay is "1" take one slot with the count in the label;
                    // any other item takes one slot per unit, so num 3 fills three slots.
                    if (PlayerData.dataConfig.Items[item2.tid.ToString()].overlay == "1")
                    {
                        GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                        ItemConf conf = PlayerData.dataConfig.Items[item2.tid.ToString()];

                        GameObject item1 = reward.transform.FindChild("item").gameObject;
                        NGUITools.SetActive(item1, true);
                        UISprite spr = item1.gameObject.GetComponent<UISprite>();
                        UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                        spr.spriteName = conf.resID;
                        // Label is the string Tools.QColor returns for the parsed quality,
                        // followed by the name and count.
                        blb.text = Tools.QColor(int.Parse(conf.quality), 0) + conf.name + "×" + item2.num;
                        j++;
                    }
                    else
                    {
                        for (int i = 0; i < item2.num; i++)
                        {
                            GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                            ItemConf conf = PlayerData.dataConfig.Items[item2.tid.ToString()];

                            // Items of type "经验卡" use the slot's card child, which gets only a
                            // sprite and no label.
                            if (conf.type == "经验卡")
                            {
                                GameObject item1 = reward.transform.FindChild("card").gameObject;
                                NGUITools.SetActive(item1, true);
                                UISprite spr = item1.gameObject.GetComponent<UISprite>();
                                spr.spriteName = conf.resID;
                            }
                            else
                            {
                                GameObject item1 = reward.transform.FindChild("item").gameObject;
                                NGUITools.SetActive(item1, true);
                                UISprite spr = item1.gameObject.GetComponent<UISprite>();
                                UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                                spr.spriteName = conf.resID;
                                blb.text = Tools.QColor(int.Parse(conf.quality), 0) + conf.name;
                            }
                            j++;
                        }
                    }
                }
            }
            if (r.equips != null)
            {
                foreach (var item2 in r.equips)
                {
                    GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                    GameObject item1 = reward.transform.FindChild("item").gameObject;
                    NGUITools.SetActive(item1, true);
                    UISprite spr = item1.gameObject.GetComponent<UISprite>();
                    EquipConf conf = PlayerData.dataConfig.Equips[item2.tid.ToString()];
                    UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                    spr.spriteName = conf.resID;
                    blb.text = Tools.QColor(int.Parse(conf.quality), 0) + conf.name;
                    j++;
                    GameObject suit = item1.transform.FindChild("suit").gameObject;
                    UISprite level_1 = item1.transform.FindChild("level/num0").GetComponent<UISprite>();
                    UISprite level_2 = item1.transform.FindChild("level/num1").GetComponent<UISprite>();
                    suit.SetActive(true);
                    item1.transform.FindChild("level").gameObject.SetActive(true);
                    //白色套装
                    if (conf.equipmentSet == string.Empty)
                    {
                        suit.SetActive(false);
                    }

                    // num0 holds the ones digit and num1 the tens, shown as "1", so level 12 shows
                    // 2 and 1; levels up to 9 hide num1.
                    if (item2.level > 9)
                    {
                        level_1.spriteName = (item2.level - 10).ToString();
                        level_2.spriteName = "1";
                        level_2.gameObject.SetActive(true);
                    }
                    else
                    {
                        level_1.spriteName = item2.level.ToString();
                        level_2.gameObject.SetActive(false);
                    }
                }
            }

            if (r.players != null)
            {
                foreach (var item2 in r.players)
                {
                    GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                    // Players use the player child and are drawn by CardShow.Init from their
                    // config.
                    GameObject item1 = reward.transform.FindChild("player").gameObject;
                    NGUITools.SetActive(item1, true);
                    CardShow IconFarm = item1.GetComponent<CardShow>();
                    IconFarm.Init(PlayerData.dataConfig.Players[item2.tid.ToString()]);
                    j++;
                }
            }
            if (r.playerCards != null)
            {
                foreach (var item2 in r.playerCards)
                {
                    // Player cards take one slot per unit and show the bare name, without the
                    // quality prefix that items and equips get.
                    for (int i = 0; i < item2.num; i++)
                    {
                        GameObject reward = item.transform.FindChild("reward" + j).gameObject;
                        GameObject item1 = reward.transform.FindChild("item").gameObject;
                        NGUITools.SetActive(item1, true);
                        UISprite spr = item1.gameObject.GetComponent<UISprite>();
                        PlayerConf conf = PlayerData.dataConfig.Players[item2.tid.ToString()];
                        UILabel blb = item1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                        spr.spriteName = conf.resID;
                        blb.text = conf.name;
                        j++;
                    }
                }
            }
            idx++;
        }

    }
    /// <summary>
    /// Bound only to the current day's button when its reward is waiting; sends a
    /// continuityLoginActivity request for the stored activity's id.
    /// </summary>
    public void getRewardHandle(GameObject b)
    {
        //data是ContinuityLoginActivity对象
        ContinuityLoginActivityReq req = new ContinuityLoginActivityReq();
        req.name = "continuityLoginActivity";
        req.id = data.id;
        List<object> reqs = new List<object>() { req };
        NetWorkBase.NetWorkFunc.Req(reqs,
                                    resp =>
                                    {
                                        // Shows the reward popup, clears the pending flag and
                                        // rebuilds through init, so the claimed row switches to
                                        // the claimed sprite and the scroll value drops by one
                                        // step.
                                        NGUITools.SetActive(_PopRewardView.gameObject, true);
                                        data.isContinuityLoginReward = false;
                                        init(data);
                                    }, false, true);
    
    }
}
