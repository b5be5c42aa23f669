/*
 * Keeps the A* grid's walkable flags in step with a moving collider. Update runs at most once
 * every _checkTime seconds. When the position no longer matches the last recorded one
 * (comparePosition with a 0.25 tolerance), it blocks the cells under the collider bounds through
 * resetWalkable, first restoring the cells blocked at the previous spot. setWalkable saves each
 * cell's prior state in _oldWalkableMap for later restores, and non-role obstacles also record
 * into the static buildingWalkableMap, which role restores consult. A role stuck on a path task
 * briefly turns its collider into a trigger, and disabling, destroying, death or being freed
 * releases the blocked cells.
 */
using UnityEngine;
using Pathfinding;
using VelteLix;

[AddComponentMenu("Game/Scene/DynamicGridObstacle")]
public class DynamicGridObstacle : MonoBehaviour
{
	private Collider _col;
	private Vector3 _lastPos = Vector3.zero;
	private float _lastCheckTime;
	/// <summary>
	/// Minimum seconds between two checks in Update.
	/// </summary>
	private float _checkTime = 0.3f;
	private float _lastChangePosTime;
	/// <summary>
	/// Seconds a role must stand still on a path task before its collider becomes a trigger.
	/// </summary>
	private float _maxPosNoChangeTime = 1f;
	private Role _role;
	private float _disableBodyJointTime;
	private int _lastTaskIndex;
	/// <summary>
	/// Centre where cells were last blocked; Vector3.zero is used as the marker for nothing
	/// blocked.
	/// </summary>
	private Vector3 _lastSetWalkablePos = Vector3.zero;
	/// <summary>
	/// Per instance: node to its walkable state before this object blocked it.
	/// </summary>
	private HashMap _oldWalkableMap = new HashMap (null);
	private bool _isTriggerEnter;
	private bool _isFly;
	private bool _isDead;
	/// <summary>
	/// Shared by all instances: the last state each node was given by a non-role obstacle.
	/// </summary>
	public static HashMap buildingWalkableMap = new HashMap (null);
	private float _clearWalkableStartTime;
	private float _clearWalkableDelay;

	void Start ()
	{
		_col = collider;
	}

	void Update ()
	{
		if (AstarPath.active == null || _col == null || _isFly || _isDead) {
			return;
		}

		if (gameObject.layer == GameConstants.screenRenderLayer) {
			return;
		}

		// clearWalkableDelay pauses all checks for the given seconds; once that time has passed
		// the pause is cleared.
		if(_clearWalkableDelay > 0 && Time.time - _clearWalkableStartTime < _clearWalkableDelay)
			return;
				
		_clearWalkableDelay = 0;
		_clearWalkableStartTime = 0;
		
		if ((Time.time - _lastCheckTime) < _checkTime) {
			return;
		}
		_lastCheckTime = Time.time;
		
		Role role = null;
		RoleTask curTask = null;
		
		role = getRole ();
		if (role != null) {
						
			curTask = role.getCurrentTask ();
			
			// A dead or freed role releases its cells once, and _isDead stops all later Update
			// work.
			if (role.isDead || role.isFree) {
				clearWalkable ();
				_isDead = true;
				return;
			}
		}

		// getRole may just have set _isFly from the role's XML data.
		if (_isFly) {
			return;
		}

		// A trigger contact re-blocks; clearWalkable zeroes _lastSetWalkablePos, so resetWalkable
		// applies even if the object has not moved.
		if (_isTriggerEnter) {
			clearWalkable ();
			resetWalkable ();
			_isTriggerEnter = false;
		}

		// 1.5 seconds after it became a trigger, the collider turns solid again.
		if ((Time.time - _disableBodyJointTime > 1.5f) && _disableBodyJointTime > 0 && role != null) {
			if (_col != null) {
				_col.isTrigger = false;
			}
			
			_disableBodyJointTime = 0;
		}

		if (MathUtil.comparePosition (_lastPos, gameObject.transform.position, 0.25f)) {

			if (role != null && curTask != null) {

			if ((Time.time - _lastChangePosTime > _maxPosNoChangeTime)) {

					// Only when the task index is unchanged since the last move (still the same
					// step) and the collider is not already a trigger.
					if ((curTask.taskName == RoleTask.PATH || curTask.taskName == RoleTask.GROUP_WALK) && _lastTaskIndex == curTask.taskIndex && _disableBodyJointTime == 0) {
														
						if (_col != null) {
							_col.isTrigger = true;
						}
						
						_disableBodyJointTime = Time.time;
						
						return;
					}

				}


				// After more than 1 second stopped on a task other than PATH or GROUP_WALK, it
				// re-blocks once; zeroing _lastChangePosTime prevents repeats until the object
				// moves again.
				if (_lastChangePosTime > 0 && (Time.time - _lastChangePosTime > 1.0f) && curTask.taskName != RoleTask.PATH && curTask.taskName != RoleTask.GROUP_WALK) {
					
					_lastChangePosTime = 0;
					resetWalkable ();
				}
				
				return;
			}

		} else {
			
			_lastPos = gameObject.transform.position;

			_lastChangePosTime = Time.time;

			if(curTask != null)
			{
				_lastTaskIndex = curTask.taskIndex;
			}

			resetWalkable ();
		}
	}
	
