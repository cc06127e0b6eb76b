/*
 * Shows the league entry notice. On each enable it picks one message from
 * PlayerData.leagueDataResp, places the pao marker for the current league level and swaps the hall
 * music for the league track. When HomeCtor.openPage is "League" or the response is not new, it
 * closes itself at once, opens League/Main and clears openPage. OK moves on to League/Main; back
 * goes to MainHall and restores the hall music.
 */
using UnityEngine;

public class LeagueEnter : MonoBehaviour
{
    GameObject goPa;
    GameObject back;
    GameObject okBtn;

    UILabel infoTxt;
    GameObject pao;
    GameObject shengji;
    void Awake()
    {
        goPa = GameObject.Find("Main").transform.FindChild("League").gameObject;
        back = GameObject.Find("back");
        okBtn = transform.FindChild("dynamic/OK").gameObject;
        infoTxt = transform.FindChild("dynamic/info").GetComponent<UILabel>();
        pao = transform.FindChild("dynamic/pao").gameObject;
        shengji = transform.FindChild("dynamic/shengji").gameObject;
    }
    void OnEnable()
    {
        // The handlers are assigned, not added, so enabling again does not stack them.
        UIEventListener.Get(back).onClick = backHandle;
        UIEventListener.Get(okBtn).onClick = okHandle;
        LeagueDataResp resp = PlayerData.leagueDataResp;
        // The checks run in order and the first match wins: a zero old level comes first, then
        // state 1 and -1, then the ranking cases. For example, old level 1 with ranking 18 reaches
        // the fourth branch only when state is neither 1 nor -1.
        if (resp.oldLeagueLevel == 0)
        {
            infoTxt.text = "恭喜获得联赛资格！\n横扫对手，获取晋级，等你来战！";
        }
        else if (resp.state == 1)
        {
            NGUITools.SetActive(shengji, true);
            infoTxt.text = "上赛季，无数对手被你踩在脚下，最终排名[ffff00]" + resp.oldRanking + "[-](积分[ffff00]" + resp.oldScore + "[-])。\n恭喜你晋级[ffff00]" + resp.getLevelTxt(resp.leagueLevel) + "[-]联赛，继续大战四方！";
        }
        else if (resp.state == -1)
        {
            infoTxt.text = "What a pity! 上个赛季你排名[ffff00]" + resp.oldRanking + "[-]位，不幸降到了[ffff00]" + resp.getLevelTxt(resp.leagueLevel) + "[-]联赛。\n赶快重整旗鼓，杀回来！";
        }
        else if (resp.oldLeagueLevel == 1 && resp.oldRanking > 17)
        {
            infoTxt.text = "拜托，你已经降无可降了，联赛只拿这么点积分，能再惨点吗？\n希望下个赛季不要再降级区看到你了！！！";
        }
        else if (resp.oldLeagueLevel == 4 && resp.oldRanking == 1)
        {
            infoTxt.text = "恭喜无敌王者[ffff00]" + PlayerData.roleInfo.name + "[-]再次获得[ffff00]" + resp.getLevelTxt(resp.leagueLevel) + "[-]联赛冠军（积分[ffff00]" + resp.oldScore + "[-])期待下个赛季继续霸气外露，横扫四方！！！";
        }
        else
        {
            infoTxt.text = "由于上个赛季你慵懒了，只获得了[ffff00]" + resp.oldRanking + "[-]名（积分[ffff00]" + resp.oldScore + "[-])能打起精神，稍微努点力吗，大懒虫！";
        }
        // Each league level moves the marker 260 to the right of -160: level 1 gives -160 and
        // level 3 gives 360.
        pao.transform.localPosition = new Vector3(-160 + (resp.leagueLevel - 1) * 260, -86, 0);

        SoundDrive.RemoveSound("大厅背景音乐截取");
        SoundDrive.Play("联赛", -1, 0.4f, true);
        // The music has already been switched above, so skipping this screen still leaves the
        // league track playing.
        if (HomeCtor.openPage == "League" || !resp.isNew)
        {
            NGUITools.SetActive(this.gameObject, false);
            NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("League").FindChild("Main").gameObject, true);
            HomeCtor.openPage = string.Empty;
        }
    }

    void okHandle(GameObject b)
    {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("League").FindChild("Main").gameObject, true);
    }

    void backHandle(GameObject b)
    {
        NGUITools.SetActive(shengji, false);
        NGUITools.SetActive(goPa, false);
        Tools.UISwitch(this.gameObject, "MainHall", "Main");
        SoundDrive.RemoveSound("联赛");
        SoundDrive.Play("大厅背景音乐截取", -1, 0.4f, true);
    }
}
