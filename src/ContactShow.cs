/*
 * Shows up to five contact-group icons for an id list and opens the ContactPop popup when one is
 * clicked. The caller sets _ids, type and _fc, then calls init. showContact copies these into the
 * static fields that ContactPop reads in its OnEnable, and does so before the popup is
 * instantiated.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContactShow : MonoBehaviour
{
    [HideInInspector]
    public List<int> _ids;
    [HideInInspector]
    public FightCtor _fc;
    [HideInInspector]
    public int type = 1;
    /// <summary>
    /// Static handoff to ContactPop; set before each popup is created.
    /// </summary>
    [HideInInspector]
    public static int _type;
    [HideInInspector]
    public static int _id;
    [HideInInspector]
    public static FightCtor fc;

    [HideInInspector]
    public static System.Action<bool> _bc;
    [HideInInspector]
    public static Dictionary<string, Players> players;
    void Awake()
    {

    }
    public void init()
    {
        for (int i = 0; i < 5; i++)
        {
            UISprite logo = transform.FindChild("logo" + i).GetComponent<UISprite>();
            UISprite team = transform.FindChild("team" + i).GetComponent<UISprite>();
            // Each of the five slots has a "logo" and a "team" sprite. "all" groups use the team
            // one and others the logo, while slots past the end of _ids hide both.
            if (_ids.Count > i)
            {
                ContactConf dataConfList = PlayerData.dataConfig.Contact[_ids[i].ToString()];
                if (dataConfList.type == "all")
                {
                    team.spriteName = dataConfList.res;
                    UIEventListener.Get(team.gameObject).onClick = showContact;
                    NGUITools.SetActive(team.gameObject, true);
                    NGUITools.SetActive(logo.gameObject, false);
                }
                else
                {
                    logo.spriteName = dataConfList.res;
                    UIEventListener.Get(logo.gameObject).onClick = showContact;
                    NGUITools.SetActive(logo.gameObject, true);
                    NGUITools.SetActive(team.gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(logo.gameObject, false);
                NGUITools.SetActive(team.gameObject, false);
            }
        }
    }
    void showContact(GameObject btn)
    {
        // "logo" and "team" both have four letters, so the rest of the name is the slot index;
        // "team2" gives 2.
        int pos = int.Parse(btn.name.Substring(4));

        _type = type;
        _id = _ids[pos];
        fc = _fc;

        GameObject contactPopModel = Resources.Load("Prefabs/Toast/ContactPop") as GameObject;
        GameObject go1 = Instantiate(contactPopModel) as GameObject;
        go1.transform.parent = GameObject.Find("UI Root").transform;
        go1.transform.localPosition = Vector3.zero;
        go1.transform.localScale = Vector3.one;

        NGUITools.SetActive(go1, true);
    }
}