	void OnEnable ()
	{
		if (AstarPath.active == null) {
			return;
		}
		
	}

	void OnDisable ()
	{
		if (AstarPath.active == null) {
			return;
		}

		if (gameObject.layer == GameConstants.screenRenderLayer) {
			return;
		}

		clearWalkable ();
	}

	void OnDestroy ()
	{
		if (AstarPath.active == null) {
			return;
		}
		
		if (gameObject.layer == GameConstants.screenRenderLayer) {
			return;
		}

		clearWalkable ();
	}
	
	/// <summary>
	/// Releases the cells now and pauses Update for delay seconds.
	/// </summary>
	public  void clearWalkableDelay (float delay)
	{
		if (AstarPath.active == null) {
			return;
		}
			
		_clearWalkableStartTime = Time.time;
		_clearWalkableDelay = delay;
		
		clearWalkable ();
	}

	/// <summary>
	/// Restores the cells held at the last position and forgets the saved states; zeroing _lastPos
	/// and _lastChangePosTime makes the next check start from a fresh position.
	/// </summary>
	private void clearWalkable ()
	{
		_lastPos = Vector3.zero;
		_lastChangePosTime = 0;

		if (!MathUtil.comparePosition (_lastSetWalkablePos, Vector3.zero)) {
			setWalkable (_lastSetWalkablePos, true);
			_lastSetWalkablePos = Vector3.zero;
		}
		
		_oldWalkableMap.clear ();
	}

	private void resetWalkable ()
	{
		float minDis = GameConstants.minDistance;
		Bounds b = _col.bounds;
		// Skips the work when the bounds centre is within GameConstants.minDistance of the last
		// blocked centre on both x and z.
		if (Mathf.Abs (_lastSetWalkablePos.x - b.center.x) <= minDis && Mathf.Abs (_lastSetWalkablePos.z - b.center.z) <= minDis) {
			return;
		}
		
		// Restores the old cells before blocking new ones, so each object holds one footprint.
		if (!MathUtil.comparePosition (_lastSetWalkablePos, Vector3.zero)) {
			setWalkable (_lastSetWalkablePos, true);
		}
		
		_lastSetWalkablePos.x = b.center.x;
		_lastSetWalkablePos.z = b.center.z;

		setWalkable (_lastSetWalkablePos, false);
	}

