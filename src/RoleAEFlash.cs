/*
 * Animates one growth attribute row. init sets the bar to the old fill, tweens it to the new fill
 * and counts the label up from +0 to the gain. When the count finishes, it shows the flash effect
 * if the bar ended full.
 */
using UnityEngine;
using System;

public class RoleAEFlash : MonoBehaviour {
    private RoleAEData data;
    private int tarNum = 0;
    private UILabel num;
    int width = 150;

    void Awake() {
        num = transform.FindChild("num").GetComponent<UILabel>();
    }

    void OnDisable() {
    }

    public void init(RoleAEData raeD) {
        data = raeD;

        UILabel name = transform.FindChild("name").GetComponent<UILabel>();
        UISprite pro = transform.FindChild("pro").GetComponent<UISprite>();

        name.text = data.name;
        // Bar width scales the 150-unit maximum by the fill fraction.
        pro.width = Convert.ToInt32(width * data.curNum);
        num.text = "+" + tarNum;
        // The tween lasts num/20 seconds and the counter ticks 20 times per second, so both finish
        // together; a gain of 40 takes 2 seconds.
        float ss = data.num / 60.0f;

        TweenWidth.Begin(pro, ss * 3, Convert.ToInt32(width * data.tarNum));
        float interval = 1f / 20;
        InvokeRepeating("count", interval, interval);
    }

    void start() {
        UILabel name = transform.FindChild("name").GetComponent<UILabel>();
        UISprite pro = transform.FindChild("pro").GetComponent<UISprite>();
        num = transform.FindChild("num").GetComponent<UILabel>();
        GameObject numGO = transform.FindChild("num").gameObject;
        name.text = data.name;
        pro.width = Convert.ToInt32(width * data.curNum);
        num.text = "+" + tarNum;

        NGUITools.SetActive(numGO, data.tarNum == 1);
        float ss = data.num / 60.0f;

        TweenWidth.Begin(pro, ss, Convert.ToInt32(width * data.tarNum));

        // Here the tween lasts num/60 seconds and the counter ticks 60 times per second, again
        // finishing together.
        float rr = 1f / 60;
        InvokeRepeating("count", rr, rr);
    }

    void count() {
        // Counting stops when tarNum reaches the gain, and the flash shows only when the target
        // fill is at least 1.
        if (data.num != tarNum) {
            tarNum++;
            num.text = "+" + tarNum;
        } else {
            //显示星星
            NGUITools.SetActive(transform.FindChild("flash").gameObject, data.tarNum >= 1);
            CancelInvoke("count");
        }
    }
}
