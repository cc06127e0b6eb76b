/*
 * Keeps a ground shadow under a player's Bip001 bone and shows its ring only while that player is
 * focused; Team2 players get green ring particles.
 */
using UnityEngine;
using System.Linq.Expressions;

public class PersonShadow : MonoBehaviour
{
	
	public GameObject _quan;// 人物脚下影子
    public PersonAi _Player;       // 阴影对应的物体

	private Transform _bodyBip001;

	// Use this for initialization
	void Start ()
	{
		SetColor (_Player);

		// Start dereferences _Player, so it must be assigned before the component starts.
		_bodyBip001 = _Player.transform.Find ("Bip001");
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Stops tracking once the player object is gone.
		if (!_Player) {
			return;
		}

		Vector3 bodyPos = _bodyBip001.transform.position;
		// Follows the bone's x and z at a fixed height just above the ground, after animation has
		// run this frame.
		bodyPos.y = 0.01f;
		transform.position = bodyPos;

		_quan.SetActive(_Player.isFocus);
	}
	
	private void SetColor (PersonAi target)
	{
		if (target.MyTeam=="Team2") {
			_quan.transform.Find ("e").particleSystem.startColor = new UnityEngine.Color (0.18f, 0.7f, 0.137f);
			_quan.transform.Find ("h").particleSystem.startColor = new UnityEngine.Color (0.226f, 0.8125f, 0.523f);
		}
	}
}
