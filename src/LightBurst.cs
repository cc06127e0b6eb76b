/*
 * ShowEffect shows GCPanle, raises its _RimPower from 0 to 0.02 over 2 seconds and then hides it.
 * Meanwhile the next OnPostRender, which runs only when this component sits on a camera, copies
 * the whole screen into a texture and sets it as the panel's _MainTex, once per call.
 */
using UnityEngine;
using System.Collections;

public class LightBurst : MonoBehaviour
{
    Material mat;
    Rect rect;
    Texture2D t2;
    public GameObject GCPanle;
    bool getPic;

    public void ShowEffect()
    {
        getPic = true;
        GCPanle.SetActive(true);
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        float timer = 0;
        float leng = 2;
        while (timer < leng)
        {
            timer += Time.deltaTime;
            GCPanle.renderer.material.SetFloat("_RimPower", Mathf.Lerp(0f, 0.02f, timer / leng));
            yield return null;
        }
		GCPanle.SetActive(false);
    }

    void OnPostRender()
    {
        if (getPic)
        {
            rect = new Rect(0, 0, Screen.width, Screen.height);
            // Frees the previous capture so that repeated effects do not keep old textures.
            if (t2 != null) Destroy(t2);
            t2 = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            t2.ReadPixels(rect, 0, 0);
            t2.Apply();
            GCPanle.renderer.material.SetTexture("_MainTex", t2);
            getPic = false;
        }
    }
}
