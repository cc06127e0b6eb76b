/*
 * Stages a pre-match parade of two eleven-player lines. Start clones the player prefab under each
 * team root and wraps the roots in Team objects. StartParade shows both teams and dresses their
 * kits, then InitData walks each side from behind into a line. Meanwhile the camera object follows
 * timed tween shots, and at 5.1 s InitAction2 snaps the players into their final spots. T1 is
 * paired with myTeam and a dir of -0.7, and T2 with rivalTeam and +0.7. EndParade hides both teams
 * and resets the camera object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Parade : MonoBehaviour {
    Team T1;
    Team T2;
    Transform team1;
    Transform team2;
    public FightCtor _FightCtor;
    public GameObject _PlayerMode;
    public MainCameraManage _MainCameraManage;
	private static Action<GameObject> oy;
	// Use this for initialization
	void Start () {
	 team1=transform.Find("Team1p");
	 team2=transform.Find("Team2p");
	    // The clones are named A0..A10 and B0..B10; the index-0 clone of each side is the one
	    // StartParade dresses as goalkeeper.
	    for (int i = 0; i < 11; i++)
	    {
	        CreatePlayer(team1, "A" + i);
            CreatePlayer(team2, "B" + i);
	    }
	    // The Teams are built only after the eleven clones exist under each root.
	    T1 = new Team(team1.gameObject);
        T2 = new Team(team2.gameObject);
	}
    public void EndParade()
    {
        T1.GO.SetActive(false);
        T2.GO.SetActive(false);
        // Puts the camera object back at its local origin with zero rotation.
        _MainCameraManage.ParadeAnimation(delegate(GameObject d)
        {
            d.transform.localPosition = Vector3.zero;
            d.transform.localEulerAngles = Vector3.zero;
        });
    }
    public void StartParade()
    {
        // Timeline: tilt 25°, snap to (0,0,2) and tween to (0,9,-5) over 5 s. At 5.1 s, snap the
        // players into line and pan x from -8 to -1 over 3 s. At 8.1 s, pan x from 8 to 1.
        _MainCameraManage.ParadeAnimation(delegate(GameObject d)
        {
            d.transform.localEulerAngles = new Vector3(25, 0, 0);
            StartCoroutine(WaitFunc.IEStart(0, () =>
            {
                TweenPosition.Begin(d, 0, new Vector3(0, 0, 2));
                TweenPosition.Begin(d, 5, new Vector3(0, 9, -5));
            }));

            StartCoroutine(WaitFunc.IEStart(5.1f, () =>
            {
                List<PersonAi> glist = T1.arrPai.Values.ToList();
                List<Players> plist = _FightCtor.myTeam.players.Values.ToList();
                InitAction2(glist, plist, -0.7f);

                glist = T2.arrPai.Values.ToList();
                plist = _FightCtor.rivalTeam.players.Values.ToList();
                InitAction2(glist, plist, 0.7f);

                d.transform.localEulerAngles = new Vector3(-30, 0, 0);
                TweenPosition.Begin(d, 0, new Vector3(-8, -4.5f, 8));
                TweenPosition.Begin(d, 3, new Vector3(-1, -4.5f, 8));
            }));

            StartCoroutine(WaitFunc.IEStart(8.1f, () =>
            {
                TweenPosition.Begin(d, 0, new Vector3(8, -4.5f, 8));
                TweenPosition.Begin(d, 3, new Vector3(1, -4.5f, 8));
            }));
        }
        );
        T1.GO.SetActive(true);
        T2.GO.SetActive(true);

        foreach (var one in T1.arrPai)
        {
            // The PersonAi sits under the clone, so its parent's name identifies slot A0.
            if (one.Value.transform.parent.name == "A0")
            {
                one.Value.PLooks.SetStyle("AGK");
            }
            else
                one.Value.PLooks.SetStyle(_FightCtor.myTeam.shirtLogo);
        }
        // When both teams share a shirt logo, the rival wears "CM" so the kits differ.
        string logo = _FightCtor.myTeam.shirtLogo == _FightCtor.rivalTeam.shirtLogo ? "CM" : _FightCtor.rivalTeam.shirtLogo;
        foreach (var one in T2.arrPai)
        {
            if (one.Value.transform.parent.name == "B0")
            {
                one.Value.PLooks.SetStyle("BGK");
                
            }
            else
            one.Value.PLooks.SetStyle(logo);
        }

        // The walk-in starts only after the kit styles are set.
        InitData();;

    }

    void CreatePlayer(Transform par,string name){
        GameObject player = GameObject.Instantiate(_PlayerMode) as GameObject;	
		player.transform.name=name;
		player.transform.parent=par;
		player.transform.localScale=Vector3.one;
		// This sets the world position, not the local one.
		player.transform.position=Vector3.zero;
	}
    void InitData()
    {
        //A
        List<PersonAi> glist = T1.arrPai.Values.ToList();
        List<Players> plist = _FightCtor.myTeam.players.Values.ToList();
        InitAction(glist, plist, -0.7f);

        glist = T2.arrPai.Values.ToList();
        plist = _FightCtor.rivalTeam.players.Values.ToList();
        InitAction(glist, plist, 0.7f);

    }

    /// <summary>
    /// Each PersonAi i takes its looks from pf[i], so pf needs at least aPai.Count entries. It
    /// starts at z = -8 - i, walks forward to z = -0.25i - 0.5, then walks sideways to x = (0.66 +
    /// Count - i) * dir. With 11 players and dir -0.7, i = 0 ends at x ≈ -8.16 and i = 10 at x ≈
    /// -1.16.
    /// </summary>
    void InitAction(List<PersonAi> aPai,List<Players> pf,float dir)
    {
        for (int i = 0; i < aPai.Count; i++)
        {
            // The copy gives each lambda its own index instead of the shared loop variable.
            int ta = i;
            PlayerConf conf = PlayerData.getPlayersLook(pf[ta]);
            aPai[ta].PLooks.SetPlayer(conf);
            aPai[ta].SetAddSpeed(-1.3f, 10);
            aPai[ta].transform.parent.position = new Vector3(0.66f * dir, 0, -8 - ta);
            aPai[ta].MoveTo(new Vector3(0.66f * dir, 0, -ta * 0.25f - 0.5f), (PersonAi d) =>
            {
                d.SetAddSpeed(-1.2f, 10);
                d.LookAt(new Vector3((0.66f + aPai.Count - ta) * dir, 0, 0) + new Vector3(0, 0, -1));
                
                // The left side's first player clears the camera target at the first waypoint;
                // each side's first player clears it again on arrival.
                if (ta == 0 && dir < 0)
                {
                    
                    CameraLook.SetTarget(null);
                }
                    d.MoveTo(new Vector3((0.66f + aPai.Count - ta) * dir, 0, 0), (PersonAi d2) =>
                    {
                       
                        d.LookAt(d.transform.position + new Vector3(0, 0, -1));
                     
                        if (ta == 0)
                        {
                            CameraLook.SetTarget(null);
                        }
                    });
                
            });
            
           
        }
    }
    void InitAction2(List<PersonAi> aPai, List<Players> pf, float dir)
    {
        for (int i = 0; i < aPai.Count; i++)
        {
            // Cancels pending moves and places each player at the same final x as InitAction,
            // facing -z.
            aPai[i].StopAll();
            aPai[i].transform.parent.position = new Vector3((0.66f + aPai.Count - i) * dir, 0, 0);


            aPai[i].LookAt(aPai[i].transform.position + new Vector3(0, 0, -1));
        }
    }
}
