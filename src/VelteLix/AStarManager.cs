namespace VelteLix
{
	using System.Collections.Generic;
	using Pathfinding;
	using UnityEngine;

	/// <summary>
	/// The game's door to the A* graph (AstarPath.active): path searches whose answer comes back as
	/// an event, and the walkable state of the graph's cells. The event's data holds "list" (the
	/// path's points, start first), "srcPosition", "destPosition", and the caller's "obj" and
	/// "param". When no graph is in the scene or no path is found, the path is the straight line
	/// from start to goal.
	/// </summary>
	public class AStarManager
	{
		private static AStarManager _instance;

		private string _sceneName = string.Empty;

		public static AStarManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AStarManager();
				}
				return _instance;
			}
		}

		public string sceneName
		{
			get { return _sceneName; }
		}

		#region paths

		/// <summary>
		/// A path over the terrain: straight when nothing blocks the line, else searched.
		/// </summary>
		public void findTerrainPath(Vector3 srcPos, Vector3 destPos, Dispatcher.Method method, object obj)
		{
			findPath(srcPos, destPos, method, true, obj, null);
		}

		/// <summary>
		/// A searched path, cell by cell, even when the straight line is free.
		/// </summary>
		public void findNoLinePath(Vector3 srcPos, Vector3 destPos, Dispatcher.Method method, object obj = null, object param = null)
		{
			findPath(srcPos, destPos, method, false, obj, param);
		}

		/// <summary>
		/// With lineFirst, a free straight line is taken as it is; otherwise the graph is searched
		/// and the answer comes when the search is done (the next frame).
		/// </summary>
		public void findPath(Vector3 srcPos, Vector3 destPos, Dispatcher.Method method, bool lineFirst, object obj, object param)
		{
			if (lineFirst && canWalkToTarget(srcPos, destPos))
			{
				dispatchPath(method, straightPath(srcPos, destPos), srcPos, destPos, obj, param);
				return;
			}
			ABPath path = ABPath.Construct(srcPos, destPos, delegate(Path p)
			{
				List<Vector3> list;
				if (p.error || p.vectorPath.Count == 0)
				{
					list = straightPath(srcPos, destPos);
				}
				else
				{
					list = new List<Vector3>(p.vectorPath);
				}
				dispatchPath(method, list, srcPos, destPos, obj, param);
			});
			AstarPath.StartPath(path);
		}

		private List<Vector3> straightPath(Vector3 srcPos, Vector3 destPos)
		{
			List<Vector3> list = new List<Vector3>();
			list.Add(srcPos);
			list.Add(destPos);
			return list;
		}

		private void dispatchPath(Dispatcher.Method method, List<Vector3> list, Vector3 srcPos, Vector3 destPos, object obj, object param)
		{
			if (method == null)
			{
				return;
			}
			Events evt = new Events();
			evt.type = Events.FIND_PATH_COMPLETE;
			evt.data.put("list", list);
			evt.data.put("srcPosition", srcPos);
			evt.data.put("destPosition", destPos);
			evt.data.put("obj", obj);
			evt.data.put("param", param);
			method(evt);
		}

		#endregion

		#region cells

		/// <summary>
		/// A new scene starts with every cell walkable; its obstacles mark their own cells.
		/// </summary>
		public void loadSceneWalkable(string sceneName)
		{
			_sceneName = sceneName;
			if (AstarPath.active != null)
			{
				AstarPath.active.Scan();
			}
		}

		public GraphNode getNearestNode(Vector3 pos)
		{
			if (AstarPath.active == null)
			{
				return null;
			}
			return AstarPath.active.GetNearest(pos).node;
		}

		/// <summary>
		/// The middle of the cell nearest to pos; pos itself without a graph.
		/// </summary>
		public Vector3 getNearest(Vector3 pos)
		{
			GraphNode node = getNearestNode(pos);
			return node == null ? pos : node.position;
		}

		public void setWalkable(Vector3 pos, bool walkable)
		{
			GraphNode node = getNearestNode(pos);
			if (node != null)
			{
				node.Walkable = walkable;
			}
		}

		/// <summary>
		/// Makes the cells of the box of the given size around pos walkable again.
		/// </summary>
		public void updateGraphs(Vector3 pos, Vector3 size)
		{
			if (AstarPath.active != null)
			{
				AstarPath.active.UpdateGraphs(new Bounds(pos, size));
			}
		}

		public bool isWalkable(Vector3 pos)
		{
			if (AstarPath.active == null)
			{
				return true;
			}
			GraphNode node = getNearestNode(pos);
			return node != null && node.Walkable && insideGraph(pos);
		}

		public bool isWalkable(int x, int z)
		{
			return isWalkable(new Vector3(x, 0, z));
		}

		/// <summary>
		/// True when every cell on the straight line from one point to the other is walkable.
		/// </summary>
		public bool canWalkToTarget(Vector3 srcPos, Vector3 destPos)
		{
			if (AstarPath.active == null)
			{
				return true;
			}
			Vector3 delta = destPos - srcPos;
			delta.y = 0;
			float step = Mathf.Max(0.1f, AstarPath.active.nodeSize * 0.5f);
			int steps = (int)Mathf.Ceil(delta.magnitude / step);
			for (int i = 0; i <= steps; i++)
			{
				Vector3 p = steps == 0 ? srcPos : srcPos + delta * ((float)i / steps);
				if (!isWalkable(p))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The walkable spot nearest to pos within range (plus offset); pos itself when it is free
		/// or nothing near is.
		/// </summary>
		public Vector3 findSpace(Vector3 pos, float range, Vector3 offset)
		{
			if (isWalkable(pos) || AstarPath.active == null)
			{
				return pos + offset;
			}
			float nodeSize = AstarPath.active.nodeSize;
			int rings = Mathf.Max(1, (int)Mathf.Ceil(range / nodeSize));
			Vector3 best = pos;
			float bestDistance = float.MaxValue;
			for (int x = -rings; x <= rings; x++)
			{
				for (int z = -rings; z <= rings; z++)
				{
					Vector3 p = pos + new Vector3(x * nodeSize, 0, z * nodeSize);
					float d = (p - pos).sqrMagnitude;
					if (d > range * range || d >= bestDistance || !isWalkable(p))
					{
						continue;
					}
					best = p;
					bestDistance = d;
				}
			}
			return best + offset;
		}

		// The nearest-cell lookup clamps to the edge, so points off the grid are checked here.
		private bool insideGraph(Vector3 pos)
		{
			AstarPath astar = AstarPath.active;
			float half = astar.nodeSize * 0.5f;
			return pos.x >= astar.origin.x - half && pos.z >= astar.origin.z - half
				&& pos.x <= astar.origin.x + (astar.width - 1) * astar.nodeSize + half
				&& pos.z <= astar.origin.z + (astar.depth - 1) * astar.nodeSize + half;
		}

		#endregion
	}
}
