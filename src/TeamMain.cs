/*
 * Team hub screen. Awake wires its buttons, found by global name, and OnEnable refreshes the
 * formation name, level and fight point each time the screen is shown. Three buttons show only a
 * placeholder toast. The rest switch to the player-change, formation-change or tactics screens, or
 * back to the main hall.
 */
using UnityEngine;

public class TeamMain : MonoBehaviour {

    public FightFormationCom FC;

    void Awake()
    {
        GameObject playersBtn = GameObject.Find("players");
        GameObject upgradeBtn = GameObject.Find("upgrade");
        GameObject specialTrainingBtn = GameObject.Find("specialTraining");
        GameObject changePlayerBtn = GameObject.Find("changePlayer");
        GameObject changeFormationBtn = GameObject.Find("changeFormation");
        GameObject tacticsBtn = GameObject.Find("tactics");

        UIEventListener.Get(playersBtn).onClick = playersHandle;
        UIEventListener.Get(upgradeBtn).onClick = upgradeHandle;
        UIEventListener.Get(specialTrainingBtn).onClick = specialTrainingHandle;
        UIEventListener.Get(changePlayerBtn).onClick = changePlayerHandle;
        UIEventListener.Get(changeFormationBtn).onClick = changeFormationHandle;
        UIEventListener.Get(tacticsBtn).onClick = tacticsHandle;
        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle;

    }

    void backHandle(GameObject b)
    {
        Tools.UISwitch(this.gameObject, "MainHall", "Main");
    }

    /// <summary>
    /// Reads the formation in use, its config by tid, and the team stored under key 11 for its
    /// fight point and players.
    /// </summary>
    void OnEnable()
    {
        UILabel curFormationTxt = GameObject.Find("curFormationTxt").GetComponent<UILabel>();
        UILabel fightPointTxt = GameObject.Find("fightPointTxt").GetComponent<UILabel>();
        UILabel levelTxt = GameObject.Find("levelTxt").GetComponent<UILabel>();

        Formation F = PlayerData.getUseFormation();
        // This local FC holds the formation config and shadows the FightFormationCom field, so the
        // last line reaches the component through this.FC.
        FormationConf FC = PlayerData.dataConfig.Formation[F.tid.ToString()];
        curFormationTxt.text = "当前阵型 " + FC.name;
        UseTeam use = PlayerData.playersFormation["11"];
        fightPointTxt.text = "战斗力 " + use.fightPoint;

        levelTxt.text = "LV." + F.level;
        // Passes the formation name and the team's players to the formation display component.
        this.FC.setData(FC.name, use.players);
    }


    void playersHandle(GameObject b)
    {
        Toast.Show("敬请期待！");
    }

    void upgradeHandle(GameObject b)
    {
        Toast.Show("敬请期待！");        
    }

    void specialTrainingHandle(GameObject b)
    {
        Toast.Show("敬请期待！");       
    }

    void changePlayerHandle(GameObject b)
    {
        Tools.UISwitch(this.gameObject, "ChangePlayer", "Main");        
    }

    void changeFormationHandle(GameObject b)
    {
        Tools.UISwitch(this.gameObject, "ChangeFormation", "Main");        
    }

    void tacticsHandle(GameObject b)
    {
        Tools.UISwitch(this.gameObject, "Tactics", "Main");
    }
}
