/*
 * Every _TimeLeng seconds, the first time after _TimeLeng plus 0.5, toggles target off and on so
 * that its effects restart.
 */
using UnityEngine;

public class EffectFlash : MonoBehaviour
{
    public GameObject target;
    public float _TimeLeng = 1;

	void Awake ()
	{
        InvokeRepeating("Flash", 0.5f + _TimeLeng, _TimeLeng);
	}

    void Flash()
    {
        target.SetActive(false);
        target.SetActive(true);
    }
}
