/*
 * Pages through five tactics guide images, swapping the sm1 texture and the title when an arrow is
 * pressed, and hides itself on back. curPage survives while the panel is hidden, so reopening it
 * shows the last page viewed.
 */
using UnityEngine;

public class TacticsGuide : MonoBehaviour 
{	
    GameObject back;
    GameObject arrowL;
    GameObject arrowR;
    UILabel title;
    UITexture sm;
    int curPage = 1;

	void Awake () 
    {    
        arrowL = transform.FindChild("arrowL").gameObject;
        arrowR = transform.FindChild("arrowR").gameObject;
        back = transform.FindChild("back").gameObject;
        title = transform.FindChild("title").GetComponent<UILabel>();
        sm = transform.FindChild("sm1").GetComponent<UITexture>();

        UIEventListener.Get(arrowL).onClick = arrowLHandle;
        UIEventListener.Get(arrowR).onClick = arrowRHandle;
        UIEventListener.Get(back).onClick = backHandle;
	}


    /// <summary>
    /// Only deactivates the panel; no page state is reset.
    /// </summary>
    void backHandle(GameObject b)
    {
        NGUITools.SetActive(gameObject, false);
    }

    void arrowLHandle(GameObject b)
    {
        // The page stays within 1 to 5. Images load from Resources as Image/Tactics/sm1 through
        // sm5.
        if (curPage > 1)
        {
            curPage--;
            title.text = "战术指南书 " + "[ffa0ff]" + curPage + "/5";
            sm.mainTexture = Resources.Load("Image/Tactics/sm" + curPage, typeof(Texture2D)) as Texture2D;
        }
    }

    void arrowRHandle(GameObject b)
    {
        if (curPage < 5)
        {
            curPage++;
            title.text = "战术指南书 " + "[ffa0ff]" + curPage + "/5";
            sm.mainTexture = Resources.Load("Image/Tactics/sm" + curPage, typeof(Texture2D)) as Texture2D;
        }
    }
    void OnEnable()
    {
    }
}
