/*
 * Shows a level's detail panel and starts either a fight or the raids (sweep) panel. Show takes
 * the level's runtime data, looks up its level and team config, and fills the labels. It fills one
 * card per listed player and hides the rest, then enables the challenge and raids buttons based on
 * the open state, remaining count, energy, stars and role level. enterFight checks energy and bag
 * space, stores the level in PlayerData.tempData, sends a fight request and loads the Fight scene
 * when the response arrives. The raids button hands the label and level to RewardView and swaps
 * panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RaidsView : MonoBehaviour
{
    /// <summary>
    /// 关卡说明
    /// </summary>
    public UILabel _Description;

    /// <summary>
    /// 球队名字
    /// </summary>
    public UILabel _TeamName;

    /// <summary>
    /// 战力
    /// </summary>
    public UILabel _Ability;

    /// <summary>
    /// 关卡名称
    /// </summary>
    public UILabel _Pcard;

    /// <summary>
    /// 每日挑战次数
    /// </summary>
    public UILabel _Frequency;

    /// <summary>
    /// 首次挑战提示
    /// </summary>
    public UILabel _Prompt;

    /// <summary>
    /// 消耗
    /// </summary>
    public UILabel _Expend;

    /// <summary>
    /// 规则
    /// </summary>
    public UILabel _Rule;

    /// <summary>
    /// 球队logo
    /// </summary>
    public UISprite _TeamLogo;

    /// <summary>
    /// 返回按钮
    /// </summary>
	public GameObject _BackButton;

    /// <summary>
    /// 挑战
    /// </summary>
	public GameObject _Challenge;
    
    /// <summary>
    /// 扫荡
    /// </summary>
    public GameObject _RaidsButton;

    /// <summary>
    /// 扫荡获奖
    /// </summary>
    public RewardView _Reward;

    public LevelData _levelData;

	private LevelsConf levelsConf;

    /// <summary>
    /// 球员卡
    /// </summary>
    public List<CardShow> _arrCardShow;

    void Awake()
    {
        UIEventListener.Get(_BackButton).onClick = delegate(GameObject go) {
            NGUITools.SetActive(gameObject, false);
        };

        UIEventListener.Get(_Challenge).onClick = enterFight;

        UIEventListener.Get(_RaidsButton).onClick = delegate(GameObject d)
        {
            // The reward panel receives the level data before InitData runs, because InitData
            // looks the level up by its tid.
            _Reward._Pcard.text = _Pcard.text;
            _Reward._levelData = _levelData;
            _Reward.InitData();
            NGUITools.SetActive(gameObject, false);
            NGUITools.SetActive(_Reward.gameObject, true);
        };
    }

	/// <summary>
	/// 关卡数据
	/// </summary>
	/// <param name="ld">Ld.</param>
	public void Show(LevelData ld)
	{
        _levelData = ld;

        NGUITools.SetActive(gameObject, true);

        // Config is keyed by tid as a string. levelsConf is kept for enterFight, so Show must run
        // before the challenge button is pressed.
        levelsConf = PlayerData.dataConfig.Levels[ld.tid + ""];//关卡基础数据

		TeamConf team = PlayerData.dataConfig.Teams[levelsConf.teamID];

		_Description.text = levelsConf.summary;
		// Rules are separated by semicolons. An empty rules string clears the rule label.
		List<string> rules = levelsConf.rules.Split (';').ToList();//显示规则

        _Rule.text = levelsConf.rules == string.Empty ? string.Empty : "特殊规则:" + Tools.getRuleTxt(rules);

		_TeamName.text = team.name;
        _Ability.text = ld.power + "";
		// A count of -1 hides the counter. Otherwise the label shows remaining over the limit,
		// such as 3/5.
		_Frequency.text = ld.count==-1 ? string.Empty : "挑战次数" +ld.count+ "/" + levelsConf.challenge;

		string color = "[ff0000]";

        // Normal levels and mirror levels get a white type tag, and all other types get red. The
        // tag is the level type with 关 and 卡 removed.
        if (levelsConf.levelType == "普通关" || levelsConf.levelType == "镜像挑战关卡")
        {
            color = "[ffffff]";
        }
        _Pcard.text = "关卡" + levelsConf.mapID + "-" + levelsConf.levelID + color + "(" + levelsConf.levelType.Replace("关", string.Empty).Replace("卡", string.Empty) + ")[-]";

		_Expend.text ="消耗：[ffc600]"+ levelsConf.consume+ "[-]";
		
        // A team with no logo falls back to sprite "1".
        _TeamLogo.spriteName = string.Empty + (team.teamLogo == string.Empty ? "1" : team.teamLogo);
        string[] cards = ExtString.Split(levelsConf.players, ";");//关卡拥有的球员

        PlayerConf playerCon = PlayerData.dataConfig.Players["1"];

        for (int i = 0; i < _arrCardShow.Count; i++)
        {
            // Card i shows the i-th player id listed for the level. Cards beyond that count are
            // hidden.
            if (i < cards.Length)
            {
                _arrCardShow[i].gameObject.SetActive(true);                
                _arrCardShow[i].Init(PlayerData.dataConfig.Players[cards[i]]);
                
            }
            else
            {
                _arrCardShow[i].gameObject.SetActive(false);
            }
        }

		// Mirror and special challenge levels hide the raids button and the prompt, and centre the
		// challenge button. All other types show both buttons side by side.
		bool _openPrompt = levelsConf.levelType == "镜像挑战关卡" || levelsConf.levelType == "特殊挑战关卡";
        //保留接口 拿掉红线提示
		bool openPrompt = !_openPrompt;

		if (openPrompt) {
            //只有普通关、 精英关在3星时开通 
            _RaidsButton.gameObject.SetActive(true);

            _Challenge.transform.localPosition = new Vector3(155f, -290f, 0f);
		} else {

			_RaidsButton.gameObject.SetActive(false);
			_Challenge.transform.localPosition = new Vector3(0,-290f,0);
		}
		
        NGUITools.SetActive(_Prompt.gameObject, openPrompt);

        // Challenging needs an open level, a count other than 0 (so -1 also passes) and energy
        // above 0.
        bool buttonChallEnable= ld.open && ld.count != 0 && PlayerData.roleInfo.energy > 0;        

        _Challenge.collider.enabled = buttonChallEnable;


        TweenColor.Begin(_Challenge, 0.0f, buttonChallEnable ? Color.white : Color.gray);

        // Raids also need three stars and a role level of at least 15.
        bool buttonRaidsEnable= ld.open && ld.star == 3 && ld.count != 0 && PlayerData.roleInfo.energy > 0  && PlayerData.roleInfo.level >= 15;
        
        _RaidsButton.collider.enabled = buttonRaidsEnable;

        // The raids button is tinted grey unless it is both visible and enabled.
        TweenColor.Begin(_RaidsButton, 0.0f, (!_openPrompt && buttonRaidsEnable) ? Color.white : Color.gray);

        // In mode "2", the elite guide is shown as well.
        if (GameMapView._gameMode == "2")//精英关
        {
            OpenGuideAction.Show("GuideEliteDifficulty");
        }
    }

    /// <summary>
    /// 进入战斗
    /// </summary>
	public void enterFight(GameObject button)
	{
		Debug.Log ("进入战斗"); 

        // The level's consume string, parsed as an int, must not exceed the current energy.
        if (int.Parse(levelsConf.consume) > PlayerData.roleInfo.energy)
        {
            Toast.Show("体力不足!");
            return;
        }

        if (Limit.BagFull())
        {
            // A full bag opens the limit dialog instead. Confirming it hides this panel.
            DialogLimit.Show(GameMapView._ThisInst.gameObject, delegate(bool v) { if (v) gameObject.SetActive(false); });
            return;
        }


		// tempData is filled first, and the request then copies the same match number, module 2
		// (levels) and level id from it.
		PlayerData.tempData.matchNum = "11";
		//1全国版  2关卡
        PlayerData.tempData.module = 2;
        PlayerData.tempData.levelId = _levelData.tid;

        FightReq fightReq = new FightReq();
        fightReq.name = "fight";
        fightReq.matchNum = PlayerData.tempData.matchNum;
        fightReq.module = PlayerData.tempData.module;
        fightReq.levelId = PlayerData.tempData.levelId;

        PlayerData.autoFlag = false;

        // The scene loads only when the response arrives, but openPage is set to GameMap right
        // away, before that.
        NetWorkBase.NetWorkFunc.Req(new List<object>() { fightReq }, delegate(Response data)
        {
            PlayerData.mapLevelID = _levelData.tid + "";
            Umeng.GA.StartLevel(_levelData.tid + "");
            Application.LoadLevel("Fight");
        });
        HomeCtor.openPage = "GameMap";
    }
}
