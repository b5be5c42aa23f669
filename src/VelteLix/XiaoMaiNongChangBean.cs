namespace VelteLix
{
    // Working state of the wheat farm; BuildingAIManager creates it by this name.
    public class XiaoMaiNongChangBean : AIBuildingBean
    {
    }
}
