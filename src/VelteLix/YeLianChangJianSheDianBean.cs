namespace VelteLix
{
    // Working state of the smelter's building site; BuildingAIManager creates it by this name.
    public class YeLianChangJianSheDianBean : AIBuildingBean
    {
    }
}
