/*
 * Builds display names for stones from a level and a kind, reachable through a lazily created
 * shared instance.
 */
using UnityEngine;

namespace VelteLix
{
    public class Formula
    {
        public Formula(){}

        private static Formula _instance = null;
        /// <summary>
        /// Creates the instance on first read; the constructor is public, so other instances can
        /// still be made.
        /// </summary>
        public static Formula instance
        {
            get { 
                if(_instance == null)
                {
                    _instance = new Formula();
                }
                return Formula._instance; 
            }
        }

        public string getStoneName(string kind, int level)
        {
            // The level comes first, then the kind: getStoneName("红", 3) gives "3级红宝石".
            return level.ToString()+"级"+ kind+"宝石";
        }
    }
}
