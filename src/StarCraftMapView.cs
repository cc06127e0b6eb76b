/*
 * Fills the star map from PlayerData.starCraftResp each time the object is enabled. Every opponent
 * slot is cleared first, then each starPlayers entry shows its name and fight points in its slot
 * and becomes clickable, and the player's own MyStar slot is filled when a team exists. A click on
 * an opponent slot goes through look, which turns the child's name back into an id for
 * StarCraftView.lookStar. MyStar gets a click handler only while uncollected star money is
 * pending, and getMoneyHandle sends the collect request and hides the money badge on reply. Arrows
 * and the starting scroll position are set only while StarCraftView.isLocation is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarCraftMapView : MonoBehaviour
{
    public StarCraftView _StarCraftView;

    /// <summary>
    /// 星系数据
    /// </summary>
    public Transform StarData;

    public Animation arrowFlashL;

    public Animation arrowFlashR;

    public GameObject arrowFlashLGo;

    public GameObject arrowFlashRGo;

    public AnimationClip starFlash;

    public List<StarRandomMove> animations;

    void Awake()
    {
    }

    void OnEnable()
    {
        // Both arrow animations are stopped first; the isLocation branch below restarts only the
        // arrows whose flag is set.
        arrowFlashL.Stop();
        arrowFlashR.Stop();

        List<StarPlayerData> temp = PlayerData.starCraftResp.starPlayers;
        bool leftEmpty = false;
        bool rightEmpty = false;

        // Resets slots 1 to 15, but id 11 lives in the child Star16, so i = 11 clears Star16 and
        // no child named Star11 is looked up; the same mapping is used below and reversed in look.
        for (int i = 1; i <= 15; i++)
        {
            Transform t = StarData.FindChild("Star" + (i == 11 ? 16 : i));

            NGUITools.SetActive(t.FindChild("info").gameObject, false);
            // Clearing the handler stops a slot that is empty this time from still opening an
            // earlier player.
            UIEventListener.Get(t.gameObject).onClick = null;
        }


        Transform StarMyData;
        StarMyData = StarData.FindChild("MyStar");
        NGUITools.SetActive(StarMyData.FindChild("info").gameObject, false);

        // With a null list every slot stays hidden and both flags stay false, so neither arrow is
        // shown.
        if (temp != null)
        {
            foreach (StarPlayerData data in temp)
            {
                Transform mc;
                // Same 11-to-Star16 mapping as in the reset loop.
                if (data.id == 11)
                    mc = StarData.FindChild("Star16");
                else
                    mc = StarData.FindChild("Star" + data.id);

                NGUITools.SetActive(mc.FindChild("info").gameObject, true);
                UILabel nameTxt = mc.FindChild("info/nameTxt").gameObject.GetComponent<UILabel>();
                UILabel fpTxt = mc.FindChild("info/fpTxt").gameObject.GetComponent<UILabel>();
                nameTxt.text = data.name;
                Debug.Log(mc.gameObject);
                // The NGUI markup colours the prefix yellow ahead of the fight-point number.
                fpTxt.text = "[ffff00]战力[-]"+data.fightPoint;
                UIEventListener.Get(mc.gameObject).onClick = look;

                // leftEmpty marks a player with id 1 to 5 and rightEmpty one with id above 10; ids
                // 6 to 10 set neither flag.
                if (data.id <= 5)
                {
                    leftEmpty = true;
                }
                if (data.id > 10)
                {
                    rightEmpty = true;
                }
            }
        }

        // Arrows and the scroll jump happen only while isLocation holds; it is cleared once a team
        // exists, so later enables hide both arrows and leave the scroll where it was.
        if (_StarCraftView.isLocation)
        {
            if (leftEmpty)
            {
                NGUITools.SetActive(arrowFlashLGo, true);
                arrowFlashL.Play();
            }
            else
            {
                NGUITools.SetActive(arrowFlashLGo, false);
            }

            if (rightEmpty)
            {
                NGUITools.SetActive(arrowFlashRGo, true);
                arrowFlashR.Play();
            }
            else
            {
                NGUITools.SetActive(arrowFlashRGo, false);
            }

            if (PlayerData.starCraftResp.team != null)
            {
                _StarCraftView.isLocation = false;
                
            }
            // Position and clip offset are set together, 1280 units in opposite directions, so the
            // clipped panel shows the content it was moved to.
            _StarCraftView._ScrollView.transform.localPosition = new Vector3(-1280, 0, 0);
            _StarCraftView._ScrollView.panel.clipOffset = new Vector2(1280, 0);
           
        }
        else
        {
            NGUITools.SetActive(arrowFlashLGo, false);
            NGUITools.SetActive(arrowFlashRGo, false);
            
        }

        //查看自己
        if (PlayerData.starCraftResp.team != null)
        {
            Transform MStarMc = StarData.FindChild("MyStar");
            NGUITools.SetActive(MStarMc.FindChild("info").gameObject, true);
            UILabel nameTxt = MStarMc.FindChild("info/nameTxt").gameObject.GetComponent<UILabel>();
            UILabel fpTxt = MStarMc.FindChild("info/fpTxt").gameObject.GetComponent<UILabel>();
            nameTxt.text = PlayerData.starCraftResp.name;
            fpTxt.text = "[ffff00]战力[-]" + PlayerData.starCraftResp.team.getFp();

            // A non-zero getStarMoney makes MyStar clickable and shows the amount, e.g. 12500 as
            // 12,500 through the N0 format; zero removes both the handler and the badge.
            if (PlayerData.starCraftResp.getStarMoney != 0)
            {
                UIEventListener.Get(MStarMc.gameObject).onClick = getMoneyHandle;
                GameObject moneyClip = MStarMc.FindChild("bg/money").gameObject;
                NGUITools.SetActive(moneyClip, true);

                UILabel moneyTxt = MStarMc.FindChild("bg/money/txt").GetComponent<UILabel>();
                moneyTxt.text = PlayerData.starCraftResp.getStarMoney.ToString("N0");

            }
            else
            {
                UIEventListener.Get(MStarMc.gameObject).onClick = null;
                GameObject moneyClip = MStarMc.FindChild("bg/money").gameObject;
                NGUITools.SetActive(moneyClip, false);
            }

        }

        
    }


    void setFlash(Transform mc)
    {
        GameObject bg = mc.FindChild("bg").gameObject;
        if (bg.GetComponent<Animation>() == null)
        {
            Animation t = bg.AddComponent<Animation>();
            t.clip = starFlash;
            t.AddClip(starFlash, "star1");

            StarRandomMove R = bg.AddComponent<StarRandomMove>();
            animations.Add(R);
            R.start();
        }
    }

    void getMoneyHandle(GameObject go)
    {

        StarGetMoneyReq req = new StarGetMoneyReq();
        req.name = "starGetMoney";


        List<object> reqs = new List<object>() { req };

        // On reply the local amount is zeroed and StarCraftView refreshes its money, then MyStar
        // loses its handler until OnEnable finds new money.
        NetWorkBase.NetWorkFunc.Req(reqs, (Response data) =>
        {
            PlayerData.starCraftResp.getStarMoney = 0;
            _StarCraftView.upgradeMoney();

            Transform MStarMc = StarData.FindChild("MyStar");
            UIEventListener.Get(MStarMc.gameObject).onClick = null;
            GameObject moneyClip = MStarMc.FindChild("bg/money").gameObject;
            NGUITools.SetActive(moneyClip, false);

        }, false, true);

    }
    void look(GameObject go) {
        // Skips the four-letter Star prefix of the clicked child's name, so Star7 gives 7 and
        // Star16 gives 16, which maps back to id 11.
        int id = int.Parse(go.name.Substring(4));
        if (id == 16)
        {
            id = 11;
        }
        _StarCraftView.lookStar(id);
    }

    void arrowFlashHandle()
    {

    }
}
