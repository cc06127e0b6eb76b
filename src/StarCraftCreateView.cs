/*
 * Wires the scene's back and CreateStar buttons, both found by name, to StarCraftView's back and
 * create handlers once in Awake.
 */
using UnityEngine;

public class StarCraftCreateView : MonoBehaviour 
{
    public StarCraftView _StarCraftView;
    void Awake()
    {
        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle;

        GameObject createBtn = GameObject.Find("CreateStar");
        UIEventListener.Get(createBtn).onClick = CreateStarHandle;
    }


    void backHandle(GameObject b)
    {
        _StarCraftView.backHandle(true);
    }

    void CreateStarHandle(GameObject b)
    {
        _StarCraftView.CreateStarHandle();
    }
}
