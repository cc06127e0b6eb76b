/*
 * Fills an equipment detail popup from one Equip instance. Awake caches the stat labels once, and
 * initData, called afterwards, writes the item's name, six stat values, a single success-rate line
 * and, when the item belongs to a set, the set name and its 2-, 3- and 4-piece bonuses. Static
 * data comes from PlayerData.dataConfig, keyed by the equip's tid as a string.
 */
using UnityEngine;

public class EquipInfoPop : MonoBehaviour
{
    private UILabel name;
    private UILabel strength;
    private UILabel shoot;
    private UILabel through;
    private UILabel pass;
    private UILabel defen;
    private UILabel save;
    private UILabel pre;

    /// <summary>
    /// Labels are cached here, so initData depends on Awake having run first.
    /// </summary>
    void Awake()
    {
        name = transform.FindChild("nameTxt").GetComponent<UILabel>();
        strength = transform.FindChild("strength").GetComponent<UILabel>();
        shoot = transform.FindChild("shoot").GetComponent<UILabel>();
        through = transform.FindChild("through").GetComponent<UILabel>();
        pass = transform.FindChild("pass").GetComponent<UILabel>();
        defen = transform.FindChild("defen").GetComponent<UILabel>();
        save = transform.FindChild("save").GetComponent<UILabel>();
        pre = transform.FindChild("pre").GetComponent<UILabel>();
    }
    void OnEnable()
    {

    }

    public void initData(Equip equipCompose)
    {
        EquipConf equipConfig = PlayerData.dataConfig.Equips[equipCompose.tid.ToString()];
        // The name is prefixed with whatever Tools.QColor returns for the configured quality,
        // which is stored as a string and parsed first.
        name.text = Tools.QColor(int.Parse(equipConfig.quality)) + equipConfig.name;
        strength.text = equipCompose.strength.ToString();
        shoot.text = equipCompose.shoot.ToString();
        through.text = equipCompose.through.ToString(); ;
        pass.text = equipCompose.pass.ToString(); ;
        defen.text = equipCompose.defen.ToString(); ;
        save.text = equipCompose.save.ToString(); ;

        // Only one rate is shown: the first non-zero field in the order shoot, pass, through,
        // tackle, headOff, save wins, and the fraction is scaled by 100, so 0.05 shows as 5%. If
        // every rate is zero a fixed text is shown.
        if (equipCompose.shootPre != 0)
        {
            pre.text = "射门成功率  [ffff00]" + equipCompose.shootPre * 100 + "%";
        }
        else if (equipCompose.passPre != 0)
        {
            pre.text = "传球成功率  [ffff00]" + equipCompose.passPre * 100 + "%";
        }
        else if (equipCompose.throughPre != 0)
        {
            pre.text = "突破成功率  [ffff00]" + equipCompose.throughPre * 100 + "%";
        }
        else if (equipCompose.tacklePre != 0)
        {
            pre.text = "铲球成功率  [ffff00]" + equipCompose.tacklePre * 100 + "%";
        }
        else if (equipCompose.headOffPre != 0)
        {
            pre.text = "拦截成功率  [ffff00]" + equipCompose.headOffPre * 100 + "%";
        }
        else if (equipCompose.savePre != 0)
        {
            pre.text = "扑救成功率  [ffff00]" + equipCompose.savePre * 100 + "%";
        }
        else
        {
            pre.text = "无";
        }

        // Set labels are looked up only when the config names a set; set2, set3 and set4 are
        // fractions stored as strings, so "0.1" is parsed and shown as +10%.
        if (equipConfig.equipmentSet != string.Empty)
        {
            UILabel title = transform.FindChild("title").GetComponent<UILabel>();
            UILabel txt2 = transform.FindChild("txt2").GetComponent<UILabel>();
            UILabel txt3 = transform.FindChild("txt3").GetComponent<UILabel>();
            UILabel txt4 = transform.FindChild("txt4").GetComponent<UILabel>();

            EquipmentSetConf equipmentSet = PlayerData.dataConfig.EquipmentSets[equipConfig.equipmentSet];
            title.text = equipmentSet.name;
            txt2.text = "（2）套装：射门、突破、传球、防守、扑救" + "[ffff00]+" + float.Parse(equipmentSet.set2) * 100 + "%";
            txt3.text = "（3）套装：射门、突破、传球、防守、扑救" + "[ffff00]+" + float.Parse(equipmentSet.set3) * 100 + "%";
            txt4.text = "（4）套装：射门、突破、传球、防守、扑救" + "[ffff00]+" + float.Parse(equipmentSet.set4) * 100 + "%";
        }
    } 
}
