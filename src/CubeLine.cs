/*
 * Edits and inspects barrier polygons stored in a BarrierEditorBean's rectList, where each
 * RectBean owns a list of node cubes. OnDrawGizmos syncs each node's renderers and colour (the
 * node and its children "PathChild1" to "PathChild3") with its rect's visible flag and colour. It
 * also keeps only the node's turn about the vertical axis and draws gizmo lines linking matching
 * children of consecutive nodes. getWalkSign rasterises all polygons onto a grid of CELL_LEN cells
 * and returns it as text. setBarrierEditorBean has to be called first: until then drawing returns
 * early, and the other public methods expect the bean to be set.
 */
using System;
using System.Collections;
using UnityEngine;
using VelteLix;

public class CubeLine : MonoBehaviour
{
	private BarrierEditorBean _ui;
	/// <summary>
	/// Side length of one grid cell in world units; getWalkSign uses it both as the sampling step
	/// and to turn a coordinate into a cell index.
	/// </summary>
	private float CELL_LEN = 0.5f;

	public CubeLine ()
	{
	}

	private void OnDrawGizmos ()
	{
		if (_ui == null) {
			return;
		}
		
		if (_ui.rectList == null) {
			return;
		}
		
		int num = _ui.rectList.Count;
		int numNode;
		for (int i = 0; i < num; i++) {
			RectBean rectBean = (_ui.rectList [i]) as RectBean;
			if (rectBean == null) {
				continue;
			}
			
			numNode = rectBean.nodeList.Count;
			RectNodeBean nodeBean;

			GameObject obj = null;
			GameObject preObj = null;

			for (int j = 0; j < numNode; j++) {
				nodeBean = (rectBean.nodeList [j]) as RectNodeBean;
				if (nodeBean == null) {
					continue;
				}

				obj = nodeBean.cubeNode;
				
				// For a hidden rect, every renderer of the node is switched off and the continue
				// skips colouring, rotation and linking, so no path lines are drawn for that rect.
				if(!rectBean.visible)
				{
					obj.renderer.enabled = false;
					
					for(int k = 1; k <= 3; k++)
					{
						GameObject cube = GameObjectUtil.getChildByName(obj, "PathChild" + k);
						if(cube == null)
							continue;
						
						cube.renderer.enabled = false;	
					}
					
					continue;
				}
				else
				{
					obj.renderer.enabled = true;
					
					for(int k = 1; k <= 3; k++)
					{
						GameObject cube = GameObjectUtil.getChildByName(obj, "PathChild" + k);
						if(cube == null)
							continue;
						
						cube.renderer.enabled = true;	
					}
				}
				
				if (obj != null) {
					obj.renderer.material.color = rectBean.color;
					
					for(int k = 1; k <= 3; k++)
					{
						GameObject cube = GameObjectUtil.getChildByName(obj, "PathChild" + k);
						if(cube == null)
							continue;
						
						cube.renderer.material.color = rectBean.color;	
					}
				}

				// Zeroing x and z leaves only the y and w parts of the quaternion, a turn about
				// the vertical axis.
				Quaternion qua = obj.transform.rotation;
				qua.x = 0;
				qua.z = 0;
				obj.transform.rotation = qua;

				// Only consecutive nodes are linked; the last node is not joined back to the
				// first, so the outline is drawn open.
				if (obj != null && preObj != null) {
					drawPath (obj, preObj, rectBean.color);
				}
				
				preObj = obj;
			}
		}
	}

