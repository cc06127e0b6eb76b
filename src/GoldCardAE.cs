/*
 * Shows the static players list one card at a time. Each show plays ef, and one second later shows
 * card and jin for the player at pos. The go button moves pos on and restarts the sequence; after
 * the last player it destroys this object. players must be assigned before the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldCardAE : MonoBehaviour {

	public  GameObject ef;
	public  GameObject jin;
	public  GameObject card;
	public static List<Players> players;
	private int pos;


	void  Awake (){
		GameObject ok = transform.FindChild("dynamic/go_btn").gameObject;
		UIEventListener.Get(ok).onClick = okHandle;
		// pos is reset only in Awake.
		pos=0;
	}
	void okHandle(GameObject b){
		pos++;
		if(players.Count>pos){
			// Cancelling the pending reveal means only the new card's reveal fires, one second
			// after its effect restarts.
			CancelInvoke("flashShow1");
			flashShow();
		}else{
			Destroy(gameObject);
		}
	}
	void OnEnable (){
		flashShow ();
	}
	public void  flashShow (){
		
		NGUITools.SetActive(ef,false);
		NGUITools.SetActive(jin,false);
		NGUITools.SetActive(card,false);
		
		NGUITools.SetActive(ef,true);
		Invoke("flashShow1",1);
	}
	void  flashShow1 (){
		NGUITools.SetActive(card,true);
		NGUITools.SetActive(jin,true);
		card.GetComponent<CardShow>().Init(Tools.CopyData<PlayerConf,Players>(new PlayerConf(),players[pos]));
	}

}
