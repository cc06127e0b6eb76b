/*
 * Lists the league fixtures between the team in teamName and teamLogo and each opponent in
 * PlayerData.rivalLeagueDataResp.leagueData, with one instantiated row per opponent, rebuilt on
 * every enable. The public fields must be set before the panel is enabled, since OnEnable reads
 * them at once. Each row's left half shows this team on the left with the home score, and its
 * right half swaps the sides and shows the away score. The info button asks the server for the
 * team by id and opens FriendInfo; back returns to the Score panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueInfo : MonoBehaviour
{
    public Transform UIGrid;

    public GameObject _ItemModel;

    UIScrollView ScrollView;
    UIScrollBar ScrollBar;

    UILabel roundTxt;
    GameObject infoBtn;

    GameObject back;
    GameObject socreView;
    GameObject friendInfoView;

    [HideInInspector]
    public string teamName;
    [HideInInspector]
    public int teamLogo;
    [HideInInspector]
    public string id;

    void Awake()
    {
        back=GameObject.Find("back");
        socreView=GameObject.Find("Main").transform.FindChild("League").FindChild("Score").gameObject;
        friendInfoView=GameObject.Find("Main").transform.FindChild("League").FindChild("FriendInfo").gameObject;
        ScrollView =GameObject.Find("Scroll View").GetComponent<UIScrollView>();
        ScrollBar =GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
        roundTxt =transform.FindChild("dynamic/roundTxt").GetComponent<UILabel>();
        infoBtn =transform.FindChild("dynamic/infoBtn").gameObject;
    }

    void OnEnable()
    {
        UIEventListener.Get(back).onClick = backHandle;
        UIEventListener.Get(infoBtn).onClick = infoHandle;
        // The level comes from the rival's response but is turned into text through
        // leagueDataResp.getLevelTxt.
        string lString = PlayerData.leagueDataResp.getLevelTxt(PlayerData.rivalLeagueDataResp.leagueLevel);
        roundTxt.text = "[ffff00]"+lString+"[-]联赛[ffff00]" + teamName + "[-]的比赛详情";

        UIGrid.clear();
        List<LeagueData> list = PlayerData.rivalLeagueDataResp.leagueData;
        int k = 0;
        // Rows are placed by hand: x stays at -505 and y is 18 - 214*i, so row 0 sits at 18 and
        // row 2 at -410.
        int h = -214;
        int w = -505;
        int down = 18;
        int i = 0;
        foreach (LeagueData data in list)
        {
            int x = w;
            int y = down + h * i;

            GameObject item = Instantiate(_ItemModel) as GameObject;
            item.transform.parent = UIGrid;
            item.transform.localPosition = new Vector3(x, y, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.name = "item" + i;

            UISprite logoL=item.transform.FindChild("left/logoL").GetComponent<UISprite>();
            UISprite logoR=item.transform.FindChild("left/logoR").GetComponent<UISprite>();
            UILabel nameL=item.transform.FindChild("left/logoL/name").GetComponent<UILabel>();
            UILabel nameR=item.transform.FindChild("left/logoR/name").GetComponent<UILabel>();
            // This local roundTxt is the row's own label and hides the field of the same name; the
            // header was already set above.
            UILabel roundTxt=item.transform.FindChild("left/roundTxt").GetComponent<UILabel>();
            logoL.spriteName=teamLogo+"";
            logoR.spriteName=data.teamLogo+"";
            nameL.text=teamName;
            nameR.text=data.teamName;
            // An empty score string marks an unplayed match and shows a placeholder label instead.
            roundTxt.text=data.homeScore==string.Empty?"未赛":data.homeScore;

            UISprite logoL1=item.transform.FindChild("right/logoL").GetComponent<UISprite>();
            UISprite logoR1=item.transform.FindChild("right/logoR").GetComponent<UISprite>();
            UILabel nameL1=item.transform.FindChild("right/logoL/name").GetComponent<UILabel>();
            UILabel nameR1=item.transform.FindChild("right/logoR/name").GetComponent<UILabel>();
            UILabel roundTxt1=item.transform.FindChild("right/roundTxt").GetComponent<UILabel>();
            logoL1.spriteName=data.teamLogo+"";
            logoR1.spriteName=teamLogo+"";
            nameL1.text=data.teamName;
            nameR1.text=teamName;
            roundTxt1.text=data.awayScore==string.Empty?"未赛":data.awayScore;
            
            i++;
        }
        // Puts the scroll bar back at its start after the rows are rebuilt.
        ScrollBar.value = 0;
    }

    void infoHandle(GameObject b)
    {
        LookFriendReq lreq = new LookFriendReq()
        {
            name = "lookFriend",
            id = id
        };
        // On reply, FriendInfo is set up the same way as the leaderboard's row click, but this
        // panel is hidden before FriendInfo is shown.
        NetWorkBase.NetWorkFunc.Req(new System.Collections.Generic.List<object>() { lreq }, data =>
            {
                var friendInfo=friendInfoView.GetComponent<FriendsInfo>();
            friendInfo.flag=false;
                friendInfo.isLeague=true;
            friendInfo.friendInfo=new FriendData();
            friendInfo.friendInfo.fightPoint=PlayerData.lookFriendResp.teamResp.fightPoint;
                NGUITools.SetActive(this.gameObject,false);
            NGUITools.SetActive(friendInfoView,true);
        },false, true);
    }

    void backHandle(GameObject b)
    {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(socreView,true);
    }

}
