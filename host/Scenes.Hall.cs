// The main hall's own pages: what the Main scene holds for the hall beyond MainScene's
// part in Scenes.cs (the hall, its buttons, the resource bar and SettingPage).
using UnityEngine;

public static partial class Scenes
{
    // ---- Main: the daily sign-in ----
    //
    // UI Root/Main
    //   Registry [SignView]         hidden; MainHallView.cs:230 shows it after the hall's batch
    //                               (transform.parent.Find("Registry")) when the sign reply holds a
    //                               reward; HomeCtor.cs:461 UISwitch(..., "Registry", "Main")
    //     _Page                     SignView._Page (made by the engine for the null field); its
    //                               Buttons, Info/Labels, Element/RMB and mallList: created where
    //                               SignView.cs:99-108 looks them up
    //       mallList/Box            hidden: the day card template the page clones (SignView.cs:104,116)
    // The dialogs of the resource bar, DialogEnergy and DialogBuyMoney, are prefabs loaded from
    // Resources (DialogEnergy.cs:14, DialogBuyMoney.cs:15), not parts of the scene.
    // The guides of newly opened side menus are prefabs too, Prefabs/OpenMenu/<menu>
    // (MainPageAnimation.cs:167); those of 球市, 图鉴 and 突破 carry GuideFix, which puts their
    // pointer by the button (GuideFix.cs:42-48).
    static partial void HallPages(GameObject main)
    {
        var registry = Path(main, "Registry", false);
        var sign = registry.AddComponent<SignView>();
        Path(sign._Page, "mallList/Box", false);

        foreach (var menu in new[] { "球市", "图鉴", "突破" })
            Resources.Load<GameObject>("Prefabs/OpenMenu/" + menu).GetComponent<GuideFix>();
    }
}
