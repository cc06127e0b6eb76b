// Stands in for NGUI's UIBasicSprite: the base of sprites and textures, with their flip.
public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    public Flip flip = Flip.Nothing;
}
