/*
 * Scrolls or steps a renderer's texture coordinates each frame, depending on animType. The float
 * modes add speed times elapsed time to the offset. The tiled mode shrinks the texture scale in
 * Start to one cell, then steps through the cells row by row from the top.
 */
using UnityEngine;

/// <summary>
/// 效果： UV坐标动画
/// 种类：可浮动的UV动画，可格子话的UV动画
/// </summary>
public class UVAnimation : MonoBehaviour 
{
	public UVAnimType animType = UVAnimType.FloatXY;
	
	//格子动画
	public float tiledFrameLength = 0.1f;
	public int tiledXCount = 1;
	public int tiledYCount = 1;
	float tiledFrameTimeCount = 0;
	int currentTileIndex = 0;
	float tiledXOffset = 0;
	float tiledYOffset = 0;
	
	//浮动动画
	public float speedX = 0;
	public float speedY = 0.5f;
	float timeWentX = 0f;
    float timeWentY = 0f;
	
	void Start () 
	{
		switch(animType)
		{
		case UVAnimType.TiledX:
		case UVAnimType.TiledY:
		case UVAnimType.TiledXY:
			if(tiledXCount <= 0) tiledXCount = 1;
			if(tiledYCount <= 0) tiledYCount = 1;
			tiledXOffset = 1f / tiledXCount;
			tiledYOffset = 1f / tiledYCount;
			// TiledX and TiledY also get the cell scale here, but Update advances frames only for
			// TiledXY.
			renderer.material.mainTextureScale = new Vector2(tiledXOffset, tiledYOffset);
    	break;
			
		default:
			break; 	
		}
	}
	
	void Update () 
	{
		switch(animType)
		{
		case UVAnimType.FloatXY:
			timeWentY += Time.deltaTime * speedY;
			timeWentX += Time.deltaTime * speedX;
			// FloatXY moves the "_UVAnimationTex" offset, while FloatX and FloatY move the main
			// texture.
			renderer.material.SetTextureOffset("_UVAnimationTex", new Vector2(timeWentX, timeWentY));
		break;
			
		case UVAnimType.FloatY:
			timeWentY += Time.deltaTime * speedY;
			renderer.material.mainTextureOffset = new Vector2(timeWentX, timeWentY);
		break;
			
		case UVAnimType.FloatX:
			timeWentX += Time.deltaTime * speedX;
			renderer.material.mainTextureOffset = new Vector2(timeWentX, timeWentY);
		break;
			
		case UVAnimType.TiledXY:
			UpdateTiledXY();
		break; 	
		}
	}
	
	void UpdateTiledXY()
	{
		tiledFrameTimeCount += Time.deltaTime;
		while(tiledFrameTimeCount > tiledFrameLength)
		{
            //防止tiledFrameLength为0时，循环无限制的执行
            if (tiledFrameLength < 0.02)
            {
                tiledFrameLength = 0.02f;
            }
			tiledFrameTimeCount -= tiledFrameLength;
			currentTileIndex++;
			if(currentTileIndex == tiledXCount * tiledYCount)
			{
				currentTileIndex = 0;
			}
		}
		// The column is index modulo tiledXCount, and rows count down from the top. With 4×2
		// cells, index 5 gives offset (0.25, 0), the lower row.
		renderer.material.mainTextureOffset = new Vector2(currentTileIndex % tiledXCount * tiledXOffset, 
																(tiledYCount - currentTileIndex / tiledXCount - 1) * tiledYOffset);
	}
}