	/// <summary>
	/// Draws up to three lines, one between each same-numbered PathChild of the previous and
	/// current node; a pair with a missing child is skipped. Its only caller here is OnDrawGizmos,
	/// where Gizmos drawing takes effect.
	/// </summary>
	private void drawPath (GameObject curNodeGo, GameObject preNodeGo, Color color)
	{
		if (curNodeGo == null || preNodeGo == null) {
			return;
		}

		for(int i = 1; i <= 3; i++)
		{
			GameObject preCube = GameObjectUtil.getChildByName(preNodeGo, "PathChild" + i);
			GameObject curCube = GameObjectUtil.getChildByName(curNodeGo, "PathChild" + i);
			
			if(preCube == null || curCube == null)
				continue;
			
			Vector3 pos = preCube.transform.position;
			Vector3 curPos = curCube.transform.position;
			
			Gizmos.color = color;
			Gizmos.DrawLine (pos, curPos);
		}
	}
	
	/// <summary>
	/// Destroys every node cube at once, then the rect's container, then removes the bean from the
	/// editor's list.
	/// </summary>
	public void deleteRectBean (RectBean rectBean)
	{
		if (rectBean == null) {
			return;
		}

		int num = rectBean.nodeList.Count;
		RectNodeBean nodeBean;
		
		GameObject obj = null;
		
		for (int j = 0; j < num; j++) {
			nodeBean = (rectBean.nodeList [j]) as RectNodeBean;
			if (nodeBean == null) {
				continue;
			}
			
			obj = nodeBean.cubeNode;
			GameObject.DestroyImmediate (obj);
		}
		
		GameObject.DestroyImmediate (rectBean.rectContainer);
		_ui.rectList.Remove (rectBean);
	}

	public void setBarrierEditorBean (BarrierEditorBean bean)
	{
		_ui = bean;
	}




