namespace VelteLix
{
	/// <summary>
	/// Scratch values for depth sorting; every number starts at zero.
	/// </summary>
	public class DepthTempBean
	{
		public float depth = 0;//深度
		public float col = 0;//列
		public float row = 0;//行
		public float cols = 0;//列数
		public float rows = 0;//行数
		public float sortIndex = 0;//排序索引
		public int layerIndex = 0;//层级索引（不是层级数值，而是层级的排序）
		public BuildingDepth2D buildingDepth;

		public DepthTempBean()
		{

		}
	}
}
