/*
 * Draws a floating status bar over a PersonAi with its name, an energy slider and an optional buff
 * icon. Create builds one from a prefab under "UI Root/PlayerUI". LateUpdate then keeps it over
 * the target only while the target is focused and destroys it once the target is gone.
 */
using UnityEngine;

public class StatusBar : MonoBehaviour
{
	public UILabel  UIName;
	public UILabel  UIBuffName;
	public UISprite Info;

	public GameObject mainGo;
	public PersonAi   Target;
	public UISlider   uiSlider;

	public UISprite _BuffGo;
	public UISprite _SpriteV;

	public static GameObject PlayerUIGo;
	
	void Awake()
	{
		SetText();
	}

	void LateUpdate()
	{
		if (Target)
		{
			if (Target.isFocus)
			{
				// The point 1.03 units above the target's origin is converted to panel
				// coordinates.
				Vector3 pos = WorldToNguiPoint(Target.transform.position + new Vector3(0, 1.03f, 0));
				pos.z = 0;
				transform.localPosition = pos;
			}
			// The bar's content is hidden, not destroyed, while the target is unfocused.
			mainGo.SetActive(Target.isFocus);
		}
		else
			Destroy(this.gameObject);
	}
	
	public void SetText()
	{}

	public void SetName(string name)
	{
		UIName.text = name;
	}
	
	public void SetValue(Players players)
	{
		// Energy buff level 1 and 2 each pick their own sprite; every other value uses the third.
		int val = Tools.energyBuff (players, false);

		if (val == 1){
			_SpriteV.spriteName = "zdzjm27";
		}else if(val == 2){
			_SpriteV.spriteName = "zdzjm26";
		}else{
			_SpriteV.spriteName = "zdzjm25";
		}
		// Maps energy 0 to 100 onto the slider's 0 to 1, so 75 gives 0.75.
		uiSlider.value = players.energy * 0.01f;
	}

	public static StatusBar Create(PersonAi target, Players player)
	{
		// The parent object is looked up once and then shared by every bar.
		if (PlayerUIGo == null)
		{
			PlayerUIGo = GameObject.Find("UI Root/PlayerUI");
		}

		GameObject sbResource = Resources.Load<GameObject>("Prefabs/PlauerUI/StatusBar");

		GameObject go = (GameObject)Instantiate(sbResource);
		go.transform.parent = PlayerUIGo.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);

		StatusBar sBar = go.GetComponent<StatusBar>();
		sBar.Target = target;


		sBar.SetName(Tools.QColor(int.Parse(player.quality), 1) + player.name + "[-]");
		sBar.BuffClear ();

		return sBar;
	}
	
	
	/// <summary>
	/// Scales the screen point to a 1280x720 reference and moves the origin to the centre. On a
	/// 1920x1080 screen, (960, 540) becomes (640, 360) and then (0, 0).
	/// </summary>
	Vector3 WorldToNguiPoint(Vector3 p)
	{
		
		Vector3 temp = Camera.main.WorldToScreenPoint(p);
		//解决屏幕适配处理
		temp.x /= Screen.width / 1280f;
		temp.y /= Screen.height / 720f;
		
		Vector3 v = new Vector3(640f, 360f, 0);
		temp = temp - v;
		return temp;
	}

	public void BuffClear()
	{
		mainGo.transform.localPosition = Vector3.zero;
		_BuffGo.gameObject.SetActive (false);
	}

	public void SetBuff(string tid)
	{
		BufferConf buffer = PlayerData.dataConfig.Buffer[tid];

		// Moves the main content 20 units to make room for the buff icon; BuffClear moves it back.
		mainGo.transform.localPosition = new Vector3(20,0,0);
		_BuffGo.spriteName = buffer.res;
		// Quality "0" shows no level text; any other value is shown as "Lv" plus the quality.
		UIBuffName.text = buffer.quality == "0" ? string.Empty : "Lv" + buffer.quality;
		_BuffGo.gameObject .SetActive (true);
	}
}
