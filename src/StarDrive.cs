/*
 * Shows a rating on five star sprites, in half-star steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarDrive : MonoBehaviour {

    List<UISprite> allStar;
    /// <summary>
    /// Collects the children S1 to S5 once, on first use.
    /// </summary>
    List<UISprite> AllStar {
        get {
            if (allStar == null) {
                allStar = new List<UISprite>();
                for (int i = 0; i < 5; i++ )
                    allStar.Add(gameObject.transform.Find("S"+(i+1)).GetComponent<UISprite>());
            }
            return allStar;
        }
    }

    public void SetStar(int star) {
        // Shifts the input up by one and caps it at 10. Each pair lights a full star and an odd
        // remainder lights a half star. For example, input 4 becomes 5, which gives two full stars
        // and a half third.
        star++;
        if (star > 10) star = 10;

        for (int i = 0; i < AllStar.Count; i++) {
            if (i < star / 2) {
                AllStar[i].gameObject.SetActive(true);
                AllStar[i].spriteName = "start0";
            }
            else 
                AllStar[i].spriteName = "start1";
        }

        if (star % 2 == 1) {
            AllStar[star / 2].gameObject.SetActive(true);
            AllStar[star / 2].spriteName = "start2";
        }
    } 
}
