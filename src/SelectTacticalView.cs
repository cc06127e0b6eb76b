/*
 * Lets the player pick up to three cards for a battle. The left box shows the chosen card ids.
 * Three right boxes show the owned cards for the previous, current and next page, each with the
 * count left after the chosen copies are subtracted. Clicking a right card appends its id,
 * clicking a left card removes it, and both boxes are redrawn each time. setData must run before
 * the back button is used, because it stores the starting selection that reqHandle compares
 * against; if the selection changed, a selectPlayerCard request is sent, and the view returns to
 * FightStartView only when the response arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectTacticalView : MonoBehaviour
{
	//初始化进来时，选中的卡。
	[HideInInspector]
	public List<int> useCard;
	List<int> useCardClone;

	public FightStartView _FightStartView;
	public CardAtlasView _CardAtlasUI;
	public PageBarUI _PageBarUI;

	//玩家拥有的卡
	List<Item> cardsId=new List<Item>();

	CardBox _CardLeft, _CardRight, _CardRight1, _CardRight2;
	void Awake()
	{
		GameObject back=transform.Find("Buttons/back").gameObject;
		GameObject CardAtlasBtn=transform.Find("Buttons/CardAtlas").gameObject;
		UIEventListener.Get(back).onClick=reqHandle;
		UIEventListener.Get(CardAtlasBtn).onClick=(GameObject go)=>{//图鉴
			Tools.UISwitch(gameObject,"CardAtlas","UI Root/FightView");
		};
		_PageBarUI.SetRefresh(RefreshCard);

		_CardLeft=new CardBox(transform.Find("CardLeft").gameObject);
		_CardRight=new CardBox(transform.Find("PanelCard/Card/Right").gameObject,_PageBarUI._Group);
		_CardRight1=new CardBox(transform.Find("PanelCard/Card/Right1").gameObject,_PageBarUI._Group,-1);
		_CardRight2=new CardBox(transform.Find("PanelCard/Card/Right2").gameObject,_PageBarUI._Group,1);

		_CardLeft.AddClick((CardBase cgo)=>
		{
			// List.Remove drops only the first matching id, so if the same card was chosen twice,
			// one copy stays.
			useCard.Remove(cgo.cardId);
			_CardLeft.ShowCard(useCard);
            _CardRight.ShowCard(cardsId, useCard);
		});

		_CardRight.AddClick((CardBase cgo) =>
		{
			// cardCount holds the remaining count set by ShowCard, so a fully used card can't be
			// added again; the same id can still be added more than once while copies remain.
			if (cgo.cardCount <=0) return;
			if (useCard.Count < 3) {
				useCard.Add (cgo.cardId);
				_CardLeft.ShowCard (useCard);
				_CardRight.ShowCard (cardsId, useCard);
			} else {
				Toast.Show ("只能选择3张卡牌哟！");
			}
		});
	}

	private void reqHandle(GameObject b){
		bool reqFlag = false;
		// The comparison depends on order: the same ids in a different order count as a change and
		// send a request.
		if (oldUseCard.Count == useCard.Count) {
			for (int i = 0; i < useCard.Count; i++) {
				if (useCard [i] != oldUseCard [i]) {
					reqFlag = true;
					break;
				}
			}
		} else {
			reqFlag = true;
		}

		if (reqFlag) {
			Debug.Log ("1");
			SelectPlayerCardReq req = new SelectPlayerCardReq ();
			req.name = "selectPlayerCard";
			req.cardsId = useCard.ToArray ();
			req.battleId = PlayerData.fightResp.battleId;

			List<object> reqs = new List<object> ();
			reqs.Add (req);
			NetWorkBase.NetWorkFunc.Req(reqs,
				(Response data) => {
					backHandle();
				});
		} else {
			Debug.Log ("2");
			backHandle ();
		}
	}

	public void backHandle(){
		// Hands the final selection to the fight start view before the two views are swapped.
		_FightStartView.swCards (useCard);
		NGUITools.SetActive (gameObject, false);
		NGUITools.SetActive (_FightStartView.gameObject, true);
	}

	/// <summary>
	/// 刷新卡牌
	/// </summary>
	void RefreshCard()
	{
		_CardRight.ShowCard(cardsId, useCard);
		_CardRight1.ShowCard(cardsId, useCard);
		_CardRight2.ShowCard(cardsId, useCard);
	}

	/// <summary>
	/// 设置玩家拥有的卡牌数据
	/// </summary>
	/// <param name="inCardsId"></param>
	public void setData(List<Item> inCardsId){
		cardsId=inCardsId;
		_PageBarUI.SetGroup(cardsId.Count, 8);
		RefreshCard();
		_CardLeft.ShowCard(useCard);
		// ToList stores a separate copy, so later edits to useCard leave this snapshot unchanged
		// for the comparison in reqHandle.
		oldUseCard = useCard.ToList();
	}

	public List<int> oldUseCard;
	/// <summary>
	/// 卡框
	/// </summary>
	private class CardBox
	{
		public GameObject go;
		public List<CardBase> arrCard;
		public int index;
		public PageGroup _pageGroup =new PageGroup();

		/// <summary>
		/// Each child of the box becomes one slot, in hierarchy order. index is a page offset added
		/// to the shared page group's current page, so the boxes built with -1 and 1 show the
		/// neighbouring pages; a box built without a group keeps its own default one.
		/// </summary>
		public CardBox(GameObject go,PageGroup pg = null,int index = 0)
		{
			this.go = go;
			this.index = index;
			if (pg != null) {
				_pageGroup = pg;
			}
			arrCard = new List<CardBase>();
			foreach (Transform c in go.transform) {
				arrCard.Add (new CardBase (c.gameObject));
			}
		}

		public void ShowCard(List<Item> useCard,List<int> cardSelect)
		{
			// Counts how often each id was chosen, so the available count is the owned num minus
			// that count; for example, an item with num 3 chosen twice shows x1 in normal colour,
			// and one with num 1 chosen once shows x0 in gray.
			Dictionary<int,int> dicCard=new Dictionary<int, int> ();
			foreach (int c in cardSelect) {
				if (dicCard.ContainsKey (c)) {
					dicCard [c]++;
				} else {
					dicCard.Add (c, 1);
				}
			}

			if (useCard == null) {
				return;
			}

            Dictionary<Item, int> useCardDic = useCard.ToDictionary(d => d, d2 => d2.num - (dicCard.ContainsKey(d2.tid) ? dicCard[d2.tid] : 0));

			int begin = 0;
			// First item index for this box: with pageItemCount 8, current page 2 and offset -1,
			// slot 0 shows item 8. On page 0 the -1 box gets only negative indices, so all its
			// slots stay hidden.
			int minIndex=_pageGroup.pageItemCount*(_pageGroup.Index+this.index);
			int index=0;
			for (int i = begin; i < arrCard.Count + begin; i++) {
				// Every slot is hidden first and shown again only when its index falls inside the
				// owned list, so slots past the end stay hidden.
				arrCard[i -begin].uiSprite.gameObject.SetActive(false);
				index = minIndex + i;
				if (index < 0)
					continue;
				if (index < useCard.Count) {
					arrCard [i -begin].Init(useCard[index].tid, useCardDic[useCard[index]]);
					arrCard[i -begin].uiSprite.gameObject.SetActive(true);

					if (useCardDic[useCard[index]] > 0) {
						arrCard[i -begin].ToGray (false);
					} else {
						arrCard[i -begin].ToGray (true);
					}
				} 
			}
		}

		public void ShowCard(List<int> useCard)
		{
			if (useCard == null) {
				return;
			}
			for (int i = 0; i < arrCard.Count; i++) {
				if (i < useCard.Count) {
					// A slot whose cardId is still -1 was empty, so only newly filled slots get
					// the pop effect.
					if(arrCard [i].cardId==-1){
						arrCard [i].ShowEffect ();
					}
					arrCard[i].uiSprite.gameObject.SetActive(true);
					// A count of 0 is not -1, so a slot that has a Label child shows x0.
					arrCard [i].Init (useCard [i], 0);
				} else {
					arrCard[i].uiSprite.gameObject.SetActive(false);
					arrCard [i].Clear ();
				}
			}
		}

		public void AddClick(Action<CardBase> clickAction)
		{
			for (int i=0;i<arrCard.Count;i++) {
				arrCard [i].clickAction = clickAction;
			}
		}
	}

	/// <summary>
	/// 卡
	/// </summary>
	private class CardBase
	{
		/// <summary>
		/// -1 marks an empty slot, and Clear resets both fields to it.
		/// </summary>
		public int cardId=-1;
		public int cardCount=-1;
		public UISprite uiSprite;
		public UISprite _Lv;
		public UILabel label;
		public Action<CardBase> clickAction;

		public CardBase(GameObject go)
		{
			uiSprite = go.GetComponent<UISprite>();
			Transform labelObj=go.transform.Find("Label");
			if(labelObj!=null){
				label=labelObj.GetComponent<UILabel>();
			}
			Transform lvObj=go.transform.Find("Lv");
			if(lvObj!=null){
				_Lv=lvObj.GetComponent<UISprite>();
			}

			UIEventListener.Get(go).onClick=(GameObject g)=>{
				if(clickAction!=null)
					clickAction(this);
			};
		}

		private static GameObject _atlasGray;
		private static UIAtlas _atlasNormal;
		private static Texture2D _texture2D;
		private static Texture2D _texture2DGray;
		
		public void Init(int cId, int cCount = 0)
		{
			cardId = cId;
			ItemConf conf = PlayerData.dataConfig.Items [cId + ""];
			cardCount = cCount;

			uiSprite.spriteName =conf.resID;

			if (_Lv) {
				_Lv.spriteName = "lv" + conf.quality;
			}

			if (cardCount != -1 && label) {
				label.text = "x" + cardCount;
			}
		}
		
		public void Clear()
		{
			cardId = -1;
			cardCount = -1;
		}
		
		/// <summary>
		/// 增加特效
		/// </summary>
		public void ShowEffect()
		{
			// Snaps the sprite to 1.5 scale at once, then tweens it back to unit scale over 0.1
			// seconds.
			TweenScale.Begin(uiSprite.gameObject,0f,new Vector3(1.5f,1.5f,1.5f));
			TweenScale.Begin(uiSprite.gameObject,0.1f,Vector3.one);
		}
		
		public void ToGray(bool b)
		{
			// The gray atlas, material and texture are static: they are built on the first call
			// and then shared by every card slot. Reading the pixels needs the atlas texture to be
			// readable.
			if (_atlasGray == null) {
				
				_atlasGray = GameObject.Instantiate(uiSprite.atlas.gameObject) as GameObject;
				_atlasNormal = uiSprite.atlas;
				_texture2D = uiSprite.atlas.spriteMaterial.mainTexture as Texture2D;
				
				if(_texture2DGray==null){
					
					_texture2DGray = new Texture2D(_texture2D.width,_texture2D.height);
					for (int i = 0; i < _texture2D.width; i++) {
						for (int j = 0; j < _texture2D.height; j++) {
							Color color = _texture2D.GetPixel(i,j);
							float grayScale =color.grayscale;
							// Only indices 0 to 2, which are red, green and blue, take the
							// grayscale value, so alpha is kept.
							for(int k=0;k<3;k++){
								color[k]=grayScale;
							}
							
							_texture2DGray.SetPixel(i,j,color);
						}
					}
					_texture2DGray.Apply();
					
					uiSprite.atlas = _atlasGray.GetComponent<UIAtlas>();
					
					Material m=GameObject.Instantiate(uiSprite.atlas.spriteMaterial) as Material;
					uiSprite.atlas.spriteMaterial = m;
					m.mainTexture=_texture2DGray;
				}
				
				if(uiSprite.atlas!=_atlasGray){
					uiSprite.atlas = _atlasGray.GetComponent<UIAtlas>();
				}
			}
			
			// Once setup is done, each call only switches between the shared gray atlas and the
			// saved normal atlas.
			uiSprite.atlas = b ? _atlasGray.GetComponent<UIAtlas>() : _atlasNormal;
		}
	}
}
