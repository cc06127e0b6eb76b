/*
 * Shows one item as a card: Awake caches its sprite and the lv and lvTxt children, and setData
 * fills them from that item's config, with quality driving both.
 */
using UnityEngine;

public class CardView : MonoBehaviour {

	private UISprite mc;
	private UISprite lv;
	private UILabel lvTxt;

	void Awake() {
		mc = this.transform.GetComponent<UISprite>();
		lv = this.transform.FindChild("lv").GetComponent<UISprite>();
		lvTxt = this.transform.FindChild("lvTxt").GetComponent<UILabel>();
	}

	public void setData(int Id) {
		ItemConf _config = PlayerData.dataConfig.Items[Id+""];
		
		mc.spriteName = _config.resID;
		lv.spriteName = "q"+ _config.quality;
		lvTxt.text = "LV" + _config.quality;
	}
}
