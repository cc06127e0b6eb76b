/*
 * Holds four inspector-set references, three GameObjects and a UIInput; Awake does nothing.
 */
using UnityEngine;

public class FightView : MonoBehaviour {
	public GameObject ButtonFight;
	public GameObject FragNext;
	public GameObject ButtonLoad;
	public UIInput inputF;

	void Awake () {
	}
}
