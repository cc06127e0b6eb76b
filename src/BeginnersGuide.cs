/*
 * Keeps a single guide dialog shared through static fields. The first CreateDialog loads the
 * prefab, parents it under UI Root/Main at unit scale and zero position, and caches its
 * BeginnersGuidePanel; later calls only reactivate that instance. Either way the new script goes
 * to SetAction, which runs its first step at once. CloseDialog only hides the instance so it can
 * be reused.
 */
using UnityEngine;

public class BeginnersGuide : MonoBehaviour
{
    private static GameObject _beginnersDialog;
    private static BeginnersGuidePanel _beginnersGuidePanel;
    public static void CreateDialog(BeginnersGuidePanel.StateMachineDelegate bgpd)
    {
        if (_beginnersDialog == null)
        {
            GameObject g = Resources.Load("Prefabs/Dialog/BeginnersGuideDialog") as GameObject;
            _beginnersDialog = Instantiate(g) as GameObject;
            g = null;
            _beginnersDialog.transform.parent = GameObject.Find("UI Root/Main").gameObject.transform;
            _beginnersDialog.transform.localScale = Vector3.one;
            _beginnersDialog.transform.localPosition = Vector3.zero;
            _beginnersGuidePanel = _beginnersDialog.GetComponent<BeginnersGuidePanel>();
            _beginnersGuidePanel.SetAction(bgpd);
        }
        else
        {
            NGUITools.SetActive(_beginnersDialog, true);
            _beginnersGuidePanel.SetAction(bgpd);
        }
    }
    public static void CloseDialog()
    {
        if (_beginnersDialog != null)
        {
            NGUITools.SetActive(_beginnersDialog, false);
        }
    }


}
