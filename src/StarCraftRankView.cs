/*
 * Shows the player's own alliance ranking on the left and the full ranking list in a grid each
 * time the view is enabled. Rows are cloned from _ItemModel and named by their index, so
 * infoHandle can find the matching StarRankData entry and send a lookStarPlayer request. The
 * reward button is live only while isRankReward is set; rewardStarHandle claims the reward, then
 * turns off row colliders and greys the button on reply. The shared back button is rebound to this
 * view on every enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarCraftRankView : MonoBehaviour {

    public StarCraftView _StarCraftView;

    public Transform UIGrid;
    public GameObject _ItemModel;
    private UIScrollView ScrollView;

    void Awake()
    {
        // Found by object name across the scene, so whichever active object is called Scroll View
        // is used.
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
    }

    void OnEnable()
    {
        // The science view binds the same back object, so its handler is replaced on each enable
        // to route to rankingBackHandle.
        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = backHandle;

        //刷新左侧
        StarCraftResp data = PlayerData.starCraftResp;
        Transform content = transform.FindChild("downContent");
        UISprite node_logo = content.FindChild("logo").GetComponent<UISprite>();
        UISprite node_Shading = content.FindChild("Shading").GetComponent<UISprite>();
        UILabel node_nameTxt = content.FindChild("nameTxt").GetComponent<UILabel>();
        UILabel node_fpTxt = content.FindChild("fpTxt").GetComponent<UILabel>();
        UILabel node_levelTxt = content.FindChild("levelTxt").GetComponent<UILabel>();
        UILabel node_fmlTxt = content.FindChild("fmlTxt").GetComponent<UILabel>();
        UILabel node_rankTxt = content.FindChild("rankTxt").GetComponent<UILabel>();
        UILabel node_rankingTxt = content.FindChild("rankingTxt").GetComponent<UILabel>();
        GameObject node_rewardStar = content.FindChild("rewardStar").gameObject;
       
        node_logo.spriteName = PlayerData.roleInfo.teamLogo.ToString();
        node_Shading.spriteName = "联盟名称边框" + data.starLogo;
        node_nameTxt.text = data.name;
        node_fpTxt.text = "战力" + data.team.getFp().ToString();
        node_levelTxt.text = "LV." + data.fmLevel;
        node_fmlTxt.text = "阵型：" + data.fmName;
        node_rankTxt.text = data.rankSocre.ToString();
        node_rankingTxt.text = data.ranking.ToString();
        // isRankReward picks both the click handler and the sprite, so the button is clickable
        // only while a reward is pending.
        if (data.isRankReward)
        {
            UIEventListener.Get(node_rewardStar).onClick = rewardStarHandle;
            UISprite mcSprite = node_rewardStar.GetComponent<UISprite>();
            mcSprite.spriteName = "rwl3";
        }
        else
        {
            UIEventListener.Get(node_rewardStar).onClick = null;
            UISprite mcSprite = node_rewardStar.GetComponent<UISprite>();
            mcSprite.spriteName = "rwl6";
        }


        updateList();


    }

    private void updateList()
    {
        ScrollView.ResetPosition();
        ExtString.clear(UIGrid);
        List<StarRankData> temp = PlayerData.starRankListResp.starRanks;
        int num = 0;
        int offsetY = -126;
        int offsetX = 498;
        int offetY2 = 38;

        int alpha = 0;
        foreach (StarRankData data in temp)
        {
            int posX = offsetX;
            // Rows step down 126 units from y = 38 at x = 498: index 0 at 38, 1 at -88, 2 at -214.
            int posY = offetY2 + offsetY * (alpha);

            GameObject mc = Instantiate(_ItemModel) as GameObject;
            // Reparenting keeps the world transform, so the scale is reset to 1 afterwards to fit
            // the grid's local space.
            mc.transform.parent = UIGrid;
            mc.transform.localPosition = new Vector3(posX, posY, 0);
            mc.transform.localScale = new Vector3(1f, 1f, 1f);
            // infoHandle parses this item prefix plus index, e.g. item3 reads starRanks[3].
            mc.name = "item" + alpha;
            UISprite node_logo = mc.transform.FindChild("logo").GetComponent<UISprite>();
            UISprite node_Shading = mc.transform.FindChild("Shading").GetComponent<UISprite>();
            UILabel node_nameTxt = mc.transform.FindChild("nameTxt").GetComponent<UILabel>();
            UILabel node_fpTxt = mc.transform.FindChild("fpTxt").GetComponent<UILabel>();
            UILabel node_levelTxt = mc.transform.FindChild("levelTxt").GetComponent<UILabel>();
            UILabel node_fmlTxt = mc.transform.FindChild("fmlTxt").GetComponent<UILabel>();
            UILabel node_rankTxt = mc.transform.FindChild("rankTxt").GetComponent<UILabel>();
            GameObject node_rank = mc.transform.FindChild("Rank").gameObject;
            GameObject node_lookBtn = mc.transform.FindChild("lookBtn").gameObject;
            node_logo.spriteName = data.teamLogo.ToString();
            node_Shading.spriteName = "联盟名称边框" + data.starLogo;
            node_nameTxt.text = data.name;
            node_fpTxt.text = "战力" + data.fightPoint.ToString();
            node_levelTxt.text = "LV." + data.fmLevel;
            node_fmlTxt.text = "阵型：" + data.fmName;
            node_rankTxt.text = data.rankSocre.ToString();
            RankView.Rank rank = new RankView.Rank(node_rank);
            UIEventListener.Get(node_lookBtn).onClick = infoHandle;

            alpha++;
            // The counter is raised before SetNumber, so shown ranks start at 1 while row names
            // start at item0.
            rank.SetNumber(alpha);
        }
    }
    void infoHandle(GameObject go)
    {
        // The clicked lookBtn's parent is the row; its index matches only while starRanks is the
        // list the rows were built from.
        int id = int.Parse(go.transform.parent.name.Substring(4));
        StarRankData data = PlayerData.starRankListResp.starRanks[id];

        LookStarPlayerReq req = new LookStarPlayerReq();
        req.name = "lookStarPlayer";
        req.id = data.id;


        List<object> reqs = new List<object>() { req };

        // Nothing local changes here; StarCraftView.lookStarPlayerHandle takes over once the reply
        // arrives.
        NetWorkBase.NetWorkFunc.Req(reqs, (Response resp) =>
        {
            _StarCraftView.lookStarPlayerHandle();
        }, false, true);
    }
    void rewardStarHandle(GameObject go)
    {
        StarGetRankRewardReq req = new StarGetRankRewardReq();
        req.name = "starGetRankReward";


        List<object> reqs = new List<object>() { req };

        NetWorkBase.NetWorkFunc.Req(reqs, (Response data) =>
        {
            // On reply the row colliders are turned off before StarCraftView.rewardRankHandle
            // runs, then the local flag is cleared and the button gets the same inactive state
            // OnEnable uses when no reward is pending.
            setCollider(false);
            _StarCraftView.rewardRankHandle();
            StarCraftResp data2 = PlayerData.starCraftResp;
            Transform content = transform.FindChild("downContent");
            GameObject node_rewardStar = content.FindChild("rewardStar").gameObject;
            data2.isRankReward = false;
            UIEventListener.Get(node_rewardStar).onClick = null;
            UISprite mcSprite = node_rewardStar.GetComponent<UISprite>();
            mcSprite.spriteName = "rwl6";

        }, false, true);
    }
    void backHandle(GameObject go)
    {
        _StarCraftView.rankingBackHandle();
    }
    public void setCollider(bool flag)
    {
        // Each child of UIGrid needs a BoxCollider and a lookBtn child with one, since both
        // GetComponent results are used directly.
        foreach (Transform mc in UIGrid.transform)
        {
            mc.GetComponent<BoxCollider>().enabled = flag;
            mc.FindChild("lookBtn").GetComponent<BoxCollider>().enabled = flag;
        }
    }
}
