/*
 * Result screen after a match against a friend. It shows both team logos, the score from
 * PlayerData.fightFriendResp, up to three stars by goal difference and up to seven reward slots.
 * friendInfo must be set before the view is enabled, because its logo is read here. The report
 * button opens FrFightEndView. The go button re-enables the reward slots and returns to the friend
 * info screen.
 */
using UnityEngine;

public class FrFightResultView : MonoBehaviour
{
    public FrFightEndView _FrFightEndView;
    public FriendData friendInfo;
    private GameObject star1;
    private GameObject star2;
    private GameObject star3;

    void OnEnable()
    {
        UISprite myLogo = GameObject.Find("myLogo").GetComponent<UISprite>();
        UISprite rivalLogo = GameObject.Find("rivalLogo").GetComponent<UISprite>();
        UILabel socreTxt = GameObject.Find("socre").GetComponent<UILabel>();
        GameObject go_report = GameObject.Find("report_btn");
        GameObject go_go = GameObject.Find("go_btn");

        // Stars are cached on the first enable because GameObject.Find skips inactive objects, so
        // a star hidden after one match could not be found again.
        if (star1 == null) star1 = GameObject.Find("star1");
        if (star2 == null) star2 = GameObject.Find("star2");
        if (star3 == null) star3 = GameObject.Find("star3");

        LookFriendResp data = PlayerData.lookFriendResp;
        FightFriendResp data1 = PlayerData.fightFriendResp;
        myLogo.spriteName = PlayerData.roleInfo.teamLogo.ToString();
        rivalLogo.spriteName = friendInfo.teamLogo.ToString();
        socreTxt.text = data1.myScore + " - " + data1.rivalScore;

        // Goal difference sets the stars: 3-1 gives 2, showing star1 and star2; a draw or loss
        // shows none; 3 or more shows all three.
        int result = data1.myScore - data1.rivalScore;
        NGUITools.SetActive(star3, result >= 3);
        NGUITools.SetActive(star2, result >= 2);
        NGUITools.SetActive(star1, result >= 1);

        UIEventListener.Get(go_report).onClick = reportHandle;
        UIEventListener.Get(go_go).onClick = delegate (GameObject go)
        {
            // The slots are reactivated through transform.FindChild, which reaches inactive
            // children, so that showReward's GameObject.Find can locate every slot on the next
            // enable.
            for (int i = 0; i <= 6; i++)
            {
                GameObject goi = transform.FindChild("dynamic").FindChild("reward" + i).gameObject;
                NGUITools.SetActive(goi, true);
            }

            NGUITools.SetActive(this.gameObject, false);
            NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Friends").FindChild("FriendInfo").gameObject, true);
        };

        showReward();
    }

    /// <summary>
    /// Fills slots in order: experience, then money, then each item, and hides the remaining slots
    /// up to reward6. With experience and two items, reward0 to reward2 are filled and reward3 to
    /// reward6 are hidden.
    /// </summary>
    void showReward()
    {
        Reward data = PlayerData.fightFriendResp.reward;
        if (data == null)
        {
            // Hides slots reward0 to reward6; the go button re-enables them.
            for (int i = 0; i <= 6; i++)
            {
                GameObject go_r = GameObject.Find("reward" + i);
                NGUITools.SetActive(go_r, false);
            }
            return;
        }
        int currentI = 0;
        // A zero amount takes no slot, so the next reward moves up one position.
        if (data.exp != 0)
        {
            GameObject go_reward = GameObject.Find("reward" + currentI);
            UISprite mc = go_reward.transform.FindChild("mc").gameObject.GetComponent<UISprite>();
            UILabel numTxt = go_reward.transform.FindChild("numTxt").gameObject.GetComponent<UILabel>();
            UILabel nameTxt = go_reward.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();

            mc.spriteName = "icon5";
            numTxt.text = data.exp.ToString();
            nameTxt.text = "经验";
            currentI++;
        }
        if (data.money != 0)
        {
            GameObject go_reward = GameObject.Find("reward" + currentI);
            UISprite mc = go_reward.transform.FindChild("mc").gameObject.GetComponent<UISprite>();
            UILabel numTxt = go_reward.transform.FindChild("numTxt").gameObject.GetComponent<UILabel>();
            UILabel nameTxt = go_reward.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();

            mc.spriteName = "icon5";
            numTxt.text = data.money.ToString();
            nameTxt.text = "金钱";
            currentI++;
        }
        if (data.items != null)
        {
            foreach (Item im in data.items)
            {

                GameObject go_reward = GameObject.Find("reward" + currentI);
                UISprite mc = go_reward.transform.FindChild("mc").gameObject.GetComponent<UISprite>();
                UILabel numTxt = go_reward.transform.FindChild("numTxt").gameObject.GetComponent<UILabel>();
                UILabel nameTxt = go_reward.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();

                // Item names come from the item config, keyed by tid as a string.
                ItemConf itemInfo = PlayerData.dataConfig.Items[im.tid.ToString()];

                mc.spriteName = "icon5";
                numTxt.text = im.num.ToString();
                nameTxt.text = itemInfo.name;
                currentI++;
            }
        }
        for (int i = currentI; i <= 6; i++)
        {
            GameObject go_r = GameObject.Find("reward" + i);
            NGUITools.SetActive(go_r, false);
        }
    }

    private void reportHandle(GameObject go)
    {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(_FrFightEndView.gameObject, true);
    }

}
