/*
 * Holds one pooled skill row: its object, sprites, labels and the skill name slotted on click.
 */
using UnityEngine;

namespace VelteLix {
    public class ChooseSkillItemBean {
        public GameObject go;
        public UISprite BG;
        public UISprite Icon;
        public UILabel Name;
        public UILabel Count;
        public string goodsID = string.Empty;
    }
}
