/*
 * Provides a 2D point with tolerant comparison and a point-in-polygon test. Rign moves every
 * polygon vertex so the tested point becomes the origin. It then walks the edges in a cycle and
 * counts how often the polygon crosses the positive y axis. An odd count means inside, and a
 * vertex or edge through the origin also counts as inside.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Linq;

namespace VelteLix
{
	public class Point{
		public float x;
		public float y;
		
		public Point ()
		{
			x = 0;
			y = 0;
		}
		
		public Point (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static bool equals(Point pt0, Point pt1)
		{
			// Each axis may differ by less than 0.0001, so (1, 2) and (1.00005, 2) are equal.
			if(Mathf.Abs(pt0.x - pt1.x) < 0.0001f && Mathf.Abs(pt0.y - pt1.y) < 0.0001f)
			{
				return true;
			}
			return false;
		}
		
		public static bool no_equals(Point pt0, Point pt1)
		{
			// True only when both axes differ by more than 0.0001, so (1, 2) against (5, 2) gives
			// false.
			if(Mathf.Abs(pt0.x - pt1.x) > 0.0001f &&
			   Mathf.Abs(pt0.y - pt1.y) > 0.0001f)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// 剪切多边形区域
	/// </summary>
	public class Rign {
		public Rign ()
		{

		}

		/// <summary>
		/// 求问题点与待检测点的相对坐标值
		/// </summary>
		/// <param name="list">显示区域点集合</param>
		/// <param name="ptCheck">问题点</param>
		/// <returns>显示区域点与问题点的相对坐标值集合</returns>
		private ArrayList CountXY(ArrayList list, Point ptCheck)
		{
			ArrayList ltList = new ArrayList();
			Point pt;
			for (int i = 0; i < list.Count; i++)
			{
				Point ltPoint = new Point();

                pt = list[i] as Point;
				if (pt == null)
				{
					continue;
				}

				// Moves each vertex by the tested point. Null entries are dropped, so the result
				// can be shorter than the input.
				ltPoint.x = pt.x - ptCheck.x;
				ltPoint.y = pt.y - ptCheck.y;
				ltList.Add(ltPoint);
			}
			return ltList;
		}

		/// <summary>
		/// 取得第一个不等于0的坐标
		/// </summary>
		/// <param name="list">显示区域点集合</param>
		/// <returns>第一个不等于0的坐标索引</returns>
		private int getFirstIndex(ArrayList list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				Point thePoint = (Point)list[i];
				if (thePoint == null)
				{
					continue;
				}

				if (Math.Abs(thePoint.x) > 0.0001)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 问题点是否在显示区域内
		/// </summary>
		/// <param name="list">显示区域点集合</param>
		/// <param name="ptCheck">问题点</param>
		/// <returns>是否在显示区域内</returns>
		public bool PtInRegion(ArrayList list, Point ptCheck)
		{
			ArrayList ltList = CountXY(list, ptCheck);

            // 如果 数量小于3
			if (ltList.Count < 3)
			{
				return false;
			}

		    Point thePoint;
			int nBeginIndex = this.getFirstIndex(list);
			if (nBeginIndex == -1)
			{
				return false;
			}

			int nCount = 0;
			double daMul = 0;
			
			// Starting at the first vertex off the y axis and running Count steps with wrap-around
			// visits every edge once.
			int nEnd = ltList.Count + nBeginIndex;
			for(int i = nBeginIndex; i < nEnd; i++)
			{
				// 循环取得每个点 seg
                Point pt1 = (Point)ltList[(i + 0) % ltList.Count];
				Point pt2 = (Point)ltList[(i + 1) % ltList.Count];

				// 相邻点
				if (((pt1.x > 0) && (pt2.x < 0))
                    || ((pt1.x < 0) && (pt2.x > 0)))
				{
                    // 判断是不是两条线段的交点
					daMul = (pt1.x * pt2.y - pt1.y * (pt2.x)) * (pt1.x - pt2.x);
					if (Math.Abs(daMul) < 0.0001)
					{
						return true;
					}
					if (daMul > 0)
					{
						nCount++;
					}
				}
                // 跨越象限的 区域
				else if (Math.Abs(pt2.x) < 0.0001 && pt2.y > 0)
				{	
					// pt2 sits on the positive y axis. The loop skips ahead to the next vertex off
					// the axis and counts one crossing only if the polygon passes to the other
					// side. It then resumes at that vertex.
					int nIndex = (i + 2) % ltList.Count;
					int j;
                    for (j = i + 2; j < nEnd + 1; j++)
					{
						nIndex = j % ltList.Count;
						thePoint = (Point)ltList[nIndex];
						if (Math.Abs(thePoint.x) > 0.0001)	// 如果 不等于0
						{
							break;
						}
						
					}
					thePoint = (Point)ltList[nIndex];
					if (((pt1.x > 0) && (thePoint.x < 0)) 
                        || ((pt1.x < 0) && (thePoint.x > 0)))
					{
						nCount++;
					}
					i = j - 1;
				}
				else if (Math.Abs(pt2.x) < 0.0001 && Math.Abs(pt2.y) < 0.0001)
				{
					return true;
				}
			}
			if (nCount % 2 == 1)
			{
				return true;
			}
			return false;
		}
	}
}
