/*
 * Lists every player config flagged for the pokedex, sorted by quality from high to low, as a grid
 * of cards. Owned players show plainly and the others carry a mask. A drop-down of buttons filters
 * the grid by position, using each button's name as the filter text. Clicking a card opens
 * PlayerInfoView for that config.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PokedexView : MonoBehaviour
{
    private GameObject _playerItem;
    private GameObject _uIGrid;
    private UILabel _pointTxt;

    private UILabel dropBarTxt;

    private List<Card> _arrCard = new List<Card>();

    /// <summary>
    /// Static cache that is filled only while empty, so it lasts across instances for as long as
    /// the config is loaded.
    /// </summary>
    static List<PlayerConf> arrPlayerC = new List<PlayerConf>();
	void Awake()
	{
        if(arrPlayerC.Count == 0)
            arrPlayerC = PlayerData.dataConfig.Players.Values.Where(d => d.isPokedex == "1").OrderByDescending(d => d.quality).ToList();

        GameObject dropBar = transform.Find("dynamic/DropBar").gameObject;
        GameObject back = transform.Find("back").gameObject;

        _uIGrid = transform.Find("dynamic/leftItem/Scroll View/UIGrid").gameObject;
        _pointTxt = gameObject.Binding<UILabel>("dynamic/pointTxt");

        _playerItem = transform.Find("dynamic/leftItem/playerItem").gameObject;

        UIEventListener.Get(back).onClick = delegate(GameObject go) {
            Tools.UISwitch(gameObject, "MainHall", "Main");
        };

        //BtnEvent
        Transform Buttons = transform.Find("dynamic/DropContent/Buttons").transform;
        GameObject dropContent = transform.Find("dynamic/DropContent").gameObject;
        GameObject dropContentMask = transform.Find("dynamic/DropContent/Mask").gameObject;

        dropBarTxt = dropBar.transform.Find("txt").GetComponent<UILabel>();

        UIEventListener.Get(dropContentMask).onClick = delegate(GameObject go) {
            dropContent.SetActive(false);
        };

        UIEventListener.Get(dropBar).onClick = delegate(GameObject go) {
            dropContent.SetActive(!dropContent.activeSelf);
        };
        
        foreach(Transform t in Buttons)
        {
            // The button's object name is passed as the tab text and matched against positions.
            UIEventListener.Get(t.gameObject).onClick = delegate(GameObject go)
            {
                dropContent.SetActive(false);
                ShowCard(go.name);
            };
        }
	}
	
	void OnEnable()
	{
        // Number owned over the number of pokedex entries.
        _pointTxt.text = PlayerData.roleInfo.ownedPlayerTids.Count + "/" + arrPlayerC.Count;
        ShowCard("最近获得", true);
	}

    void ShowCard(string t = "最近获得",bool firstRun = false)
    {
        // Distinct owned tids keyed by their string form, so membership can be tested against the
        // string tid in the config.
        Dictionary<string,int> dicOwned = PlayerData.roleInfo.ownedPlayerTids.Distinct().ToDictionary(d=>d.ToString());

        // On the first opening with nothing owned, the "FW" tab is shown in place of the default.
        if (firstRun && dicOwned.Count == 0)
            t = "FW";

            
        foreach(Card card in _arrCard)
        {
            Destroy(card.go);
        }
        _arrCard.Clear();

        List<PlayerConf> temp = new List<PlayerConf>();

        if(t == "最近获得")
        {
            // Takes the last 21 distinct tids and reverses them, so the final entry comes first.
            // With 30 owned it skips 9 and takes indices 9 to 29; with 5 owned the negative skip
            // skips nothing and all 5 are kept.
            List<int> getRecent = PlayerData.roleInfo.ownedPlayerTids.Distinct().Skip(dicOwned.Count -21).Take(21).Reverse().ToList();

            // Tids with no pokedex entry map to null and are dropped; two configs sharing a tid
            // would make SingleOrDefault throw.
            temp =  getRecent.Select(d=> arrPlayerC.SingleOrDefault(d2=>d2.tid == d + string.Empty)).Where(d => d != null).ToList();

            
        }
        else
        {
             temp = arrPlayerC.Where(d=>d.position.Contains(t)).ToList();
        }

        int count = 0;
        foreach(PlayerConf c in temp)
        {
            GameObject go = Tools.Binding(Instantiate(_playerItem) as GameObject, _uIGrid.gameObject);
            Card card = new Card(go);
            card.Init(c,!dicOwned.ContainsKey(c.tid));
            
            _arrCard.Add(card);


            // Lays the cards out in 7 columns 142 apart and rows 178 down. Card 8 lands in column
            // 1, row 1, at (210, -267).
            go.transform.localPosition = new Vector3(68 + count %  7 * 142, -89 - count/7 *178 ,0);

            count ++;


        }

        UIPanel panel = _uIGrid.transform.parent.GetComponent<UIPanel>();
        
        //复位坐标
        
        panel.transform.position = Vector3.zero;
        // Resetting the position and clip offset returns the scroll view to the top for each new
        // list.
        panel.clipOffset = new Vector2(0, -50);

        dropBarTxt.text = t;
    }
    

    class Card
    {
        public  GameObject go;
        public CardShow cardShow;
        public GameObject mask;

        private PlayerConf _c;

        public Card(GameObject go)
        {
             this.go = go;
             cardShow = go.Binding<CardShow>("C1");
             mask = go.transform.Find("mask").gameObject;

            go.SetActive(true);
            UIEventListener.Get(go).onClick = delegate(GameObject g){
                // Reads _c when clicked, so it sees the config set by Init after construction.
                PlayerInfoView.Show(Tools.CopyData<Players, PlayerConf>(new Players(), _c));
            };
        }

        public void Init(PlayerConf c,bool isMask)
        {
            _c = c;
            cardShow.Init(c);
            mask.SetActive(isMask);
        }
    }
}
