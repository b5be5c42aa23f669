namespace VelteLix
{
    // A row of the item (stuff) table, in the parser's column order. Columns that a row leaves
    // out stay empty strings.
    public class ItemXMLBean
    {
        public string name = string.Empty;
        public string info = string.Empty;
        public string canUse = string.Empty;
        /// <summary>
        /// Price, count and level stay text here, and any arithmetic needs a conversion first.
        /// </summary>
        public string price = string.Empty;
        public string count = string.Empty;
        public string kind = string.Empty;
        public string icon = string.Empty;
        public string libName = string.Empty;
        public string stoneKind = string.Empty;
        public string subKind = string.Empty;
        public string propertyName = string.Empty;
        public string level = string.Empty;
        public string other = string.Empty;

        /// <summary>
        /// Every column is assigned as given. A null argument replaces the empty-string default, so
        /// only an unused bean is sure to hold no nulls.
        /// </summary>
        public void init(string name, string info, string canUse, string price, string count, string kind,
            string icon, string libName, string stoneKind, string subKind, string propertyName, string level,
            string other)
        {
            this.name = name;
            this.info = info;
            this.canUse = canUse;
            this.price = price;
            this.count = count;
            this.kind = kind;
            this.icon = icon;
            this.libName = libName;
            this.stoneKind = stoneKind;
            this.subKind = subKind;
            this.propertyName = propertyName;
            this.level = level;
            this.other = other;
        }
    }
}
