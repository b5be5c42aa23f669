namespace VelteLix
{
    // Working state of the smelter; BuildingAIManager creates it by this name.
    public class YeLianChangBean : AIBuildingBean
    {
    }
}
