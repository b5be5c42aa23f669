namespace VelteLix
{
    // The sound an animation plays, and at what volume.
    public class AniSoundXMLBean
    {
        public string sound = string.Empty;
        public float volume = 1f;
    }
}
