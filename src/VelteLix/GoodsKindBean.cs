/*
 * One goods category with its scene objects, name and icon.
 */
using UnityEngine;

namespace VelteLix
{
    public class GoodsKindBean
    {
        public GameObject root;

        public GameObject go;

        public string goodsKind;

        public string goodsName;

        public string icon;
    }
}
