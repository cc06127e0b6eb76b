/*
 * Plays the object's Animation after start waits a random one to three seconds; stop halts it.
 */
using UnityEngine;

public class StarRandomMove : MonoBehaviour
{
	
	public Animation starFlash;
	
	void OnEnable(){
		if(starFlash == null){
			starFlash = transform.GetComponent<Animation>();
		}
	}
	
	public void start(){
		float t = 1+Random.value*2;
		Invoke("play",t);
	}
	
	public void play(){
		starFlash.Play();
	}
	
	public void stop(){
		starFlash.Stop();
	}
}
