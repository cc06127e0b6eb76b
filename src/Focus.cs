/*
 * Holds the focused player for each side. A player whose MyTeam is "Team1" fills T1 and anyone
 * else fills T2, and SetFocus reports true only when that slot changes.
 */
using UnityEngine;
using System.Linq.Expressions;

public class Focus {

	private PersonAi pAiT1;
	private PersonAi pAiT2;

	public Focus(PersonAi ai1,PersonAi ai2)
	{
		// If both players share a team, the second replaces the first.
		SetFocus(ai1);
		SetFocus(ai2);
	}
	public PersonAi T1{
		get{
			return pAiT1;
		}
	}
	public PersonAi T2{
		get{
			return pAiT2;
		}
	}
	public bool SetFocus(PersonAi pai){
		if(pai.MyTeam == "Team1"){
			if(pAiT1!=pai){
				pAiT1 = pai;
				return true;
			}
		}else{
			if(pAiT2!=pai){
				pAiT2 = pai;
				return true;
			}
		}
		return false;
	}
}
