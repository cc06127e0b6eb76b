/*
 * Swaps a player model's parts: jersey texture and tint, skin texture, and the face and hair
 * objects under _HeadGO. SetPlayer runs the sequence from a PlayerConf, and the face is given the
 * body's cached skin material.
 */
using UnityEngine;
using System.Collections.Generic;

//设置人物的部件
public class PersonLooks : MonoBehaviour {

	public GameObject _HeadGO;
	[System.NonSerialized]
	public PlayerConf playerConf;


	private Texture2D skinTex2D;
	private Material skinMaterial;
	private Texture2D SkinTex2D{
		get{
			if (skinTex2D == null)
			{
				skinTex2D = (Texture2D)transform.Find("Skin").renderer.material.mainTexture;
			}
			return skinTex2D;
		}
		set{skinTex2D = value;}
	}
	/// <summary>
	/// The material is cached on first read, so later callers, including both face assignments,
	/// share one Material object.
	/// </summary>
	private Material SkinMaterial{
		get{
			if (skinMaterial == null)
			{
				skinMaterial = transform.Find("Skin").renderer.material;
			}
			return skinMaterial;
		}
		set{skinMaterial = value;}
	}
	

	//皮肤名字
	static Dictionary<int,string> dicSkinColor = new Dictionary<int,string>(){
		{1,"白"},
		{2,"黄"},
		{3,"黑"},
		{4,"棕"}
	};

	public void SetStyle(string jersey)
	{
		PersonJersey.Jersey pj = PersonJersey.GetJersey(jersey);
		Material jerseyMater = transform.Find("Jersey").renderer.material;
		jerseyMater.SetTexture("_MainTex",Resources.Load<Texture2D>("Image/Player/Jersey/" + pj.picId));
		jerseyMater.SetColor("_TieTuYanSe",pj.color);
	}
	
	/// <summary>
	/// A missing texture leaves mainTexture null. The face then takes the same material so face and
	/// body match.
	/// </summary>
	public void SetSkin(string skin)
	{
		SkinTex2D = Resources.Load<Texture2D>("Image/Player/Skin/" + skin);
		transform.Find("Skin").renderer.material.mainTexture = SkinTex2D;
		
		_HeadGO.transform.Find("Face").renderer.material = SkinMaterial;
	}

	//colorID为skin的皮肤ID
	public void SetColor(int colorID)
	{
		// Ids outside 1 to 4 fall back to the first name.
		string colorName = dicSkinColor.ContainsKey(colorID) ? dicSkinColor[colorID] : "白";
		SetColor(colorName);

	}
	
	public void SetColor(string colorName)
	{
		switch (colorName)
		{
		case "白":
			break;
		case "黄":
			break;
		case "黑":
			break;
		case "棕":
			break;
		default:
			break;
		}
	}

	public void SetFace(string modId)
	{
		SetParts(modId,"Face");
		_HeadGO.transform.Find("Face").renderer.material = SkinMaterial;
	}

	public void SetHair(string modId)
	{
		GameObject hairPrefab = Resources.Load<GameObject>("Models/Hair/" + modId);
		if (hairPrefab == null)
		{
			Debug.LogWarning("error 没有头发 id " + modId);
			return;
		}
		SetParts(modId,"Hair");
	}




	//返回新部件的材质
	private Material SetParts(string modId,string name)
	{
		// The old child is renamed before Destroy because Destroy only takes effect at frame end.
		// Without the rename, the Find(name) in SetFace could still hit the old object. The
		// returned material is null when the new part has no renderer.
		GameObject headGo = _HeadGO.gameObject;

		Transform faceTrans = headGo.transform.Find(name);
		GameObject prefab = Resources.Load<GameObject>("Models/" + name + "/" + modId);
		if (prefab == null && name == "Hair" ) {
			prefab = Resources.Load<GameObject>("Models/Hair/a");
		}
		Transform faceGoTrans = (Instantiate(prefab) as GameObject).transform;
		faceGoTrans.parent = headGo.transform;
		faceGoTrans.position = faceTrans.position;
		faceGoTrans.localRotation = faceTrans.localRotation;

		faceGoTrans.localScale = Vector3.one;
		faceGoTrans.name = name;
		faceGoTrans.gameObject.layer = faceTrans.gameObject.layer;
		faceTrans.name += "old";
		Destroy(faceTrans.gameObject);
		if (faceGoTrans.renderer == null) return null;
		return faceGoTrans.renderer.material;
	}

	public void SetPlayer(PlayerConf player = null)
	{
		// Passing null reuses the stored playerConf, and passing a config stores it for later
		// calls.
		if (player == null) {
			player = playerConf;
		} else {
			playerConf = player;
		}

		SetFace(player.head);
		SetHair(player.hair);
		SetSkin(player.skin);
		SetColor(player.skinColor);
	}
		




}
