/*
 * Shows one contact group in a popup: its logo, name, description, required count and up to eleven
 * listed players, dimming those the chosen roster does not hold. OnEnable copies the parameters
 * the opener left in ContactShow's static fields, works out whether the group is followed, then
 * runs init. It also hides the "PlayerShow" object, which escHandle shows again. For "all" groups
 * a button sends a follow or unfollow request and updates the local followed list once the reply
 * callback runs. Closing destroys the popup and calls the stored callback with false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ContactPop : MonoBehaviour
{
    /// <summary>
    /// Roster selector: 1 own players, 2 formation "11", 3 and 4 the two teams of _fc, 5 the
    /// players dictionary.
    /// </summary>
    [HideInInspector]
    public int type = 1;
    [HideInInspector]
    public int tid = 1;
    [HideInInspector]
    public FightCtor _fc;
    public GameObject _ItemModel;
    public GameObject model;
    public bool isAttention;

    /// <summary>
    /// Close callback; ContactPokedex passes its RefreshData here.
    /// </summary>
    public System.Action<bool> _bc;
    public Dictionary<string, Players> players;
    void Awake()
    {

    }
    void OnEnable()
    {
        // These statics must be filled before the prefab is instantiated, since OnEnable runs
        // during Instantiate of an active prefab.
        type = ContactShow._type;
        tid = ContactShow._id;
        _fc = ContactShow.fc;
        _bc = ContactShow._bc;
        players = ContactShow.players;

        IEnumerable<int> atn = PlayerData.leaseResp.attentionTeam.Where(n => n == tid);
        if (atn.Any())
        {
            isAttention = true;
        }
        else
        {
            isAttention = false;
        }
        init();

        model = GameObject.Find("PlayerShow");
        if (model != null)
        {
            NGUITools.SetActive(model, false);
        }
    }
    /// <summary>
    /// Builds the whole view from tid; a tid missing from the Contact or Players tables throws on
    /// the dictionary lookup.
    /// </summary>
    public void init()
    {
        ContactConf dataConfList = PlayerData.dataConfig.Contact[tid.ToString()];
        UISprite logo = transform.FindChild("dynamic/logo").GetComponent<UISprite>();
        GameObject mask = transform.FindChild("Mask").gameObject;
        GameObject back = transform.FindChild("back").gameObject;
        UITexture bg1 = transform.FindChild("dynamic/bg1").GetComponent<UITexture>();
        UISprite bg2 = transform.FindChild("dynamic/bg2").GetComponent<UISprite>();
        UILabel nameTxt = transform.FindChild("dynamic/name").GetComponent<UILabel>();
        UILabel infoTxt = transform.FindChild("dynamic/info").GetComponent<UILabel>();
        UILabel haveTxt = transform.FindChild("dynamic/have").GetComponent<UILabel>();
        UILabel limitTxt = transform.FindChild("dynamic/limit").GetComponent<UILabel>();
        Transform UIGrid = transform.FindChild("dynamic/UIGrid");

        UISprite teamLogo = transform.FindChild("dynamic/team").GetComponent<UISprite>();
        GameObject attentionBtn = transform.FindChild("dynamic/AttentionBtn").gameObject;

        // "all" groups get the team logo and the follow button; others get the plain logo and no
        // button. Here the button is only switched to the "撤销" sprite; otherwise it keeps the
        // sprite it already has.
        if (dataConfList.type == "all")
        {
            NGUITools.SetActive(logo.gameObject, false);
            teamLogo.spriteName = dataConfList.res;

            attentionBtn.SetActive(true);
            if (isAttention)
            {
                attentionBtn.GetComponent<UISprite>().spriteName = "撤销";
            }
            UIEventListener.Get(attentionBtn).onClick = attentionHandle;
        }
        else
        {
            NGUITools.SetActive(teamLogo.gameObject, false);
            logo.spriteName = dataConfList.res;

            attentionBtn.SetActive(false);
        }

        List<int> tList = new List<int>();
        // Types outside 1 to 5 leave tList empty, so every listed player shows masked and the
        // count reads 0.
        switch (type)
        {
            case 1:
                // A player counts as a member when the group tid is one of the entries of that
                // player's ";" separated contact list.
                tList = PlayerData.roleInfo.players.Where(n => PlayerData.dataConfig.Players[n.tid.ToString()].contact.Split(';').Contains(tid.ToString())).Select(n => n.tid).ToList();
                // Own players may hold several entries with one tid; Distinct keeps one of each,
                // so the count reflects distinct players.
                tList = tList.Distinct(new DuplicateRemoval()).ToList();
                break;
            case 2:
                tList = PlayerData.playersFormation["11"].players.Where(n => PlayerData.dataConfig.Players[n.Value.tid.ToString()].contact.Split(';').Contains(tid.ToString())).Select(n => n.Value.tid).ToList();
                break;
            case 3:
                tList = _fc.myTeam.players.Where(n => PlayerData.dataConfig.Players[n.Value.tid.ToString()].contact.Split(';').Contains(tid.ToString())).Select(n => n.Value.tid).ToList();
                break;
            case 4:
                tList = _fc.rivalTeam.players.Where(n => PlayerData.dataConfig.Players[n.Value.tid.ToString()].contact.Split(';').Contains(tid.ToString())).Select(n => n.Value.tid).ToList();
                break;
            case 5:
                tList = players.Where(n => PlayerData.dataConfig.Players[n.Value.tid.ToString()].contact.Split(';').Contains(tid.ToString())).Select(n => n.Value.tid).ToList();
                break;
        }

        // The group's member list; each entry is a Players config key and fills one slot.
        string[] groupsList = ExtString.Split(PlayerData.dataConfig.Contact[tid.ToString()].groups, ";");

        UIEventListener.Get(mask).onClick = escHandle;
        UIEventListener.Get(back).onClick = escHandle;

        nameTxt.text = dataConfList.name;
        infoTxt.text = dataConfList.info;
        // Counts tList, the roster players whose contact list names this group.
        haveTxt.text = "拥有球员：" + tList.Count.ToString();
        limitTxt.text = "需要[ffff00]" + dataConfList.limit + "[-]名列表中的球员同时上场后生效";

        int w = 140;
        int h = -142;
        int minw = -305;
        int minh = -69;

        // Eleven fixed slots "item0" to "item10"; entries past the eleventh are not shown and
        // unused slots are hidden.
        for (int i = 0; i < 11; i++)
        {
            GameObject itemGo = UIGrid.FindChild("item" + i).gameObject;
            if (groupsList.Length > i)
            {
                NGUITools.SetActive(itemGo, true);
                string pTid = groupsList[i];
                PlayerConf playerConf = PlayerData.dataConfig.Players[pTid.ToString()];

                // Six columns 140 apart, rows 142 down: for i = 7, x = -305 + 140 = -165 and y =
                // -69 - 142 = -211.
                int w1 = minw + w * (i % 6);
                float h1 = minh + h * Mathf.Floor(i / 6);

                itemGo.transform.localPosition = new Vector3(w1, h1, 0);

                UILabel levelTxt = itemGo.transform.FindChild("LV/content").gameObject.GetComponent<UILabel>();
                UILabel forceTxt = itemGo.transform.FindChild("lpow").gameObject.GetComponent<UILabel>();
                UISprite posFirIcon = itemGo.transform.FindChild("s1").gameObject.GetComponent<UISprite>();
                UISprite posSecIcon = itemGo.transform.FindChild("s2").gameObject.GetComponent<UISprite>();
                UISprite faceIcon = itemGo.transform.FindChild("face").gameObject.GetComponent<UISprite>();
                UILabel nameTxt1 = itemGo.transform.FindChild("lName").gameObject.GetComponent<UILabel>();
                UISprite faceBg = itemGo.GetComponent<UISprite>();
                GameObject maskGo = itemGo.transform.FindChild("mask").gameObject;

                // Quality "0" and "1" both give "hr15"; quality "3" gives "hr17".
                faceBg.spriteName = "hr" + (playerConf.quality == "0" ? 15 : (int.Parse(playerConf.quality) + 14));
                levelTxt.text = playerConf.level.ToString();
                // Ability is computed from a fresh Players filled from the config entry, not from
                // any owned copy.
                forceTxt.text = PlayerData.countAbility(Tools.CopyData<Players, PlayerConf>(new Players(), playerConf), string.Empty).ToString();
                string[] posList = ExtString.Split(playerConf.position, ";");
                posFirIcon.spriteName = "hr" + Tools.getIcon(posList[0]);
                posFirIcon.transform.FindChild("Content").GetComponent<UILabel>().text = posList[0];
                // The first position always fills s1; s2 appears only when a second position is
                // listed.
                if (posList.Length == 1)
                {
                    posSecIcon.gameObject.SetActive(false);
                }
                else
                {
                    posSecIcon.spriteName = "hr" + Tools.getIcon(posList[1]);
                    posSecIcon.transform.FindChild("Content").GetComponent<UILabel>().text = posList[1];
                    posSecIcon.gameObject.SetActive(true);
                }
                faceIcon.spriteName = playerConf.resID;
                nameTxt1.text = Tools.QColor(int.Parse(playerConf.quality)) + playerConf.name;

                // Listed players absent from the roster get the mask and a half-transparent name.
                IEnumerable<int> hlist = tList.Where(n => n == int.Parse(pTid));
                if (!hlist.Any())
                {
                    NGUITools.SetActive(maskGo, true);
                    nameTxt1.alpha = 0.5f;
                }
                else
                {
                    NGUITools.SetActive(maskGo, false);
                    nameTxt1.alpha = 1f;
                }
            }
            else
            {
                NGUITools.SetActive(itemGo, false);
            }
        }

        // Up to six entries fit one row, so the backgrounds use the shorter heights.
        if (groupsList.Length <= 6)
        {
            bg1.height = 450;
            bg2.height = 155;
        }
        else
        {
            bg1.height = 582;
            bg2.height = 295;
        }
    }

    void attentionHandle(GameObject go)
    {
        // The limit of three applies only to following; an unfollow request is always sent.
        if (PlayerData.leaseResp.attentionTeam.Count >= 3 && !isAttention)
        {
            Toast.Show("最多只能关注3只球队!");
            return;
        }

        AttentionRep Attention = new AttentionRep();
        Attention.name = "attention";
        Attention.id = tid;
        // true asks to follow, false to unfollow.
        Attention.flag = !isAttention;
        List<object> send;
        List<object> data = new List<object>();
        data.Add(Attention);
        send = data;

        NetWorkBase.NetWorkFunc.Req(send, (Response data1) =>
        {
            GameObject attentionBtn = transform.FindChild("dynamic/AttentionBtn").gameObject;
            // The local list and sprite are switched only in the reply callback, based on the
            // state at the time it runs.
            if (isAttention)
            {
                PlayerData.leaseResp.attentionTeam.Remove(tid);
                attentionBtn.GetComponent<UISprite>().spriteName = "关注";
                isAttention = false;
            }
            else
            {
                PlayerData.leaseResp.attentionTeam.Add(tid);
                attentionBtn.GetComponent<UISprite>().spriteName = "撤销";
                isAttention = true;
            }
        });
    }

    void escHandle(GameObject go)
    {
        if (model != null)
        {
            NGUITools.SetActive(model, true);
        }
        // Destroy takes effect at the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        if (_bc != null)
        {
            _bc(false);
        }
    }
}

/// <summary>
/// Equality comparer for ints, used by Distinct in init. GetHashCode returns the same value for
/// every input, so matching relies on Equals alone.
/// </summary>
public class DuplicateRemoval : IEqualityComparer<int>
{
    /// <summary>
    /// 判断是否相等
    /// </summary>
    public bool Equals(int x, int y)
    {
        if (x == y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 获得HashCode
    /// </summary>
    public int GetHashCode(int obj)
    {
        return 0;
    }
}
