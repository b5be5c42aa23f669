/*
 * Plain item record. init sets the name, type, count and location and returns the same object, so
 * it can be chained after the constructor; itemId is not set by init. Until init runs, the
 * location is -1 and the count is 1.
 */
namespace VelteLix {
    public class ItemDB {
        
        
        
        public int itemLocation = -1;
        
        public int itemCount = 1;
        
        public string itemName = string.Empty;
        
        public string itemId = string.Empty;
        
        public string type = string.Empty;
        
        public ItemDB() {
        }
        
        public ItemDB init(string itemName, string itemType, int itemCount, int location) {
            this.itemName = itemName;
            this.itemLocation = location;
            this.itemCount = itemCount;
            this.type = itemType;
            
            return this;
        }
    }
}