	/// <summary>
	/// Linear search by name that returns the first match, or null when none matches; every entry
	/// is expected to be a RectBean.
	/// </summary>
	public RectBean getRectBean (String rectName)
	{
		int num = _ui.rectList.Count;
		for (int i = 0; i < num; i++) {
			RectBean rectBean = (_ui.rectList [i]) as RectBean;
			if (rectBean.name == rectName) {
				return rectBean;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Finds the rect owning the given node cube by reference, or returns null; a PathChild child
	/// object does not match its node.
	/// </summary>
	public RectBean getSelectRectBean (GameObject selectGO)
	{
		int num = _ui.rectList.Count;
		int numNode;

		for (int i = 0; i < num; i++) {
			RectBean rectBean = (_ui.rectList [i]) as RectBean;
			if (rectBean == null) {
				continue;
			}
			
			numNode = rectBean.nodeList.Count;
			RectNodeBean nodeBean;
			
			GameObject obj = null;
			
			for (int j = 0; j < numNode; j++) {
				nodeBean = (rectBean.nodeList [j]) as RectNodeBean;
				if (nodeBean == null) {
					continue;
				}
				
				obj = nodeBean.cubeNode;

				if(obj == selectGO)
				{
					return rectBean;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Works in two passes. First, each rect's node positions are collected on the XZ plane into a
	/// CPointListBean along with its own bounds and the map bounds. Then each polygon's bounding
	/// box is scanned in CELL_LEN steps, points are tested with Rign.PtInRegion, and the polygon's
	/// rectKind is written into each hit cell.
	/// </summary>
	public String getWalkSign ()
	{
		String sign = String.Empty;
		ArrayList list;
		
		Rign rign = new Rign ();
		// Map bounds start at ±10000 so the first polygon replaces them; only the maxima are used
		// later, because the grid always starts at 0.
		float mapMinX = 10000;
		float mapMinY = 10000;
		float mapMaxX = -10000;
		float mapMaxY = -10000;
		
		ArrayList holeList = new ArrayList ();
		ArrayList rectList = new ArrayList ();
		
		int numRect = _ui.rectList.Count;
		int numNode;
		
		for (int i = 0; i < numRect; i++) {
			
			RectBean rectBean = (_ui.rectList [i]) as RectBean;
			if (rectBean == null) {
				continue;
			}
			
			list = new ArrayList ();
			
			CPointListBean cpList = new CPointListBean ();
			cpList.pointList = list;
			cpList.rectKind = rectBean.rectKind;
			
			// A rectKind of 0 marks a hole; holes are kept apart so they can be painted after the
			// other rects.
			if (rectBean.rectKind == 0) {
				holeList.Add (cpList);
			} else {
				rectList.Add (cpList);
			}
			
			numNode = rectBean.nodeList.Count;
			for (int j = 0; j < numNode; j++) {
				RectNodeBean nodeBean = (rectBean.nodeList [j]) as RectNodeBean;
				if (nodeBean == null) {
					continue;
				}
				
				GameObject obj = nodeBean.cubeNode;
				if (obj == null) {
					continue;
				}

				Vector3 pos = obj.transform.position;
				// World z becomes the point's y, so the grid lies on the ground plane.
				Point p = new Point (pos.x, pos.z);
				list.Add (p);
				
				// Each point widens this polygon's own bounding box.
				if (cpList.minX > p.x) {
					cpList.minX = p.x;
				}
				
				if (cpList.minY > p.y) {
					cpList.minY = p.y;
				}
				
				if (cpList.maxX < p.x) {
					cpList.maxX = p.x;
				}
				
				if (cpList.maxY < p.y) {
					cpList.maxY = p.y;
				}
			}
			
			if (mapMinX > cpList.minX) {
				mapMinX = cpList.minX;
			}
			
			if (mapMinY > cpList.minY) {
				mapMinY = cpList.minY;
			}
			
			if (mapMaxX < cpList.maxX) {
				mapMaxX = cpList.maxX;
			}
			
			if (mapMaxY < cpList.maxY) {
				mapMaxY = cpList.maxY;
			}
		}
		
		// With mapMaxX 3.2, 3.2 / 0.5 = 6.4, which truncates to 6, plus 1 gives 7 columns covering
		// x from 0 to 3.5.
		int numColumn = (int)(mapMaxX / CELL_LEN) + 1;
		int numRow = (int)(mapMaxY / CELL_LEN) + 1;
		int[,] signArray = new int[numColumn, numRow];

		// Rects go first and holes last, so a hole's 0 overwrites any kind painted earlier where
		// they overlap; among rects, later ones in the list win.
		ArrayList totalRectList = new ArrayList ();
		
		numRect = rectList.Count;
		for (int i = 0; i < numRect; i++) {
			totalRectList.Add (rectList [i]);
		}
		
		numRect = holeList.Count;
		for (int i = 0; i < numRect; i++) {
			totalRectList.Add (holeList [i]);
		}
		
		Point curPoint = new Point ();
		
		numRect = totalRectList.Count;
		for (int i = 0; i < numRect; i++) {
			
			CPointListBean cpList = totalRectList [i] as CPointListBean;
			
			float pointY = cpList.minY;
			bool isCont;
			float pointX;
			// Samples start at the box's min corner and stop before its max: minX 1.0 with maxX
			// 2.0 samples 1.0 and 1.5 only.
			while (pointY < cpList.maxY) {
				
				pointX = cpList.minX;
				while (pointX < cpList.maxX) {
					curPoint.x = pointX;
					curPoint.y = pointY;
					
					isCont = rign.PtInRegion (cpList.pointList, curPoint);
					
					if (isCont) {
						// The cell index is the sample coordinate divided by CELL_LEN and
						// truncated, so x 1.5 lands in column 3.
						int plusX = (int)(pointX / CELL_LEN);
						int plusY = (int)(pointY / CELL_LEN);
						signArray [plusX, plusY] = cpList.rectKind;
					}
					
					pointX += CELL_LEN;
				}
				
				pointY += CELL_LEN;
			}
		}
		
		sign = String.Empty;
		// Rows are written from the largest y down to 0, one digit per cell and CRLF after each
		// row; cells no polygon touched keep the default 0.
		for (float j = numRow - 1; j >= 0; j--) {
			for (float k = 0; k < numColumn; k++) {
				sign += signArray [(int)k, (int)j];
			}
			
			sign += "\r\n";
		}
			
		return sign;
	}
}
