/*
 * Cycles through PlayerData.notices.notices in two labels, sliding the current text up and out
 * while the next slides in, every timing seconds while enabled.
 */
using UnityEngine;

public class StarCraftNoticeView : MonoBehaviour {

    public StarCraftView _StarCraftView;

    /// <summary>
    /// Index of the notice in txt; it is kept across disable, so rolling resumes where it stopped.
    /// </summary>
    private int curPos = 0;
    public int timing = 5;
    private UILabel txt;
    private UILabel txt2;
    void Awake()
    {
        txt = transform.FindChild("NoticeText").GetComponent<UILabel>();
        txt2 = transform.FindChild("NoticeText2").GetComponent<UILabel>();
    }
    void OnEnable()
    {
        // With no notices nothing is shown and the timer never starts.
        if (PlayerData.notices.notices.Count == 0)
        {
            return;
        }
        txt.text = PlayerData.notices.notices[curPos];
        InvokeRepeating("noticesRoll", timing, timing);
    }
    void OnDisable()
    {
        CancelInvoke("noticesRoll");
    }

    //系统公告滚动
    public void noticesRoll()
    {
        // Zero-length tweens snap both labels back to their start rows before the 0.5 second,
        // 40-unit slide; with three notices the second call slides notices[1] out and notices[2]
        // in, then curPos becomes 2.
        TweenPosition.Begin(txt.gameObject, 0, new Vector3(2, -340, 0));
        TweenPosition.Begin(txt2.gameObject, 0, new Vector3(2, -380, 0));

        int nextPos = curPos + 1;
        if (nextPos > PlayerData.notices.notices.Count - 1)
        {
            nextPos = 0;
        }
        txt2.text = PlayerData.notices.notices[nextPos];

        TweenPosition.Begin(txt.gameObject, 0.5f, new Vector3(2, -300, 0));
        TweenPosition.Begin(txt2.gameObject, 0.5f, new Vector3(2, -340, 0));
        txt.text = PlayerData.notices.notices[curPos];
        curPos++;
        if (curPos > PlayerData.notices.notices.Count - 1)
        {
            curPos = 0;
        }
    }
}
