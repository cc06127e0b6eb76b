// Stands in for NGUI's UITexture: a widget that shows one texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
