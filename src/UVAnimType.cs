/// <summary>
/// 浮动的UV动画和格子的UV动画
/// </summary>
public enum UVAnimType
{
	FloatX,
	FloatY,
	FloatXY,
	TiledX,
	TiledY,
	TiledXY,
}
