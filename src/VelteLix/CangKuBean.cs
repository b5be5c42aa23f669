namespace VelteLix
{
    // The warehouse: the count of each good, and the fill against its capacity.
    public class CangKuBean
    {
        public float muBanCount;
        public float tieCount;
        public float niuPiCount;
        public float xiaoMaiCount;
        public float mianFenCount;
        public float mianBaoCount;
        public float naiLaoCount;
        public float currentCount;
        public float maxCount;
    }
}
