/*
 * Shows the role's growth after a training response. For each of six attributes it compares the
 * stored growth with the fresh response and builds a RoleAEData holding the fill ratio before and
 * after and the progress gained. Awake then promotes the response to the stored growth and clears
 * it, so it depends on PlayerData.roleGrowthResp being set when it runs. Pressing the button opens
 * the panel and spawns one animated RoleAEFlash item per attribute. The break-through button sends
 * a roleGrowth request and loads the ProtagonistUpgrade page when it replies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoleAE : MonoBehaviour {
    private GameObject RAEView;
    public GameObject _ItemModel;
    private List<RoleAEData> data;
    private Transform Flash;

    /// <summary>
    /// Keys into both growth dictionaries; showHandle reads data by index 0 to 5, so it expects
    /// these six entries.
    /// </summary>
    string[] proStr = new string[] { "through", "strength", "defence", "pass", "save", "shoot" };
    void Awake() {
        Flash = transform.FindChild("RoleAbilityExp/Flash").transform;
        RAEView = transform.FindChild("RoleAbilityExp").gameObject;

        data = new List<RoleAEData>();
        for (int i = 0; i < proStr.Length; i++) {
            string pro = proStr[i];
            RoleGrowthItem cur = PlayerData.roleGrowth.growth[pro];
            RoleGrowthItem tar = PlayerData.roleGrowthResp.growth[pro];
            RoleAEData raeD = new RoleAEData();
            switch (pro) {
                case "through":
                    raeD.name = "突破";
                    break;
                case "strength":
                    raeD.name = "耐力";
                    break;
                case "defence":
                    raeD.name = "防守";
                    break;
                case "pass":
                    raeD.name = "传球";
                    break;
                case "save":
                    raeD.name = "扑救";
                    break;
                case "shoot":
                    raeD.name = "射门";
                    break;
            }

            // Each ratio is progress over max, and a max of 0 gives 0; progress 30 of max 60
            // yields 0.5.
            raeD.curNum = cur.max == 0 ? 0f : Convert.ToSingle(cur.progress) / Convert.ToSingle(cur.max);
            raeD.tarNum = tar.max == 0 ? 0f : Convert.ToSingle(tar.progress) / Convert.ToSingle(tar.max);
            // The raw progress gained, which RoleAEFlash counts up to.
            raeD.num = tar.progress - cur.progress;
            data.Add(raeD);
        }
        GameObject btn = transform.FindChild("btn").gameObject;
        UIEventListener.Get(btn).onClick = showHandle;

        //判断是否是双倍
        GameObject doubleGO = transform.FindChild("RoleAbilityExp/double").gameObject;
        // A doubleTime of -1 means no double bonus, so the marker stays hidden.
        NGUITools.SetActive(doubleGO, PlayerData.roleGrowthResp.doubleTime != -1);

        UILabel name = transform.FindChild("RoleAbilityExp/name").GetComponent<UILabel>();
        name.text = PlayerData.roleInfo.name;
        GameObject back = transform.FindChild("RoleAbilityExp/back").gameObject;
        GameObject mask = transform.FindChild("RoleAbilityExp/Mask").gameObject;
        UIEventListener.Get(back).onClick = backHandle;
        UIEventListener.Get(mask).onClick = backHandle;


        GameObject goThroughBtn = transform.FindChild("RoleAbilityExp/goThroughBtn").gameObject;
        UIEventListener.Get(goThroughBtn).onClick = goThroughHandle;


        //关闭预加载成长属性
        PlayerData.roleGrowth = PlayerData.roleGrowthResp;
        PlayerData.roleGrowthResp = null;

    }

    void OnDisable() {
    }

    void showHandle(GameObject go) {
        //根据数据生成
        ExtString.clear(Flash);
        // Clears previously spawned items first, so repeated clicks don't stack them.
        NGUITools.SetActive(RAEView, true);

        int w = 276;
        int off_h = -57;

        int x = 18;
        int y = -2;

        // Lays items out in two columns 276 apart, with rows 57 units down; i=3 lands at x=294,
        // y=-59.
        for (int i = 0; i < 6; i++) {
            int xe = x + w * (i % 2);
            float ye = y + off_h * Mathf.Floor(i / 2);
            GameObject item = (GameObject)Instantiate(_ItemModel);
            item.transform.parent = Flash.transform;
            item.transform.localPosition = new Vector3(xe, ye, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.name = "item" + i;

            RoleAEFlash raef = item.GetComponent<RoleAEFlash>();
            raef.init(data[i]);
        }
    }

    void backHandle(GameObject go) {
        NGUITools.SetActive(RAEView, false);
    }

    void goThroughHandle(GameObject go) {
        //先请求一次角色成长接口，升级完了之后，刷新数据
        List<object> list = new List<object> {
            new RoleGrowthRep {
                name = "roleGrowth"
            }
        };

        // On reply, switches openPage to the upgrade page and reloads the scene.
        NetWorkBase.NetWorkFunc.Req(list, delegate (Response data) {
            HomeCtor.openPage = "ProtagonistUpgrade";
            LoadSceneTools.StartLoad();
        }, false, true);

    }
}


/// <summary>
/// curNum and tarNum are progress as fractions of max, computed in RoleAE.Awake.
/// </summary>
public class RoleAEData {
    public string name;//属性名字
    public float curNum;//当前值
    public float tarNum;//目标值
    public int num;//改变值

}
