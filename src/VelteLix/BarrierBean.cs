/*
 * Plain data for a level: a BarrierBean holds a map, hit points, money, wave and door lists, and
 * each BarrierWaveBean holds groups described by BarrierGroupBean.
 */
using UnityEngine;
using System.Collections;

namespace VelteLix
{
    public class BarrierBean
    {
        public HashMap roleLibraryMap = new HashMap();
        public string id;
        public int hp;
        public int money;
        /// <summary>
        /// ArrayList is untyped, so entries must be cast when read back.
        /// </summary>
        public ArrayList waveList = new ArrayList();
        public ArrayList doorList = new ArrayList();
        public BarrierXMLBean xml;

        public BarrierBean()
        {

        }
    }

    public class BarrierWaveBean
    {
        public float delay;
        public ArrayList groupList = new ArrayList();

        public BarrierWaveBean()
        {

        }
    }

    public class BarrierGroupBean
    {
        public string name = string.Empty;
        public int count;
        public float outDelay;
        public string goodsID = string.Empty;

        public BarrierGroupBean()
        {

        }
    }

}
