/*
 * Converts between screen pixel positions, an unrotated 2D plane and tile coordinates for a
 * diamond-tile isometric map, and uses those conversions for click picking, snapping and camera
 * placement. Pixel to tile runs isoTo2D then getTileCoordinates, and tile to pixel runs
 * get2dFromTileCoordinates then twoDToIso. formatPixel chains both directions to snap a point onto
 * a tile corner. Screen helpers scale by TouchControl.instance.cameraSize and offset by
 * GameData.cameraTarget's position, which acts as the lower-left corner of the view. Building
 * helpers read the first non-null BuildingDepth2D in a SaveData's depthList, together with its
 * libBean lx/ly and rx/ry anchor points.
 */
namespace VelteLix{
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	/// <summary>
	/// 格子处理类
	/// DepthUtil depth 用于判断深度大小
	/// </summary>
	public class GridUtil {
		public GridUtil(){}
		/// <summary>
		/// 一格的宽度相当于2格的宽度半，因为一块土地是菱形，计算是从左边护左右边计算
		/// </summary>
		private static float _tile2DWidth = 0;
		public static float tile2DWidth
		{
			get
			{
				// Cached on first read, with 0 meaning "not yet computed", so a half width that
				// works out to 0 is recomputed on every read.
				if(_tile2DWidth == 0)
				{
					_tile2DWidth = GameConstants.tileW / 2;
				}
				return _tile2DWidth;
			}
		}			
		/// <summary>
		/// 酱游戏的显示格子的深度写死为sin60的斜边距离长度,这里与400这个宽度一致
		/// </summary>
		public static float getDepth(Vector2 lp, Vector2 rp)
		{
			// Only the first point's x and the second point's y are read; their sum is scaled by
			// 0.866 (about sin 60°), so lp.x 100 and rp.y 20 give a depth of 103.92.
			float r = ((lp.x + rp.y) * 0.866f);
			return r;
		}
		/// <summary>
		/// The iso _width/_height
		/// </summary>
		public static float tileIsoWidth
		{
			get 
			{
				return GameConstants.tileW;
			}
		}
		/// <summary>
		/// 将一个等距(isometric)位置转换为平面位置
		/// </summary>
		/// <returns>
		/// The to2 d.
		/// </returns>
		/// <param name='pt'>
		/// Point.
		/// </param>
		public static Vector2 isoTo2D(Vector2 pt) 
		{
			Vector2 tempPt = new Vector2();
			// Exact inverse of twoDToIso: iso (50, 75) gives x = (150 + 50) / 2 = 100 and y = (150
			// - 50) / 2 = 50, which is the 2D point (100, 50) again.
			tempPt.x = (2.0f * pt.y + pt.x) / 2;
			tempPt.y = (2.0f * pt.y - pt.x) / 2;
			return tempPt; 
		}
		/// <summary>
		/// 将一个平面位置转换为隔离(isometric)位置
		/// </summary>
		/// <returns>
		/// The to iso.
		/// </returns>
		/// <param name='pt'>
		/// Point.
		/// </param>
		public static Vector2 twoDToIso(Vector2 pt)
		{
			Vector2 tempPt = new Vector2();
			// Horizontal position is x minus y and vertical is their mean, which gives the 2:1
			// diamond; 2D (100, 50) maps to iso (50, 75).
			tempPt.x = pt.x - pt.y;
			tempPt.y = (pt.y + pt.x) / 2;
			return tempPt;
		}
		/// <summary>
		/// 得到格子坐标
		/// </summary>
		/// <returns>
		/// The tile coordinates.
		/// </returns>
		/// <param name='pt'>
		/// Point.
		/// </param>
		public static Vector2 getTileCoordinates(Vector2 pt) 
		{
			float halfWidth = tile2DWidth;
			Vector2 temp = new Vector2(0, 0);
			// The int cast truncates toward zero. With a half width of 50, 120 gives 2 and -25
			// gives 0, so tile 0 takes in values on both sides of zero.
			temp.x = (int)(pt.x / halfWidth);
			temp.y = (int)(pt.y / halfWidth);
			return temp; 
		}
		/// <summary>
		/// 计算格子坐标
		/// </summary>
		/// <returns>
		/// The _2 d from tile coordinates.
		/// </returns>
		/// <param name='pt'>
		/// Point.
		/// </param>
		public static Vector2 get2dFromTileCoordinates(Vector2 pt) 
		{
			float halfWidth = tile2DWidth;
			Vector2 temp = new Vector2(0, 0);
			// Multiplies by the half width and truncates, so the result is always whole; with a
			// half width of 50, tile (2, 1) gives the 2D corner (100, 50).
			temp.x = (int)(pt.x * halfWidth);
			temp.y = (int)(pt.y * halfWidth);
			return temp; 
		}
		/// <summary>
		/// 坐标格子坐标转成屏幕isometric
		/// </summary>
		public static Vector2 getGridToPixel(float col, float row)
		{
			// With a half width of 50, column 2 and row 1 become 2D (100, 50) and then pixel (50,
			// 75).
			Vector2 pt = new Vector2(col, row);
			pt = get2dFromTileCoordinates(pt);
			pt = twoDToIso(pt);
			return pt;
		}
		/// <summary>
		/// 屏幕isometric转成坐标格子
		/// </summary>
		public static Vector2 getPixelToGrid(float x, float y)
		{
			Vector2 pt = new Vector2(x, y);
			// Reverses getGridToPixel: pixel (50, 75) goes to 2D (100, 50) and then to tile (2,
			// 1). Any pixel inside a tile gives that tile, because the last step truncates.
			pt = isoTo2D(pt);
			pt = getTileCoordinates(pt);
			return pt;
		}
		/// <summary>
		/// 越"+",格子越大。
		/// </summary>
		public static Rect getMaxDisplayRange()
		{
			// The camera target position is treated as the view's lower-left corner, so the rect
			// reaches half a scaled screen past every edge. With a 1000 x 600 screen and
			// cameraSize 1, it starts at (cx - 500, cy - 300) and is 2000 x 1200.
			float cameraAdd = TouchControl.instance.cameraSize;
			Vector3 centerPos = GameData.cameraTarget.transform.position;
			float rangeAdd = 0.5f;
			int w = (int)(Screen.width * cameraAdd);
			int h = (int)(Screen.height * cameraAdd);
			return new Rect(
					centerPos.x - w * rangeAdd,
					centerPos.y - h * rangeAdd,
					w*(1 + 2 * rangeAdd),
					h*(1 + 2 * rangeAdd));
		}
		/// <summary>
		/// 得到像素rect的左边的格子坐标点
		/// </summary>
		/// <param name='rect'>
		/// Rect.
		/// </param>
		public static Vector2 getPixelRectLeftGridPoint(Rect rect)
		{
			Vector2 point = Vector2.zero;
			Vector2 p = Vector2.zero;
			// The point is moved left by the rect's height and down by half of it, which matches
			// the 2:1 slope of the tile edges, before it is converted to a tile.
			p.x = rect.x - rect.height;
			p.y = rect.y - rect.height / 2;
			
			point = getPixelToGrid(p.x, p.y);
			return point;
		}
		/// <summary>
		/// 得到像素rect的右边的格子坐标点
		/// </summary>
		/// <param name='rect'>
		/// Rect.
		/// </param>
		public static Vector2 getPixelRectRightGridPoint(Rect rect)
		{
			Vector2 point = Vector2.zero;
			Vector2 p = Vector2.zero;
			// Mirrors the left point: it starts at the rect's right edge and moves a further
			// height to the right, with the same half-height step down.
			p.x = rect.x + rect.width + rect.height;
			p.y = rect.y - rect.height / 2;
			
			point = getPixelToGrid(p.x, p.y);
			return point;
		}
		/// <summary>
		/// 选择像素点，做个格式化转换，取中心点
		/// </summary>
		public static Vector2 formatPixel(Vector2 p)
		{ 
			// Snaps to the corner of the containing tile. With a half width of 50, pixel (130, 40)
			// becomes 2D (105, -25), then tile (2, 0), then pixel (100, 50).
			p = getPixelToGrid(p.x, p.y);
			p = getGridToPixel(p.x, p.y);
			return p;
		}
		// 判断点击到的区域，在这个图片中是否有颜色块
		public static Color getSpritePixelColor(tk2dBaseSprite sprite, float x, float y)
		{
			// Every failed check returns this transparent black, so callers that test alpha treat
			// those cases as a miss.
			Color defaultColor = new Color(0, 0, 0, 0);
			if(sprite == null || sprite.renderer == null || sprite.renderer.material == null)
			{
				return defaultColor;
			}
			//图片实际显示宽高
			float spriteWidth = GameUtil.getSpriteWidth(sprite);
			float spriteHeight = GameUtil.getSpriteHeight(sprite);
			// x and y are pixel offsets inside the displayed sprite, as produced by
			// getSpriteClickPoint. Offsets outside its shown size are rejected before the atlas is
			// read.
			if(x > spriteWidth || y > spriteHeight || x < 0 || y < 0)
			{
				return defaultColor;
			}
			
			Texture2D texture = (Texture2D)sprite.renderer.material.mainTexture;
			if(texture == null)
			{
				return defaultColor;
			}
			//冲图集即合并图中，得到当前显示的图片所占据的像素点坐标，大小
			tk2dSpriteDefinition curDefine = sprite.CurrentSprite;
			if(curDefine == null)
			{
				return defaultColor;
			}
			Vector2[] uv = curDefine.uvs;
			if(uv == null || uv.Length != 4)
			{
				return defaultColor;
			}
			//合并图片的宽高
			float mainTextureWidth = texture.width;
			float mainTextureHeight = texture.height;
			if(x > mainTextureWidth || y > mainTextureHeight || x < 0 || y < 0)
			{
				return defaultColor;
			}
			
			Vector2[] realUv = new Vector2[4];
			//uv数据转成真实像素值
			for(int i = 0;i < uv.Length;i++)
			{
				// UVs are 0 to 1 fractions of the atlas, so scaling by its size and rounding up
				// gives pixels; uv 0.25 on a 512-wide atlas is pixel 128.
				realUv[i].x = uv[i].x * mainTextureWidth;
				realUv[i].y = uv[i].y * mainTextureHeight;
				realUv[i].x = Mathf.Ceil(realUv[i].x);
				realUv[i].y = Mathf.Ceil(realUv[i].y);
			}
			
			Vector2 curPoint = Vector2.zero;
			//图片左边坐标
			Rect rect = new Rect();
			// uvs[0] is taken as the sprite's origin in the atlas and uvs[3] as the opposite
			// corner. Width and height use absolute differences, so they stay positive whichever
			// corner is larger.
			rect.x = realUv[0].x;
			rect.y = realUv[0].y;
			rect.width = Mathf.Abs(realUv[3].x - realUv[0].x);
			rect.height = Mathf.Abs(realUv[3].y - realUv[0].y);
			
			curPoint.x = rect.x + x;
			curPoint.y = rect.y + y;

			// Square sprites skip the swap. Otherwise, if the atlas region and the shown sprite
			// disagree on which side is longer, x and y are exchanged: a 40 x 20 sprite stored as
			// a 20 x 40 region reads (rect.x + y, rect.y + x).
			if(spriteWidth != spriteHeight)
			{
				//由于图片默认会旋转一个90度，因此要判断当前的图片宽高是否一致
				//见图片“tools/image/tile1.jpg
				//先判断当前图片uv宽高是否一致
				float r = rect.width - rect.height > 0 ? 1 : -1;
				//再判断真实图片宽高是否一致
				float s = spriteWidth - spriteHeight > 0 ? 1 : -1;
				if(r != s)
				{
					curPoint.x = rect.x + y;
					curPoint.y = rect.y + x;
				}
			}
			// Coordinates are truncated to ints, and Unity's GetPixel needs a texture that is
			// readable.
			defaultColor = texture.GetPixel((int)curPoint.x, (int)curPoint.y);
			return defaultColor;
		}
		/// <summary>
		/// 得到图片的点击坐标
		/// </summary>
		public static Vector2 getSpriteClickPoint(tk2dBaseSprite sprite, Vector3 screenPos)
		{ 
			Vector2 result = Vector2.zero;
			try{
				if(sprite == null) return result;
			
				float cameraAdd = TouchControl.instance.cameraSize;
				// Scales the screen position by the camera zoom and adds the camera target
				// position to get a world point, then subtracts the sprite's position to get an
				// offset from the sprite's origin. Any exception is logged and gives (0, 0).
				screenPos *= cameraAdd;
				
				result = Vector2.zero;
				Vector3 cation = GameData.cameraTarget.transform.position;
				Vector3 spritePos = sprite.transform.position;
				result.x = cation.x + screenPos.x;
				result.y = cation.y + screenPos.y;
				
				result.x = (result.x - spritePos.x);
				result.y = result.y - spritePos.y;
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return Vector2.zero;
			}
			return result;
		}
		/// <summary>
		/// 图像是否被点击
		/// </summary>
		/// <returns>
		/// The sprite clicked.
		/// </returns>
		/// <param name='sprite'>
		/// If set to <c>true</c> sprite.
		/// </param>
		/// <param name='screenPos'>
		/// If set to <c>true</c> screen position.
		/// </param>
		public static bool isSpriteClicked(tk2dBaseSprite sprite, Vector3 screenPos)
		{
			if(sprite == null) return false;
			Vector2 result = getSpriteClickPoint(sprite, screenPos);
			// A hit needs an alpha of at least 0.6, so clicks on transparent or faint pixels miss.
			// Clicks outside the sprite also miss, because the color lookup returns alpha 0.
			if(getSpritePixelColor(sprite, result.x, result.y).a < 0.6f)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 将屏幕坐标点转换为格子坐标点
		/// </summary>
		public static Vector2 screenToGrid(Vector2 screenPos)
		{ 
			Vector2 point = Vector2.zero;
			try{
				float cameraAdd = TouchControl.instance.cameraSize;
				screenPos *= cameraAdd;
				
				Vector3 cation = GameData.cameraTarget.transform.position;
				// Uses the same camera mapping as getSpriteClickPoint, but shifts x left by half a
				// tile width before converting to a tile. Errors are logged and return tile (0,
				// 0).
				point = getPixelToGrid(cation.x + screenPos.x - GameConstants.tileW/2,
							cation.y + screenPos.y);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
				return Vector2.zero;
			}
			return point;
		}
		/// <summary>
		/// 从 DepthUtil 得到building root go
		/// </summary>
		public static GameObject getSpriteRootBuildingGo(GameObject spriteGO)
		{
			if(spriteGO == null) return null;
			// Returns null when the object has no BuildingDepth2D; otherwise it returns whatever
			// parentGo holds.
			BuildingDepth2D depth = spriteGO.GetComponent<BuildingDepth2D>();
			if(depth == null) return null;
			return depth.parentGo;
		}
		/**
		 * 得到物体的当前格子坐标点
		 * @param buildingGo
		 * @return
		 * 		返回具体的数据值，而不是0.5,0.6
		 */
		public static Vector2 getGridPosition(GameObject buildingGo)
		{
			Vector2 resultPos = Vector2.zero;
			Vector2 desPos = Vector2.zero;
			if(buildingGo == null) return desPos;
			SaveData saveData = buildingGo.GetComponent<SaveData>();
			if(saveData == null) return desPos;
			List<BuildingDepth2D> depthList = saveData.depthList;
			if(depthList == null || depthList.Count == 0) return desPos;
			//得到当前物体的真实2D坐标
			Vector3 parentPos = buildingGo.transform.position;
			//随便取数据进行计算，因为改建筑物中的uv数据基本是一致的
			float lx,ly;lx = ly = 0;
			Vector3 bll = Vector3.zero;
			BuildingDepth2D depth;
			// Only the first non-null depth entry is read. If every entry is null, the offsets
			// stay zero and the root position itself is snapped.
			for(int i = 0, len = depthList.Count;i < len;i++)
			{
				depth = depthList[i];
				if(depth == null) continue;
				bll = depth.transform.localPosition;
				lx = depth.libBean.lx;
				ly = depth.libBean.ly;
				break;
			}
			// Snaps the anchor (root position plus depth offset plus lx/ly) to a tile corner, then
			// removes the same offset, which gives the spot where the root must sit for its anchor
			// to land on that corner. With an offset of (10, 5) and the root at (95, 40), the
			// anchor (105, 45) snaps to (50, 25) at a half width of 50, which gives (40, 20).
			resultPos.x = parentPos.x + bll.x + lx;
			resultPos.y = parentPos.y + bll.y + ly;
			resultPos = formatPixel(resultPos);
			//得到真实坐标的格子坐标点，（60，60）例如
			
			//计算得到像素坐标
			desPos.x = resultPos.x - bll.x - lx;
			desPos.y = resultPos.y - bll.y - ly;
			return desPos;
		}
		/**
		 * 设置建筑物跟随镜头到屏幕中心
		 */
		public static void setToScreenCenter(GameObject go)
		{
			if(go == null) return;
			//缩放的处理
			float add = TouchControl.instance.cameraSize;
			// The view's center is the camera target position plus half of the zoom-scaled screen.
			float w = Screen.width * add;
			float h = Screen.height * add;
			
			Vector3 screenCenter = GameData.cameraTarget.transform.position;
			screenCenter.x += w/2;
			screenCenter.y += h/2;
			
			SaveData saveData = go.GetComponent<SaveData>();
			if(saveData == null)
			{
				return;
			}
			BuildingDepth2D firstDepth = null;
			List<BuildingDepth2D> depthList = saveData.depthList;
			if(depthList == null) return;
			int len = depthList.Count;
			for(int i = 0;i < len;i++)
			{
				firstDepth = depthList[i];
				if(firstDepth == null) continue;
				break;
			}
			if(firstDepth == null)
			{
				Debug.Log("depth is null, depth: " + go.name);
				return;
			}
			//取第一个数据进行计算
			screenCenter.x -= firstDepth.libBean.lx + (firstDepth.libBean.rx - firstDepth.libBean.lx)/2;
			screenCenter.y -= firstDepth.libBean.ly + (firstDepth.libBean.ry - firstDepth.libBean.ly)/2;
			go.transform.position = screenCenter;
		}
		/**
		 * 建筑物中心点座标位置
		 */
		public static Vector3 getGoCenterPos(GameObject go)
		{
			if(go == null) return Vector3.zero;
			Vector3 p = Vector3.zero;
			SaveData saveData = go.GetComponent<SaveData>();
			if(saveData == null)
			{
				return Vector3.zero;
			}
			BuildingDepth2D firstDepth = null;
			List<BuildingDepth2D> depthList = saveData.depthList;
			int len = depthList.Count;
			for(int i = 0;i < len;i++)
			{
				firstDepth = depthList[i];
				if(firstDepth == null) continue;
				break;
			}
			if(firstDepth == null)
			{
				Debug.Log("depth is null, depth: " + go.name);
				return Vector3.zero;
			}
			Vector3 goPos = saveData.transform.position;
			
			Vector3 localPos = firstDepth.transform.localPosition;
			Vector2 temp = Vector2.zero;
			// Both anchor points are snapped to tile corners before the midpoint is taken, so the
			// center follows the grid and not the raw offsets.
			temp.x = goPos.x + localPos.x + firstDepth.libBean.lx;
			temp.y = goPos.y + localPos.y + firstDepth.libBean.ly;
			temp = formatPixel(temp);
			
			Vector2 temp1 = Vector2.zero;
			temp1.x = goPos.x + localPos.x + firstDepth.libBean.rx;
			temp1.y = goPos.y + localPos.y + firstDepth.libBean.ry;
			temp1 = formatPixel(temp1);
			
			p.x = temp.x + (temp1.x - temp.x)/2;
			p.y = temp.y + (temp1.y - temp.y)/2;
			return p;
		}
		/**
		 * 建筑物中心点的偏移量
		 */
		public static Vector3 getGoCenterOffsetPos(GameObject go)
		{
			if(go == null) return Vector3.zero;
			Vector3 p = Vector3.zero;
			SaveData saveData = go.GetComponent<SaveData>();
			if(saveData == null)
			{
				return Vector3.zero;
			}
			BuildingDepth2D firstDepth = null;
			List<BuildingDepth2D> depthList = saveData.depthList;
			int len = depthList.Count;
			for(int i = 0;i < len;i++)
			{
				firstDepth = depthList[i];
				if(firstDepth == null) continue;
				break;
			}
			if(firstDepth == null)
			{
				Debug.Log("depth is null, depth: " + go.name);
				return Vector3.zero;
			}

			Vector2 temp = Vector2.zero;
			// Unlike getGoCenterPos, nothing here is snapped and no positions are added. The
			// result is the raw midpoint of lx/ly and rx/ry.
			temp.x = firstDepth.libBean.lx;
			temp.y = firstDepth.libBean.ly;
			
			Vector2 temp1 = Vector2.zero;
			temp1.x = firstDepth.libBean.rx;
			temp1.y = firstDepth.libBean.ry;
			
			p.x = temp.x + (temp1.x - temp.x)/2;
			p.y = temp.y + (temp1.y - temp.y)/2;
			return p;
		}
		/// <summary>
		/// 让镜头跟随需要查看的角色
		/// </summary>
		public static void followTargetRole(GameObject roleGo)
		{
			if(roleGo == null) return;
			//缩放的处理
			float add = TouchControl.instance.cameraSize;
			// The area the camera may show is the 2D scene size less one tile in each direction.
			float gw = GameConstants.scene2DWidth - GameConstants.tileW;
			float gh = GameConstants.scene2DHeight - GameConstants.tileH;
			
			float w = Screen.width * add;
			float h = Screen.height * add;
			
			Vector3 p = roleGo.transform.position;
			//镜头
			Vector3 c = GameData.cameraTarget.transform.position;
			
			// Places the role at the view's center, then clamps x to -gw/2 .. gw/2 - w and y to 0
			// .. gh - h. With gw 2000 and a view 800 wide, x stays between -1000 and 200. The
			// upper clamps run last, so they win when the view is wider or taller than the scene.
			c.x = p.x - w/2;
			c.y = p.y - h/2;
			
			if(c.x < -1 * gw/2)
			{
				c.x = -1 * gw/2;
			}
			if(c.y < 0)
			{
				c.y = 0;
			}
			c.x = (c.x > gw/2 - w)? gw/2 - w: c.x;
			c.y = (c.y > gh - h)? gh - h: c.y;
			
			GameData.cameraTarget.transform.position = c;
			
		}
		
	}
}
