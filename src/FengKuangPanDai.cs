/*
 * Each frame, checks the players placed in arrPai for anyone within 1.2 units of this object. A
 * player caught for the first time is switched off and plays a 2-second "jifei" effect, and its id
 * is recorded so it is hit once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public class FengKuangPanDai : MonoBehaviour
{
	
	public Dictionary<string, PersonAi> arrPai = new Dictionary<string, PersonAi> ();
	
	void Update ()
	{
		foreach (var item in arrPai) {
			if (Vector3.Distance (transform.position, item.Value.transform.position) <= 1.2f) {
				// Ids are matched on the player's data id rather than the dictionary key.
				if (arrID.Contains (item.Value.fp.players.id)) {
					continue;
				}
				arrID.Add (item.Value.fp.players.id);
				item.Value.IsLife (false);
				item.Value.enabled = false;
				MyEffect.PlayFollor (item.Value.gameObject, "jifei", 2);
			}
		}
	}
	private List<string> arrID = new List<string> ();
	
	/// <summary>
	/// Returns the live list, so callers see ids added later.
	/// </summary>
	public List<string> GetIDs ()
	{
		return arrID;
	}
}
