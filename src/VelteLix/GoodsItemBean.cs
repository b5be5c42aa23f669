/*
 * Describes one shop goods item with its scene objects, price and level, and its cell size and
 * offset, the offsets starting at 0.
 */
using UnityEngine;

namespace VelteLix
{
    public class GoodsItemBean
    {
        public GameObject root;
        public GameObject go;

        public string goodsID;

        public string goodsKind;

        public string goodsName;

        public string libName;

        public string roleLibName;

        public int level;

        public int price;

        public float offsetX = 0;

        public float offsetY = 0;

        public float cellW;

        public float cellH;

        public string icon;

        public string info;
    }
}
