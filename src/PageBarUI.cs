/*
 * Turns a horizontal mouse drag into page flips and draws one indicator dot per page. SetGroup
 * stores the item totals in a PageGroup and rebuilds the dots. Update catches a release more than
 * 40 pixels from the press, tweens the panel 770 units, and after 0.3 seconds changes Index, snaps
 * the panel back and highlights the new dot. The isStart flag blocks input during that wait, and
 * the SetRefresh callback runs before and after each flip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageBarUI : MonoBehaviour {

    public GameObject _PRoot;
    public GameObject _PageBar;
    public GameObject _movePanle;
    public PageGroup _Group = new PageGroup();

    List<Pitem> arrP = new List<Pitem>();
    private Action actRefresh;

    private Vector3 v3Start = Vector3.zero;

    bool isStart = false;

    void Awake() {
        GameObject clickMask = transform.Find("clickMask").gameObject;

    }

    // Update is called once per frame
	void Update () {
        if (isStart) return;

        if (Input.GetKeyDown(KeyCode.Mouse0)) 
            v3Start = Input.mousePosition;

        if (Input.GetKeyUp(KeyCode.Mouse0)) {
            if (Vector3.Distance(v3Start, Input.mousePosition) > 40) { 
                bool is2Left = false;
                if (v3Start.x > Input.mousePosition.x) {
                    is2Left = true;
                    // A leftward drag goes to the next page, so it stops at the last page.
                    if (_Group.Index >= _Group.PageCount - 1) return;
                }
                else {
                    if (_Group.Index < 1) return;
                }

                isStart = true;
                // The panel slides left for the next page and right for the previous one.
                TweenPosition.Begin(_movePanle, 0.3f, new Vector3(770, 0, 0) * (is2Left ? -1f : 1f));
                Refresh();

                StartCoroutine(WaitFunc.IEStart(0.3f, () => { 
                    // Index changes only once the tween has finished.
                    _Group.Index += is2Left ? 1 : -1;
                    Refresh();
                    _movePanle.transform.localPosition = Vector3.zero;
                    ShowPage();
                    isStart = false;
                }));
            }
        }
	}

    public void SetRefresh(Action act) {
        actRefresh = act;
    }

    void Refresh() {
        if (actRefresh != null) actRefresh();
    }

    public PageGroup SetGroup(int allCount, int pageItemCount) {

        _Group.allCount = allCount;
        _Group.pageItemCount = pageItemCount;

        InitPageBar();
        return _Group;
    }

    public void InitPageBar() {

        foreach (Transform tf in _PageBar.transform) {
            Destroy(tf.gameObject);
        }

        arrP = new List<Pitem>();

        // A single page gets no dots, which leaves arrP empty.
        if (_Group.PageCount > 1) {
            for (int i = 0; i < _Group.PageCount; i++) {
                GameObject pg = Instantiate(_PRoot) as GameObject;
                arrP.Add(new Pitem(pg));
                pg.name = "p" + (i + 1);
                pg.transform.parent = _PageBar.transform;
                pg.transform.localScale = Vector3.one;
                // The dots sit 30 units apart, left to right.
                pg.transform.localPosition = new Vector3(30 * i, 0, 0);
                pg.SetActive(true);
                arrP[i].Show(false);
            }
            ShowPage();
        }
    }

    public void ShowPage() {
        foreach (Pitem pi in arrP)
            pi.Show(false);

        // This guard covers the empty list built for a single page.
        if (_Group.Index < arrP.Count)
            arrP[_Group.Index].Show(true);
    }

    class Pitem {
        public GameObject go;
        public GameObject activeGo;

        public Pitem(GameObject go) {
            this.go = go;
            this.activeGo = go.transform.Find("Active").gameObject;
        }

        public void Show(bool v) {
            activeGo.SetActive(v);
        }
    }
}

public class PageGroup {
    public int Index;
    public int allCount;
    public int pageItemCount;

    public int PageCount {
        // Rounds up. With 25 items at 10 per page, (24)/10+1 gives 3 pages. Zero items still count
        // as one page.
        get { return allCount == 0 ? 1 : (allCount - 1) / pageItemCount + 1; }
    }
    public int PageStartIndex {
        // This is one-based. Index 2 at 10 per page gives 21.
        get { return Index * pageItemCount + 1; }
    }
}
