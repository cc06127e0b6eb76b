/*
 * Shows one player's details from the bag. OnEnable reads the assigned player and its config entry
 * to fill in the quality-coloured name, ability, stars, six stats, skill and up to two positions.
 * showPlayer then builds a 3D model under the camera's PlayerShow node. The right button closes
 * the view and turns the bag's colliders back on.
 */
using UnityEngine;

/// <summary>
/// 球员详情
/// </summary>
public class PopPlayerView : MonoBehaviour {
    //背包view
    public BagView _BagView;
    public Players player;
    public GameObject _PlayerModel;
    [HideInInspector]
    public Transform _PlayerShow;
    [HideInInspector]
    public GameObject playerItem;

    /// <summary>
    /// Cached once here; showPlayer parents each new model under it.
    /// </summary>
    private void Awake() {
        _PlayerShow = transform.FindChild("Camera/PlayerShow");
    }
    /// <summary>
    /// player must be assigned before the view is enabled, because every field below reads from it.
    /// </summary>
    void OnEnable() {
        PlayerConf playerConf = PlayerData.dataConfig.Players[player.tid.ToString()];
        UILabel nameTxt = transform.FindChild("dynamic/nameTxt").GetComponent<UILabel>();
        nameTxt.text = Tools.QColor(int.Parse(playerConf.quality), 0) + player.name;

        UILabel fightPoint = transform.FindChild("dynamic/fightPointTxt").GetComponent<UILabel>();
        fightPoint.text = player.ability.ToString();

        StarDrive Star = transform.FindChild("dynamic/Star").gameObject.GetComponent<StarDrive>();
        Star.SetStar(player.star);

        GameObject btnRight = transform.FindChild("dynamic/btnRight").gameObject;
        UILabel txt0 = transform.FindChild("dynamic/Txt/txt0").GetComponent<UILabel>();
        UILabel txt1 = transform.FindChild("dynamic/Txt/txt1").GetComponent<UILabel>();
        UILabel txt2 = transform.FindChild("dynamic/Txt/txt2").GetComponent<UILabel>();
        UILabel txt3 = transform.FindChild("dynamic/Txt/txt3").GetComponent<UILabel>();
        UILabel txt4 = transform.FindChild("dynamic/Txt/txt4").GetComponent<UILabel>();
        UILabel txt5 = transform.FindChild("dynamic/Txt/txt5").GetComponent<UILabel>();
        UILabel txt6 = transform.FindChild("dynamic/Txt/txt6").GetComponent<UILabel>();

        txt0.text = player.strength.ToString();
        txt1.text = player.shoot.ToString();
        txt2.text = player.through.ToString();
        txt3.text = player.pass.ToString();
        txt4.text = player.defen.ToString();
        txt5.text = player.save.ToString();

        // The skill name comes from the skill config, keyed by the player's skills string. A null
        // or empty string shows "none".
        if (player.skills != string.Empty && player.skills != null) {
            txt6.text = PlayerData.dataConfig.Skill[player.skills].name;
        } else {
            txt6.text = "无";
        }

        // Positions are separated by ';'. The first badge is always filled in; the second is shown
        // only when a second entry exists. Each badge sprite is "shjs" plus the icon name that
        // Tools.getIcon returns for the position.
        string[] posStr = player.position.Split(";");

        GameObject pos1 = transform.FindChild("dynamic/Txt/pos1").gameObject;
        GameObject pos2 = transform.FindChild("dynamic/Txt/pos2").gameObject;

        pos1.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(posStr[0]);
        pos1.transform.FindChild("Content").GetComponent<UILabel>().text = posStr[0];

        if (posStr.Length>1) {
            NGUITools.SetActive(pos2, true);

            pos2.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(posStr[1]);
            pos2.transform.FindChild("Content").GetComponent<UILabel>().text = posStr[1];
        }else {
            NGUITools.SetActive(pos2, false);
        }

        UIEventListener.Get(btnRight).onClick = btnRightHandle;

        showPlayer();
    }

    /// <summary>
    /// Destroys the model from the previous opening before creating a new one, so only one model
    /// sits under PlayerShow. Its looks come from the player config and its shirt from the role's
    /// shirt logo.
    /// </summary>
    private void showPlayer() {
        if (playerItem != null) {
            Destroy(playerItem);
        }
        playerItem = Instantiate(_PlayerModel) as GameObject;
        playerItem.transform.parent = _PlayerShow;
        playerItem.transform.localPosition = new Vector3(0, 0, 0);
        playerItem.transform.localRotation = new Quaternion(0, 0, 0, 0);
        playerItem.transform.localScale = new Vector3(1, 1, 1);
        playerItem.GetComponent<PersonLooks>().SetPlayer(PlayerData.dataConfig.Players[player.tid.ToString()]);
        playerItem.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);
    }

    private void btnRightHandle(GameObject b) {
        _BagView.setCollider(true);
        NGUITools.SetActive(gameObject, false);
    }
}
