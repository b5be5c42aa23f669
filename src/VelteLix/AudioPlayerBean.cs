/*
 * Holds one audio clip name, empty until a caller sets it.
 */
using UnityEngine;

namespace VelteLix
{
    public class AudioPlayerBean
    {

        public string clipName = string.Empty;

        public AudioPlayerBean()
        {

        }
    }

}
