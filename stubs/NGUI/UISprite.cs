// Stands in for NGUI's UISprite: a sprite named from an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    public string spriteName = "";

    [HideInInspector, SerializeField] UIAtlas mAtlas;

    // A sprite always draws from an atlas; one that was given none draws from the stand-in atlas.
    public UIAtlas atlas
    {
        get { if (mAtlas == null) mAtlas = UIAtlas.StandIn(); return mAtlas; }
        set { mAtlas = value; }
    }
}
