/*
 * Shows the level-up popup: it plays a sound, displays the new role level and lists each non-empty
 * reward from PlayerData.generalLUReward in up to four item slots. Rewards fill slots in a fixed
 * order of tactical points, bench limit, energy limit and then a named item, so index ends as the
 * number of rewards shown. The slots are then shifted to center the used ones, and the unused ones
 * are hidden. Closing clears the stored reward, runs the static callback bc once and destroys the
 * popup.
 */
using UnityEngine;

public class LevelView : MonoBehaviour {
    /// <summary>
    /// Static, so it is set from outside before the popup opens and is shared by every instance.
    /// </summary>
    public static System.Action bc;

    void Awake() {
        UILabel Level = transform.FindChild("dynamic/lvTxt").GetComponent<UILabel>();
        GameObject backBtn = transform.FindChild("dynamic/okBtn").gameObject;

        GameObject item1GO = transform.FindChild("dynamic/item0").gameObject;
        GameObject item2GO = transform.FindChild("dynamic/item1").gameObject;
        GameObject item3GO = transform.FindChild("dynamic/item2").gameObject;
        GameObject item4GO = transform.FindChild("dynamic/item3").gameObject;

        //播放音效
        SoundDrive.Play("sound_levelup");

        LevelUpgradeReward generalLUReward = PlayerData.generalLUReward;
        Level.text = "LV." + PlayerData.roleInfo.level;
        int index = 0;
        // Each reward takes the next free slot; with no tactical points, the bench reward goes to
        // item0.
        if (generalLUReward.tacticalPoint > 0) {
            GameObject it = transform.FindChild("dynamic/item" + index).gameObject;

            UILabel itLabel = it.transform.FindChild("txt").GetComponent<UILabel>();
            UISprite itSp = it.GetComponent<UISprite>();
            itLabel.text = "战术点数 [ffff00]+" + generalLUReward.tacticalPoint + "[-]";
            itSp.spriteName = "kptj9";
            index++;
        }
        if (generalLUReward.bagPerson > 0) {
            GameObject it = transform.FindChild("dynamic/item" + index).gameObject;
            UILabel itLabel = it.transform.FindChild("txt").GetComponent<UILabel>();
            UISprite itSp = it.GetComponent<UISprite>();
            itLabel.text = "替补上限 [ffff00]+" + generalLUReward.bagPerson + "[-]";
            itSp.spriteName = "kptj7";
            index++;
        }

        if (generalLUReward.energy > 0) {
            GameObject it = transform.FindChild("dynamic/item" + index).gameObject;
            UILabel itLabel = it.transform.FindChild("txt").GetComponent<UILabel>();
            UISprite itSp = it.GetComponent<UISprite>();
            itLabel.text = "能量上限 [ffff00]+" + generalLUReward.energy + "[-]";
            itSp.spriteName = "kptj8";
            index++;
        }

        // fmName serves both as the label text and as the sprite name.
        if (generalLUReward.fmName != null && generalLUReward.fmName != string.Empty) {
            GameObject it = transform.FindChild("dynamic/item" + index).gameObject;
            UILabel itLabel = it.transform.FindChild("txt").GetComponent<UILabel>();
            UISprite itSp = it.GetComponent<UISprite>();
            itLabel.text = "[ffff00]" + generalLUReward.fmName + "[-]";
            itSp.spriteName = generalLUReward.fmName;
            index++;
        }



        // Slots are 128 apart, and each missing reward shifts the row right by half a slot. With
        // two rewards xOff is 128, which puts item0 at -61 and item1 at 67. All four slots take
        // their y and z from item0.
        int xOff = (4 - index) * 64;
        item1GO.transform.localPosition = new Vector3(-189 + xOff, item1GO.transform.localPosition.y, item1GO.transform.localPosition.z);
        item2GO.transform.localPosition = new Vector3(-189 + xOff + 128, item1GO.transform.localPosition.y, item1GO.transform.localPosition.z);
        item3GO.transform.localPosition = new Vector3(-189 + xOff + 256, item1GO.transform.localPosition.y, item1GO.transform.localPosition.z);
        item4GO.transform.localPosition = new Vector3(-189 + xOff + 384, item1GO.transform.localPosition.y, item1GO.transform.localPosition.z);

        // Hides slots from the end, so only item0 through item(index-1) stay visible.
        if (index < 4) {
            NGUITools.SetActive(item4GO, false);
        }
        if (index < 3) {
            NGUITools.SetActive(item3GO, false);
        }
        if (index < 2) {
            NGUITools.SetActive(item2GO, false);
        }
        if (index < 1) {
            NGUITools.SetActive(item1GO, false);
        }
        UIEventListener.Get(backBtn).onClick = backHandle;
    }

    /// <summary>
    /// Clears the reward so it is not shown again. bc is static, so it is run once and then
    /// cleared to prevent a stale callback firing on the next popup.
    /// </summary>
    void backHandle(GameObject go) {
        PlayerData.generalLUReward = null;
        if (bc != null) {
            bc();
            bc = null;
        }
        Destroy(gameObject);
    }



}
