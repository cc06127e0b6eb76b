/*
 * Closes this panel when ButtonCancel is clicked, hooking the handler again on every enable.
 */
using UnityEngine;

public class LeagueHelp : MonoBehaviour
{
    GameObject back;

    void Awake()
    {
        back = GameObject.Find("ButtonCancel");
    }

    void OnEnable()
    {
        UIEventListener.Get(back).onClick = backHandle;
    }


    void backHandle(GameObject b)
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
