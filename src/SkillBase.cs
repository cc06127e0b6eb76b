using UnityEngine;
using System.Collections.Generic;
using System.Linq.Expressions;

public class SkillBase : MonoBehaviour
{
	public MainCameraManage mcManage;
	public GameObject PlayerUI;
	public PersonAi _CEPai;

	private List<GameObject> _AllSkill = new List<GameObject> ();

	/// <summary>
	/// 技能使用，黑幕.
	/// </summary>
	public void PlayBlack (PersonAi pai, string skillName, System.Action action = null)
	{
		// The prefab must sit at Effect/Fight/<name>/<name> and carry a SkillInfo.
		var info = Resources.Load<GameObject> ("Effect/Fight/" + skillName + "/" + skillName).GetComponent<SkillInfo> ();

		mcManage.EnterEffectscene ();
		_CEPai.PlayAnimation ("待机", 0);
		// The kick and end timers start only after this 0.4 s delay, so the kick animation plays
		// at 0.4 plus the kick point and the scene ends at 0.4 plus the duration.
		StartCoroutine (WaitFunc.IEStart (0.4f, () => {
			_CEPai.transform.eulerAngles = new Vector3 (0, 90, 0);
			var skillGo = MyEffect.Play(_CEPai.gameObject, info._固定位置, skillName, false);
			_AllSkill.Add (skillGo);
			_CEPai.StartCoroutine (WaitFunc.IEStart (info._踢球点, () => {
				_CEPai.PlayAnimation ("大力射门", 0);
			}));
			_CEPai.StartCoroutine (WaitFunc.IEStart (info._时长, () => {
				mcManage.ExitEffectscene ();
				if (action != null && pai != null) {
					action ();
				}

			}));
		}));
		_CEPai.PLooks.SetPlayer(pai.PLooks.playerConf);
	}
	/// <summary>
	/// 技能使用，普通.
	/// </summary>
	public void PlayNormal (GameObject host, string effName = "Shooting", bool ground = false)
	{
		PersonAi ai = host.GetComponent<PersonAi> ();
		if (ai) {
			ai.PlayAnimation ("待机", 0);
		}
		var skillGo = MyEffect.Play (host, true, effName, ground);
		_AllSkill.Add (skillGo);
	}
	/// <summary>
	/// 技能使用，有方向.
	/// </summary>
	/// <param name="host">Host.</param>
	/// <param name="effName">Eff name.</param>
	/// <param name="ground">If set to <c>true</c> ground.</param>
	public void PlayDirection (GameObject host, string effName = "Shooting", bool ground = false)
	{
		PersonAi ai = host.GetComponent<PersonAi> ();
		if (ai) {
			ai.PlayAnimation ("待机", 0);
		}
		var skillGo = MyEffect.Play (host, true, effName, ground);
		// Copies the host's facing onto the effect.
		skillGo.transform.eulerAngles = host.transform.eulerAngles;
		_AllSkill.Add (skillGo);
	}
	/// <summary>
	/// This effect is not added to _AllSkill, so ClearAllSkill leaves it alone.
	/// </summary>
	public GameObject PlayFollor (PersonAi host, string effName = "fengkuangpandai", float life = 2)
	{
		return MyEffect.PlayFollor (host.gameObject, effName, life);
	}
	/// <summary>
	/// 清除所有技能.
	/// </summary>
	public void ClearAllSkill ()
	{
		foreach (var item in _AllSkill) {
			// Unity's null check skips effects already destroyed elsewhere.
			if (item != null) {
				GameObject.Destroy (item);
			}
		}
		_AllSkill.Clear ();
	}
}
