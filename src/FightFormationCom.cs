/*
 * Shows one named formation and fills its player slots. setData sets the name label, hides the
 * formation child that was shown last (kept in fm), activates the child named after the formation,
 * then fills each player slot. For each player entry it finds the slot named by the key and sets
 * an icon chosen from that key, plus a name label coloured by quality. When _ChangePlayer is set,
 * it also routes drops on each slot to that handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightFormationCom : MonoBehaviour
{

    private UILabel nameTxt;
    private Transform fm;

    public ChangePlayer _ChangePlayer;

    void Awake()
    {
        nameTxt = this.transform.FindChild("fmName").gameObject.GetComponent<UILabel>();
    }

    public void setData(string fmName, Dictionary<string, Players> players)
    {
        //显示阵型名称
        if (nameTxt == null)
        {
            nameTxt = this.transform.FindChild("fmName").gameObject.GetComponent<UILabel>();
        }
        if (nameTxt != null)
        {
            nameTxt.text = fmName;
        }

        //管理阵型显示
        if (fm != null)
        {
            NGUITools.SetActive(fm.gameObject, false);
        }
        // Hyphens are stripped to find the child, so "4-4-2" looks up a child named "442".
        fm = this.transform.FindChild(fmName.Replace("-", string.Empty));
        NGUITools.SetActive(fm.gameObject, true);

        //视阵型显示球员的名称、Icon
        foreach (KeyValuePair<string, Players> kvp in players)
        {
            Debug.Log(kvp.Key);
            Transform pos = fm.FindChild(kvp.Key);
            UISprite pIcon = pos.gameObject.GetComponent<UISprite>();
            UILabel pName = pos.FindChild("name").gameObject.GetComponent<UILabel>();

            pIcon.spriteName = getIcon(kvp.Key);
            pName.text = Tools.QColor(int.Parse(kvp.Value.quality), 1) + kvp.Value.name + "[-]";

            if (_ChangePlayer != null)
            {
                UIEventListener.Get(pos.gameObject).onDrop = _ChangePlayer.playerSelfHandle;
            }
        }

    }

    private string getIcon(string pos)
    {
        string icon = string.Empty;
        // The checks run in order and the first substring match wins; keys matching none get
        // "icon0".
        if (pos.IndexOf("FW") != -1 || pos.IndexOf("ST") != -1)
        {
            icon = "icon3";
        }
        else if (pos.IndexOf("SMF") != -1 || pos.IndexOf("AMF") != -1 || pos.IndexOf("DMF") != -1)
        {
            icon = "icon2";
        }
        else if (pos.IndexOf("CB") != -1 || pos.IndexOf("SB") != -1)
        {
            icon = "icon1";
        }
        else
        {
            icon = "icon0";
        }
        return icon;
    }

}
