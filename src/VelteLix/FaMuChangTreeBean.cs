namespace VelteLix
{
    // Working state of the trees of the lumber yard (SongShu1, SongShu2); BuildingAIManager creates it by this name.
    public class FaMuChangTreeBean : AIBuildingBean
    {
    }
}
