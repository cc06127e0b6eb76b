/*
 * Fills the player bar with role and star-craft values from PlayerData each time it is enabled;
 * InitData is public, so the bar can be refilled while it stays open.
 */
using UnityEngine;

public class StarCraftPlayerInfoBar : MonoBehaviour
{
    private UIScrollBar _Expbar;
    public UILabel _rankSocre;
    private UILabel _RMB;
    public UILabel _Money;
    private UILabel _TName;
    private UILabel _Lv;
    private UILabel _LExp;
    private UILabel _fpTxt;
    private UILabel _rankTxt;
    private UILabel _changeRankTxt;
    private UISprite _TLogo;
    private UISprite _VIPLV;
    private UISprite _arrow;

    void Awake()
    {
        // Each child path must exist, because every lookup result is used without a check; the
        // public _rankSocre and _Money are overwritten here as well.
        _Expbar = transform.Find("Exp").GetComponent<UIScrollBar>();
        _rankSocre = transform.Find("Labels/Energy").GetComponent<UILabel>();
        _RMB = transform.Find("Labels/RMB").GetComponent<UILabel>();
        _Money = transform.Find("Labels/Money").GetComponent<UILabel>();
        _TName = transform.Find("Labels/TName").GetComponent<UILabel>();
        _Lv = transform.Find("Labels/Lv").GetComponent<UILabel>();
        _LExp = transform.Find("Labels/LExp").GetComponent<UILabel>();
        _TLogo = transform.Find("TLogo").GetComponent<UISprite>();
        _VIPLV = transform.Find("VIPLV").GetComponent<UISprite>();
        _fpTxt = transform.Find("Labels/fpTxt").GetComponent<UILabel>();
        _rankTxt = transform.Find("Labels/rankTxt").GetComponent<UILabel>();
        _changeRankTxt = transform.Find("Labels/changeRankTxt").GetComponent<UILabel>();
        _arrow = transform.Find("arrow").GetComponent<UISprite>();
    }

    void OnEnable()
    {
        InitData();
    }

    public void InitData()
    {
        _rankSocre.text = PlayerData.starCraftResp.rankSocre.ToString();
        _RMB.text = PlayerData.roleInfo.rmb.ToString("N0") + string.Empty;
        _Money.text = PlayerData.starCraftResp.starMoney.ToString("N0") + string.Empty;
        _TName.text = PlayerData.starCraftResp.name + string.Empty;
        _Lv.text = "Lv." + PlayerData.roleInfo.level;
        _TLogo.spriteName = PlayerData.roleInfo.teamLogo + string.Empty;
        _VIPLV.spriteName = "s" + PlayerData.roleInfo.vip;
        _fpTxt.text = "[ffff00]战力[-]"+PlayerData.starCraftResp.team.getFp();
        _rankTxt.text = "联盟排名:"+PlayerData.starCraftResp.ranking;
        // The sign of changeRanking picks the arrow: unflipped for a gain, flipped vertically for
        // a drop, hidden along with its number for zero. The label always gets the absolute value,
        // e.g. -3 shows 3.
        if (PlayerData.starCraftResp.changeRanking > 0)
        {
            _arrow.flip = UIBasicSprite.Flip.Nothing;
            NGUITools.SetActive(_changeRankTxt.gameObject, true);
            NGUITools.SetActive(_arrow.gameObject, true);
        }
        else if (PlayerData.starCraftResp.changeRanking < 0)
        {
            _arrow.flip = UIBasicSprite.Flip.Vertically;
            NGUITools.SetActive(_changeRankTxt.gameObject, true);
            NGUITools.SetActive(_arrow.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(_changeRankTxt.gameObject, false);
            NGUITools.SetActive(_arrow.gameObject, false);
        }

        _changeRankTxt.text = Mathf.Abs(PlayerData.starCraftResp.changeRanking) + "";
        // The next level's Exp entry is looked up by that level as a string, e.g. level 20 reads
        // key "21"; from level 99 on the divisor is 1.
        float exp = PlayerData.roleInfo.level >= 99 ? 1f : float.Parse(PlayerData.dataConfig.Exp[string.Empty + (PlayerData.roleInfo.level + 1)].exp);
        SetExp(PlayerData.roleInfo.exp / exp);
    }


    public void SetExp(float v)
    {
        _Expbar.barSize = v;
        // The percentage is truncated, so 0.456 shows 45%.
        _LExp.text = (int)(v * 100) + "%";
    }

}
