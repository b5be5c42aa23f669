namespace VelteLix
{
    // A row of the goods table (buildings, soldiers, guns, outfits, items), keyed by goodsID.
    public class ShopGoodsListBean
    {
        /// <summary>
        /// Strings default to empty, not null, so a row without a column still compares and
        /// concatenates.
        /// </summary>
        public string goodsID = string.Empty;
        public string goodsName = string.Empty;
        public string goodsKind = string.Empty;
        public string goodsSubKind = string.Empty;
        public string libName = string.Empty;
        public string skinName = string.Empty;
        public string icon = string.Empty;
        public string info = string.Empty;
        public int price;
        public int level;
        public int needLevel;
        public bool isShowInShop;
        public int partsCount;

        // buildings
        public int hp;
        public int moneyPerMin;
        public bool canLevelUp;
        /// <summary>
        /// Buildings are movable unless the row sets this to false.
        /// </summary>
        public bool canMoveBuidling = true;

        // guns, soldiers and towers
        public string skillName = string.Empty;
        public string bossSkillName = string.Empty;
        public string ai = string.Empty;
        public int shotCount;
        public bool isTowerBase;
        public string towerRoleGoodsID = string.Empty;
    }
}
