/*
 * On each enable, shows _StartGo and after _time seconds swaps it for _KeepGo; StopAllCoroutines
 * drops a swap left over from an earlier enable so it cannot fire early.
 */
using UnityEngine;

public class SkillEffectButton : MonoBehaviour
{
    public GameObject _StartGo;
    public GameObject _KeepGo;

    public float _time =0.5f;

    void OnEnable()
    {
        _StartGo.SetActive(false);
        _KeepGo.SetActive(false);
        StopAllCoroutines();
        _StartGo.SetActive(true);
        StartCoroutine(WaitFunc.IEStart(_time, delegate
        {
            _StartGo.SetActive(false);
            _KeepGo.SetActive(true);
        }));
    }
}
