// The beginner guides: what the Main scene and the guides' prefabs hold for them.
using UnityEngine;

public static partial class Scenes
{
    // ---- Main: the beginner guides ----
    //
    // UI Root/Camera [Camera, UICamera]  the UI's camera: BeginnersGuidePanel.cs:118,174 turn the
    //                               arrow by where UICamera.mainCamera sees it
    // UI Root/Main/MainHall [MainHallView]
    //   go                          left unset (MainHallView.go): MainHallView.cs:286 makes the guide
    //                               holder itself, a root "New Game Object" that takes the step's
    //                               guide (OpenBoxGuide ... TaskGuideAction2, MainHallView.cs:290-320)
    //                               and keeps it while the hall is hidden
    // Prefabs/Dialog/BeginnersGuideDialog [BeginnersGuidePanel]  the prefab BeginnersGuide.cs:11
    //                               clones under UI Root/Main:
    //   Dialog                      BeginnersGuidePanel._dialog, the speech box: LabelNPCName,
    //                               LabelContent, TexturePic (BeginnersGuidePanel.cs:78-80)
    //   _arrow, _Black              hidden; shown by ShowGuide and SetBlack
    //   _spriteMask                 the screen-wide mask: a click goes on to the next speech
    //   _itemRoot                   where the highlighted buttons are lifted to (StarthlTarget)
    //   _PalelRoot                  AddPage puts the one-time pages (Prefabs/Guide/<name>) beside it
    // Prefabs/Guide/GuideStar3 [GuideStar3]  the alliance guide's last page (OpenGuideAction.cs:258),
    //                               which closes the dialog when its flashes end
    // Prefabs/OpenMenu/球市, 图鉴, 突破 [GuideFix]  the unlock pages MainPageAnimation.cs:166 clones
    //                               for the side menu's new items; GuideFix.cs:19-26 points their Pic
    //                               at the item
    static partial void GuidePages(GameObject main)
    {
        var camera = Path(main.transform.parent.gameObject, "Camera", true);
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();

        var hall = main.transform.Find("MainHall").GetComponent<MainHallView>();
        Wire(hall, ref hall.go, null);

        var dialog = (GameObject)Resources.Load("Prefabs/Dialog/BeginnersGuideDialog");
        var panel = dialog.GetComponent<BeginnersGuidePanel>();
        Wire(panel, ref panel._dialog, Path(dialog, "Dialog", true));
        panel._arrow.SetActive(false);
        panel._Black.SetActive(false);

        ((GameObject)Resources.Load("Prefabs/Guide/GuideStar3")).GetComponent<GuideStar3>();
        foreach (var menu in new[] { "球市", "图鉴", "突破" })
            ((GameObject)Resources.Load("Prefabs/OpenMenu/" + menu)).GetComponent<GuideFix>();
    }
}
