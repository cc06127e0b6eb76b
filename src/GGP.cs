/*
 * Every 15 seconds, starting after 1, cross-fades two objects' shared materials by raising _Offset
 * from 0 to about 1 over a second. It then swaps _MainTex with _Tex2 and sets _Offset back to 0,
 * so each cycle moves to the other texture. Because sharedMaterial is used, every renderer using
 * those materials changes too.
 */
using UnityEngine;
using System.Collections;

public class GGP : MonoBehaviour
{
    float _PlayTime;
    public GameObject _Ada;
    public GameObject _Adb;

    // Use this for initialization
    void Start ()
    {
    	InvokeRepeating("StartAD", 1, 15);
    }
    void StartAD()
    {
        StartCoroutine(startAD());
    }
    IEnumerator startAD()
    {
        // Both textures are captured before the ramp, so the swap after it exchanges exactly the
        // pair that was faded.
        Texture2D textureA1 = _Ada.renderer.sharedMaterial.GetTexture("_MainTex") as Texture2D;
        Texture2D textureB1 = _Adb.renderer.sharedMaterial.GetTexture("_MainTex") as Texture2D;
        Texture2D textureA2 = _Ada.renderer.sharedMaterial.GetTexture("_Tex2") as Texture2D;
        Texture2D textureB2 = _Adb.renderer.sharedMaterial.GetTexture("_Tex2") as Texture2D;

        float timer = 0;
        while (timer < 1)
        {
            yield return null;
            timer += Time.deltaTime;
            _Ada.renderer.sharedMaterial.SetFloat("_Offset", timer);
            _Adb.renderer.sharedMaterial.SetFloat("_Offset", timer);
        }
        timer = 0;
        _Ada.renderer.sharedMaterial.SetTexture("_MainTex", textureA2);
        _Adb.renderer.sharedMaterial.SetTexture("_MainTex", textureB2);
        _Ada.renderer.sharedMaterial.SetTexture("_Tex2", textureA1);
        _Adb.renderer.sharedMaterial.SetTexture("_Tex2", textureB1);
        _Ada.renderer.sharedMaterial.SetFloat("_Offset", timer);
        _Adb.renderer.sharedMaterial.SetFloat("_Offset", timer);
    }
}
