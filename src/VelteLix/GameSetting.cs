/*
 * Lazily created singleton: the instance getter builds one GameSetting on first access and returns
 * that object afterwards.
 */
using UnityEngine;

namespace VelteLix
{
    public class GameSetting
    {
        public static GameSetting _instance = null;
        public static GameSetting instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameSetting();
                }
                return _instance;
            }
        }
    }
}
