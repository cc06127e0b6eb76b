/*
 * Places the child named Pic at the position of a scene object chosen by a marker in this object's
 * name, then pins its x to 580.
 */
using UnityEngine;
public class GuideFix : MonoBehaviour
{
	private GameObject pic;
		
	// Use this for initialization
	void Awake ()
	{
		
	}
	
	void Start ()
	{
		pic = transform.Find ("Pic").gameObject;
		if (gameObject.name.Contains ("球市")) {
			pic.transform.position = GameObject.Find ("Exchange").transform.position;
		} else if (gameObject.name.Contains ("图鉴")) {
			pic.transform.position = GameObject.Find ("PlayerAtlas").transform.position;
		} else if (gameObject.name.Contains ("突破")) {
			pic.transform.position = GameObject.Find ("Growth").transform.position;
		}
		// This runs after the branches, so x is always 580 and only y and z come from the matched
		// object; unmatched names keep Pic's own y and z.
		pic.transform.position = new Vector3 (580, pic.transform.position.y, pic.transform.position.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
