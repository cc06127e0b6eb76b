/*
 * Wraps a team object and maps each child's name to the PersonAi on that child's first child. Its
 * methods apply the same action to every player, skipping destroyed ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public class Team
{
	public GameObject GO;
	public Dictionary<string, PersonAi> arrPai = new Dictionary<string, PersonAi>();

	public Team (GameObject go) 
	{
		GO = go;
		GetAllPersonAi (GO);
	}
	private void GetAllPersonAi(GameObject go){
		foreach(Transform item in go.transform){
			// A duplicate child name makes Dictionary.Add throw, and a child without children
			// throws on GetChild(0).
			arrPai.Add(item.name,item.GetChild(0).GetComponent<PersonAi>());
		}
	}
	public GameObject GetPerson(int index){
		// The index counts in the dictionary's enumeration order, and each call copies it into a
		// new list.
		return arrPai.ToList()[index].Value.gameObject;
	}
	public PersonAi GetPai(int index){
		return arrPai.ToList()[index].Value;
	}

	/// <summary>
	/// Stops all coroutines.
	/// </summary>
	public void StopAllCoroutines() {
		foreach ( var item in arrPai ) {
			if ( item.Value == null )
				continue;

			item.Value.StopAllCoroutines();
		}
	}

	/// <summary>
	/// 停止所有动作.
	/// </summary>
	public void StopAllAction(){
		foreach(var item in arrPai){
			if ( item.Value == null )
				continue;
			
			item.Value.StopAll();
		}
	}
	/// <summary>
	/// Stops all.
	/// </summary>
	public void StopAll(){
		foreach(var item in arrPai){
			if ( item.Value == null )
				continue;
			
			item.Value.StopAllCoroutines();
			item.Value.StopAll();
			// Besides stopping everything, this drops the ball and puts every player back on the
			// ground plane.
			item.Value.SetBall(false);
			var pos = item.Value.transform.position;
			pos.y = 0;
			item.Value.transform.position = pos;
		}
	}
	/// <summary>
	/// 非人控制.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetPauseAll(bool b){
		foreach (var item in arrPai) {
			if ( item.Value == null )
				continue;

			// Disabling the component pauses the player's scripted behaviour while b is true.
			item.Value.enabled = !b;
		}
	}
}
