/*
 * Holds one pooled soldier row: its object, sprites, labels and the goods ID slotted on click.
 */
using UnityEngine;

namespace VelteLix {
    public class ChooseSoldierItemBean {
        public GameObject go;
        public UISprite BG;
        public UISprite Icon;
        public UILabel Name;
        public UILabel Count;
        public string goodsID = string.Empty;
    }
}
