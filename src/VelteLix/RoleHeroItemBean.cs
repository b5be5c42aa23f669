/*
 * Groups the widgets of one pooled grid cell with the shop goods ID it shows; RoleHeroModule fills
 * it and nulls it on removal.
 */
using UnityEngine;

namespace VelteLix
{
    public class RoleHeroItemBean
    {
        public UnityEngine.GameObject go = null;
        public UISprite BG = null;
        public UILabel Count = null;
        public UISprite Icon = null;
        public UISprite LockIcon = null;
        public UILabel Name = null;
        public UILabel CountDown = null;
        public UILabel ListCount = null;

        public string goodsID = string.Empty;
    }
}
