/*
 * Holds the per-character state of one role walking through the city: its Role, status text, walk
 * target, timers and the list of directions taken. Setting direction records each change in
 * walkedDirList and turns the role's sprite to face one of the four axis directions. free clears
 * that history and releases the role.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix {
	/// <summary>
	/// 一座城随机表演的人
	/// </summary>
	public class CityWalkRoleBean {
		public Role role;
		public string status = string.Empty;
		private Vector3 _direction = Vector3.left;
		public Vector3 targetWalkPosition = Vector3.zero;
		public float lastChatCloudTime = 0;
		public string roleLibraryName = string.Empty;
		public float lastXiuXianTime = 0;
		public List<Vector3> walkedDirList = new List<Vector3>();
		public bool isInCorner = false;
		public CityWalkRoleBean() {

		}
		/// <summary>
		/// Only a value that differs from the current one is appended. Starting from left, setting
		/// left, left, up adds only up. The sprite turns only for the four exact unit vectors; any
		/// other vector is stored but leaves the rotation as it was.
		/// </summary>
		public Vector3 direction {
			set{
				if(_direction!=value) {
					walkedDirList.Add(value);
				}
				_direction = value;
					if(role!=null) {
					if(_direction == Vector3.up) {
						role.sprite.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					} else if(_direction == Vector3.down) {
						role.sprite.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
					} else if(_direction == Vector3.left) {
						role.sprite.rotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
					} else if(_direction == Vector3.right) {
						role.sprite.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
					}
				}
			}
			get{
				return _direction;
			}
		}
		/// <summary>
		/// role is nulled after being freed, so later direction sets skip the rotation step.
		/// </summary>
		public void free() {
			if(walkedDirList!=null) {
				walkedDirList.Clear();
			}
			if(role!=null) {
				role.free();
				role = null;
			}
		}
	}
}
