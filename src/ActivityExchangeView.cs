/*
 * Shows one exchange activity's summary: its rule text, its currency item with a quality-colored
 * name, and a button that opens the child "Pop" popup for the same activity. pop is found in Awake
 * and is used only when the button is clicked.
 */
using UnityEngine;


public class ActivityExchangeView : MonoBehaviour {
    public GameObject _ItemModel;
    private ExchangeActivity data;
    private GameObject pop;
    private void Awake()
    {
        pop = transform.FindChild("Pop").gameObject;
    }

    void OnEnable()
    {

    }
    public void init(ExchangeActivity _data)
    {
        data = _data;

        UILabel rule = transform.FindChild("rule").GetComponent<UILabel>();
        rule.text = data.content;
        GameObject btn = transform.FindChild("btn").gameObject;
        // Assigning onClick replaces any earlier handler, so calling init again does not stack
        // clicks. The delegate reads the data field, so it always uses the latest activity.
        UIEventListener.Get(btn).onClick = delegate(GameObject go)
        {
            // The popup is activated before its init, so its Awake has already run and its lookups
            // are ready.
            pop.SetActive(true);
            pop.GetComponent<ActivityExchangePopView>().init(data);
        };

        //奖励
        Transform reward = transform.FindChild("reward");
        ItemConf itemConf = PlayerData.dataConfig.Items[data.itemId];
        GameObject __reward = reward.transform.FindChild("item").gameObject;
        NGUITools.SetActive(__reward, true);
        UISprite __sprite = __reward.gameObject.GetComponent<UISprite>();
        UILabel __txt = __reward.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
        // Here the icon uses resID without the "x" suffix that the popup adds.
        __sprite.spriteName = itemConf.resID;
        __txt.text = Tools.QColor(int.Parse(itemConf.quality), 0) + itemConf.name;

    }
}
