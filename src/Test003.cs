/*
 * Points the camera at the Scripts object and starts pai dribbling, then from 1 second on calls
 * DribblesAnimation(false) every 2 seconds.
 */
using UnityEngine;

public class Test003 : MonoBehaviour
{
    public PersonAi pai;

	// Use this for initialization
	void Start ()
	{
	    CameraLook.SetTarget(GameObject.Find("Scripts").transform);
		pai.Dribbles();
        InvokeRepeating("test", 1, 2);
	}
	
	void test()
	{
		pai.DribblesAnimation(false);
	}

	void Update ()
	{
	}
}
