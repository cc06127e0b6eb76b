/*
 * Displays one player card. Init fills in the name, the computed ability, the face sprite, a
 * background chosen by quality, the level, one or two position badges and a half-step star rating.
 * A PlayerConf is first copied into a new Players object, so both kinds of record go through the
 * same Init path. Clicking the card passes the card itself to clickAction. After Init, position1
 * holds the first position, and Clear resets only cardId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CardShow : MonoBehaviour {

	public int cardId = -1;

	private Players players;

	public UISprite bg;
	public UISprite face;
	public Transform lvgo;

	public UISprite s1;
	public UISprite s2;
	public UILabel lName;
	public UILabel lpow;
	public Transform star;

	private List<UISprite> _allStar;

	/// <summary>
	/// 默认5个星
	/// </summary>
	private List<UISprite> allStar
	{
		get {
			// The list is built once, on first use, from the children S1 to S5 under star, so star
			// must be assigned before SetStar first runs.
			if (_allStar == null) 
			{
				_allStar = new List<UISprite>();
				for (int i = 0; i < 5; i++) 
				{
					_allStar.Add(star.Find("S" + (i + 1)).GetComponent<UISprite>());
				}
			}
			return _allStar;
		}
	}
	public string position1 =string.Empty;
	public Action<CardShow> clickAction;
	
	void Awake ()
	{
		// The handler checks clickAction when the click happens, so the action can be set or
		// replaced at any time after Awake.
		UIEventListener.Get (gameObject).onClick = delegate(GameObject g) {
			if (clickAction != null)
				clickAction (this);
		};
	}

	private static GameObject _atlasGray;
	private static UIAtlas _atlasNormal;
	private static Texture2D _texture2D;
	private static Texture2D _texture2DGray;

	public  void Init(PlayerConf pla){
		// The config record is copied into a fresh Players object, and the card keeps that copy in
		// players.
		players=Tools.CopyData<Players,PlayerConf>(new Players(),pla);
		Init(players);
	}
	public  void Init(Players players)
	{
		if(face==null){
			face = transform.Find("face").GetComponent<UISprite>();
		}
		lName.text = players.name;
		lpow.text = PlayerData.countAbility(players).ToString ();

		//无形象号背景为未知
		string resID = "d1";
		// If the tid is not in the config table, the face keeps the "d1" sprite.
		if(PlayerData.dataConfig.Players.ContainsKey(players.tid + ""))
		{
			resID = PlayerData.dataConfig.Players[players.tid + ""].resID;
		}
		face.spriteName = resID;
		//服务器没有的 加载基础表数据
		if(players.quality=="0")
		{
			// A quality of "0" is replaced from the config table. This lookup expects the tid to
			// be present.
			players.quality=PlayerData.dataConfig.Players[players.tid + ""].quality;
		}
		// The background sprite is "py" plus quality + 10. For example, quality "3" gives "py13",
		// and a quality still "0" gives "py11".
		bg.spriteName = "py"+(players.quality=="0"?"11":(int.Parse (players.quality)+10).ToString());

		lvgo.Find("content").GetComponent<UILabel>().text = players.level.ToString();

		SetPosition (players.position);
		SetStar (players.star);
	}

	public void setActiveEffect(){
		// Each call flips the enabled flag of the sActive child's sprite.
		transform.FindChild("sActive").gameObject.GetComponent<UISprite>().enabled=!transform.FindChild("sActive").gameObject.GetComponent<UISprite>().enabled;
	}

	/// <summary>
	/// 设置位置 并清空不用的位置
	/// </summary>
	///<param name="position">Position.</param>
	private void SetPosition(string position)
	{
		// Positions are separated by semicolons and only the first two are shown. With one entry,
		// s2 is hidden.
		var t_heArr = ExtString.Split(position, ";");
		s1.spriteName = "hr"+ Tools.getIcon(t_heArr[0]);
		position1=t_heArr[0];
		s1.transform.Find("Content").GetComponent<UILabel> ().text = t_heArr [0];
		if (t_heArr.Length == 1) {
			s2.gameObject.SetActive (false);
		} else {
			s2.spriteName ="hr"+Tools.getIcon(t_heArr[1]);
			s2.transform.Find("Content").GetComponent<UILabel> ().text = t_heArr [1];
			s2.gameObject.SetActive(true);
		}
	}
	public void Clear(){
		cardId=-1;
	}

	public void ShowEffect()
	{
		// Scales the card to 1.5 at once, then tweens it back to 1 over 0.1 s, which gives a short
		// pop.
		TweenScale.Begin(gameObject, 0, new Vector3(1.5f, 1.5f, 1.5f));
		TweenScale.Begin(gameObject, 0.1f, Vector3.one);
	}

	/// <summary>
	/// 设置星级
	/// </summary>
	public void SetStar(int star)
	{
        // star counts half steps. After the increment there are star/2 full stars ("start0"), and
        // the rest are "start1". An odd value then marks index star/2 as a half star ("start2").
        // For example, 4 becomes 5: two full stars, index 2 half, the rest empty.
        star++;
		for (int i = 0; i < allStar.Count; i++) {
			if (i < star /2) {
				allStar[i].gameObject.SetActive(true);
				allStar[i].spriteName = "start0";
			}
			else
			{
				allStar[i].spriteName = "start1";
            }
		}
		if (star %2 == 1) {
			allStar[star /2].gameObject.SetActive(true);
			allStar[star /2].spriteName = "start2";
		}
	}

   
	#region 灰色
    public void ToGray(bool b)
    {
    }

    #endregion
}
