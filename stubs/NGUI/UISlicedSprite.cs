// Stands in for NGUI's UISlicedSprite: a sprite drawn as a nine-sliced frame; it keeps what UISprite keeps.
public class UISlicedSprite : UISprite
{
}
