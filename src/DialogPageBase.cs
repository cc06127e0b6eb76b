/*
 * Wraps a dialog object, binding its yes and back buttons to report true or false through
 * _pressAct and then hide the dialog.
 */
using UnityEngine;
using System;

public class DialogPageBase
{
    public GameObject _go;
    public MonoBehaviour _father;
    GameObject _ButtonYes = null;
    GameObject _back = null;
    public Action<bool> _pressAct = null;

    public DialogPageBase(GameObject go, MonoBehaviour father)
    {
        _go = go;
        _father = father;

        Action<string, GameObject, bool> bindBtn = (path, button, value) =>
            {
                Transform trans = go.transform.Find(path);
                if (trans != null)
                {
                    _ButtonYes = trans.gameObject;
                    // The callback runs before the dialog is hidden; a path that is not found
                    // leaves that button unbound.
                    UIEventListener.Get(_ButtonYes).onClick = (g) => { if (_pressAct != null) _pressAct(value); _go.SetActive(false); };
                }
            };

        bindBtn("Buttons/ButtonYes", _ButtonYes,true);
        bindBtn("Buttons/back", _back, false);
    }
}