	/// <summary>
	/// When blocking, it tests overlap against the collider's current bounds centre; when
	/// restoring, against the old centre passed in. Cells per side start as the bounds size divided
	/// by cellWidth.
	/// </summary>
	private void setWalkable (Vector3 pos, bool isReset)
	{
		if (_col == null) {
			return;
		}

		GraphNode node;
		Role role;
		bool isRole = false;
		
		Vector3 nodeCenter;
		Vector3 v3 = _col.bounds.size;
		
		Vector3 boundsCenter;
		
		if (!isReset) {
			boundsCenter = _col.bounds.center;
		} else {
			boundsCenter = pos;
		}
		
		role = getRole ();
		if (role != null && role.rigidBody != null) {
			isRole = true;
		}
		
		float maxX = boundsCenter.x + v3.x / 2;
		float maxZ = boundsCenter.z + v3.z / 2;
		
		float minX = boundsCenter.x - v3.x / 2;
		float minZ = boundsCenter.z - v3.z / 2;

		float num = v3.x / GameConstants.cellWidth;
		float numZ = v3.z / GameConstants.cellWidth;
		
		float j = num;
		float k = numZ;

		// For non-roles, a remainder of at least half a cellWidth adds cells. With size 2.6 and
		// cellWidth 1: num 2.6 gives j 3.6 and num 4.6, so the loop covers t 0 to 4 (five
		// columns), offset back by 1.8 cells. A role rounds instead, so 2.6 becomes 3.
		if (!isRole) {
			if (Mathf.Abs (num - (int)(num)) >= GameConstants.cellWidth / 2) {
				j = num + 1;
				num += 2;
			}

			if (Mathf.Abs (numZ - (int)(numZ)) >= GameConstants.cellWidth / 2) {
				k = numZ + 1;
				numZ += 2;
			}
			
		} else {

			num = Mathf.Round(num);
			numZ = Mathf.Round(numZ);
			j = num;
			k = numZ;
		}

		// At least one cell is visited along each axis.
		if ((int)numZ == 0) {
			numZ = 1;
		}
		
		if ((int)num == 0) {
			num = 1;
		}
		
		// The scan starts at the node nearest pos and steps back half the span.
		Vector3 nodePos = AStarManager.instance.getNearest (pos);
		Vector3 startPos = Vector3.zero;
		
		startPos.x = nodePos.x - GameConstants.cellWidth * (j / 2);
		startPos.z = nodePos.z - GameConstants.cellWidth * (k / 2);
		
		for (int i = 0; i < numZ; i++) {

			for (int t = 0; t < num; t++) {

				pos.x = startPos.x + GameConstants.cellWidth * t;
				pos.z = startPos.z + GameConstants.cellWidth * i;
				
				node = AStarManager.instance.getNearestNode (pos);
				nodeCenter = (Vector3)node.position;
				nodeCenter.x += GameConstants.cellWidth * 0.5f;
				nodeCenter.z += GameConstants.cellWidth * 0.5f;
				
				// Skips cells whose half-cell-shifted centre lies more than one cellWidth outside
				// the bounds box on x or z.
				if ((nodeCenter.x - GameConstants.cellWidth > maxX) || (nodeCenter.x + GameConstants.cellWidth < minX)) {
					continue;
				}
				
				if ((nodeCenter.z - GameConstants.cellWidth > maxZ) || (nodeCenter.z + GameConstants.cellWidth < minZ)) {
					continue;
				}
				
				// Blocking saves the node's prior state first; restoring uses the saved state, or
				// walkable if none was saved.
				if (!isReset) {
					_oldWalkableMap.put (node, node.Walkable);
					walkable (node, pos, false, isRole, isReset);
					
				} else {
					
					if (_oldWalkableMap.contains (node)) {
						walkable (node, pos, (bool)_oldWalkableMap.get (node), isRole, isReset);
					} else {
						walkable (node, pos, true, isRole, isReset);
					}
				}
			}
		}
	}

	/// <summary>
	/// Non-role obstacles record every value in the shared map. A role's restore takes the shared
	/// map's value, so a cell still marked blocked by a building stays blocked.
	/// </summary>
	private void walkable (GraphNode node, Vector3 pos, bool walkable, bool isRole, bool isReset)
	{
		if (!isRole) {
			buildingWalkableMap.put (node, walkable);
		} else {
			if (isReset) {
				if (buildingWalkableMap.contains (node)) {
					walkable = (bool)buildingWalkableMap.get (node);
				} else {
					walkable = true;
				}
			}
		}

		AStarManager.instance.setWalkable (pos, walkable);
	}

	/// <summary>
	/// Any collider sets the flag, and the next check in Update acts on it.
	/// </summary>
	void OnTriggerEnter (Collider collider)
	{
		if (collider == null) {
			return;
		}

		_isTriggerEnter = true;
	}

	public bool isTriggerEnter {
		get{ return _isTriggerEnter;}
	}
	
	/// <summary>
	/// Caches the role once found and sets _isFly from roleXMLMap at that time; the lookup repeats
	/// while no role is found.
	/// </summary>
	private Role getRole ()
	{
		if (_role == null) {
			_role = GameUtil.getRole (gameObject);
			
			if (_role != null) {
				RoleXMLBean bean = (RoleXMLBean)GameData.roleXMLMap.get (_role.libraryName);
				if (bean != null) {
					_isFly = bean.isFly;
				}
			}
		}
		
		return _role;
	}
}
