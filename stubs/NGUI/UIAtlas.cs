// Stands in for NGUI's UIAtlas: the material a sprite draws from and the size of each sprite in it.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;

    static UIAtlas standIn;

    // No atlas data ships with the stand-in: every named sprite is in it, at NGUI's default widget size.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        return new UISpriteData { name = name, width = 100, height = 100 };
    }

    // The atlas of sprites that were given none: one object kept across scene loads, with a plain material.
    internal static UIAtlas StandIn()
    {
        if (standIn == null)
        {
            GameObject go = new GameObject("UIAtlas");
            DontDestroyOnLoad(go);
            standIn = go.AddComponent<UIAtlas>();
            standIn.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            standIn.spriteMaterial.mainTexture = new Texture2D(1, 1);
        }
        return standIn;
    }
}
