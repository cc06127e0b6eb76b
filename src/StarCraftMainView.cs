/*
 * Awake binds the four buttons under dynamic/Btn to StarCraftView's manage, upgrade, ranking and
 * call handlers. OnEnable re-points the back button to this view each time it is shown.
 */
using UnityEngine;

public class StarCraftMainView : MonoBehaviour 
{
    public StarCraftView _StarCraftView;
    void Awake()
    {
        GameObject manage = transform.FindChild("dynamic/Btn/btn1").gameObject;
        UIEventListener.Get(manage).onClick = manageHandle;

        GameObject upgrade = transform.FindChild("dynamic/Btn/btn2").gameObject;
        UIEventListener.Get(upgrade).onClick = upgradeHandle;

        GameObject ranking = transform.FindChild("dynamic/Btn/btn3").gameObject;
        UIEventListener.Get(ranking).onClick = rankingHandle;

        GameObject call = transform.FindChild("dynamic/Btn/btn4").gameObject;
        UIEventListener.Get(call).onClick = callHandle;
    }

    void OnEnable()
    {
        // Bound in OnEnable rather than Awake because other views also assign this button's
        // onClick, and each assignment replaces the previous handler.
        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle; 
    }

    void backHandle(GameObject b)
    {
        _StarCraftView.backHandle(true);
    }

    void manageHandle(GameObject b)
    {
        _StarCraftView.manageHandle();
    }

    void upgradeHandle(GameObject b)
    {
        _StarCraftView.upgradeHandle();
    }

    void rankingHandle(GameObject b)
    {
        _StarCraftView.rankingHandle();
    }

    void callHandle(GameObject b)
    {
        _StarCraftView.callHandle();
    }
}
