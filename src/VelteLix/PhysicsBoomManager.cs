/*
 * Blasts roles outward with Unity's explosion force around a point. The lazily created singleton
 * takes a PhysicsCube object from GamePool once, at creation. Each boom queues delayHideLockBox
 * through BatchManager, which moves that cube back to the origin.
 */
namespace VelteLix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	
	public class PhysicsBoomManager : EventDispatcher
	{
		private GameObject _physicsLockBox;
		
		public PhysicsBoomManager()
		{
			init();
		}
		
		private static PhysicsBoomManager _instance = null;

		public static PhysicsBoomManager instance
		{
			get
			{
				if(_instance == null) _instance = new PhysicsBoomManager();
				return _instance;
			}
		}
		
		private void init()
		{
			
			_physicsLockBox = GamePool.instance.createGameObject("PhysicsCube");
			GameObjectUtil.show(_physicsLockBox);
			
			
		}
		
		
		public void boom(Vector3 boomCenter,List<Role> roleList)
		{
			
			float boomPower = 2000f;
			float boomMoveUp = 0f;
			
			Role role;
			
			float radius = 20f;
			
			// Dropping the centre to y = -5 gives the force an upward component for bodies above
			// that height.
			boomCenter.y = -5f;
			
			if(_physicsLockBox != null)
			{
				Vector3 tt = Vector3.zero;
				
				tt.x = boomCenter.x;
				tt.z = boomCenter.z;
				tt.y = -10f;
				
				
				BatchManager.instance.addTask(null,delayHideLockBox,2f);
			}
			
			for(int i = 0;i < roleList.Count;i++)
			{
				role = roleList[i];
				
				if(role.tower.isInTower || role.tower.isTower)
				{
					continue;
				}
				
				if(role.sprite == null || role.sprite.unityGO == null)
				{
					continue;
				}
				
				// Each role starts the blast from identity rotation.
				role.sprite.rotation = Quaternion.Euler(Vector3.zero);
				
				Rigidbody rigidbody = role.sprite.unityGO.rigidbody;
				
				if(rigidbody == null)
				{
					continue;
				}
				
				// AddExplosionForce weakens with distance across the 20 radius and does nothing
				// beyond it.
				rigidbody.AddExplosionForce(boomPower,boomCenter,radius,boomMoveUp);
				
			}
			
			
			
			
			
			
		}
		
		private void delayHideLockBox(Events evt)
		{
			if(_physicsLockBox != null)
			{
				_physicsLockBox.transform.position = Vector3.zero;
			}
			
		}
		
		
	}
}
