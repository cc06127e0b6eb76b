/*
 * Lists contact groups from the config as a grid of icons with two tabs, and opens a detail popup
 * for the clicked one. OnEnable wires the tab and back buttons and selects tab 0. showData
 * highlights the tab and calls RefreshData, which clears the grid and builds one item per matching
 * config entry. Clicking an item stores its id in ContactShow's static fields before creating the
 * popup. It also hands RefreshData over as the close callback, so the grid is rebuilt when the
 * popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ContactPokedex : MonoBehaviour
{
    public Transform UIGrid;
    public GameObject _ItemModel;
    public GameObject _TeamModel;
    UIScrollBar ScrollBar;
    /// <summary>
    /// Selected tab: 0 lists "all" entries with the team model, 1 lists "mine" entries with the
    /// item model.
    /// </summary>
    int type;
    private UILabel numTxt;
    /// <summary>
    /// Currently highlighted tab sprite, kept across calls so the previous tab can be reset.
    /// </summary>
    UISprite curBtn;
    void Awake()
    {
        ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
        numTxt = transform.FindChild("dynamic/numTxt").GetComponent<UILabel>();
    }
    void OnEnable()
    {
        GameObject btn0 = transform.FindChild("dynamic").FindChild("pageBtn").FindChild("btn0").gameObject;
        GameObject btn1 = transform.FindChild("dynamic").FindChild("pageBtn").FindChild("btn1").gameObject;

        UIEventListener.Get(btn0).onClick = btnHandle;
        UIEventListener.Get(btn1).onClick = btnHandle;

        type = 0;
        showData(0);

        // Shows the size of the whole Contact table, not the count for the tab being shown.
        numTxt.text = PlayerData.dataConfig.Contact.Count.ToString();
        GameObject backBtn = GameObject.Find("back");

        UIEventListener.Get(backBtn).onClick = backHandle;
    }
    public void backHandle(GameObject go)
    {
        Tools.UISwitchBack(gameObject);
    }

    void btnHandle(GameObject btn)
    {
        // Tab objects are named "btn0" and "btn1", so the text after "btn" is the tab index.
        int i = int.Parse(btn.name.Substring(3));
        type = i;
        showData(type);
        ScrollBar.value = 0;
    }
    void showData(int pos)
    {
        GameObject btnObj = transform.FindChild("dynamic/pageBtn/btn" + pos).gameObject;

        if (curBtn != null)
        {
            // Restores the previous tab to its normal sprite and width before the new one is
            // enlarged.
            curBtn.spriteName = "phb25";
            curBtn.width = 132;
        }

        curBtn = btnObj.GetComponent<UISprite>();
        curBtn.spriteName = "phb24";
        curBtn.width = 144;

        RefreshData(true);
    }

    /// <summary>
    /// The popup calls this with false on close, so the grid is rebuilt with fresh attention
    /// markers while the scroll position is kept.
    /// </summary>
    public void RefreshData(bool refres)
    {
        ExtString.clear(UIGrid);
        List<string> tidList = new List<string>();
        // Any type other than 0 or 1 leaves the list empty and the grid blank.
        switch (type)
        {
            case 0:
                tidList = PlayerData.dataConfig.Contact.Where(n => n.Value.type == "all").Select(n => n.Value.tid).ToList();
                break;
            case 1:
                tidList = PlayerData.dataConfig.Contact.Where(n => n.Value.type == "mine").Select(n => n.Value.tid).ToList();
                break;
        }

        int diffw = 120;
        int diffh = -110;
        int minw = -476;
        int minh = 619;
        int i = 0;
        GameObject singleitemModel = type == 0 ? _TeamModel : _ItemModel;
        foreach (string tid in tidList)
        {
            // Eight columns 120 apart, rows 110 down: for i = 9, x = -476 + 120 = -356 and y = 619
            // - 110 = 509. i / 8 is integer division, so the Floor changes nothing.
            int w = minw + diffw * (i % 8);
            float h = minh + diffh * Mathf.Floor(i / 8);

            GameObject go = Instantiate(singleitemModel) as GameObject;
            go.transform.parent = UIGrid;
            go.transform.localPosition = new Vector3(w, h, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            // The name carries the tid; itemHandle reads it back after the "item" prefix.
            go.name = "item" + tid;
            go.GetComponent<UISprite>().spriteName = PlayerData.dataConfig.Contact[tid.ToString()].res;

            if (type == 0)
            {
                // The attention marker exists only on the "all" tab and is shown when the tid is
                // in the player's followed list.
                IEnumerable<int> atn = PlayerData.leaseResp.attentionTeam.Where(n => n == int.Parse(tid));
                if (atn.Any())
                {
                    go.transform.Find("Attention").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.Find("Attention").gameObject.SetActive(false);
                }
            }

            UIEventListener.Get(go).onClick = itemHandle;
            i++;
        }
        if (refres)
        {
            ScrollBar.value = 0;
        }
    }

    void itemHandle(GameObject btn)
    {
        int tid = int.Parse(btn.name.Substring(4));
        // Type 1 makes the popup count members among the player's own players.
        ContactShow._type = 1;
        ContactShow._id = tid;

        ContactShow._bc = RefreshData;

        GameObject contactPopModel = Resources.Load("Prefabs/Toast/ContactPop") as GameObject;
        GameObject go1 = Instantiate(contactPopModel) as GameObject;
        go1.transform.parent = GameObject.Find("UI Root").transform;
        go1.transform.localPosition = Vector3.zero;
        go1.transform.localScale = Vector3.one;

        NGUITools.SetActive(go1, true);
    }
}
