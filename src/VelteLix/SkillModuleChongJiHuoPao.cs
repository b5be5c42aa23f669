/*
 * Fires a projectile that deals cone damage when it arrives. readySkill picks the lowest-hp role
 * from findRole, spawns a pooled weapon object at the role's launch point and sends it along a
 * LinePath toward the target. It then listens for ENTER_FRAME so that pathTick advances the path
 * every frame. When the path arrives, hitMethod damages each found role within 60 degrees of the
 * line to the target, recycles the weapon and the path, and stops listening. free releases the
 * same resources if a shot is still in flight.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix 
{
	/// <summary>
	/// 冲击 火炮模块
	/// </summary>
	public class SkillModuleChongJiHuoPao : SkillModule
	{
		
		private XffectPlayer _xffectPlayer;
		private XffectPlayer _hitXffectPlayer;	
		private LinePath _linePath;
		private GameObject _armsGo;	
		/// <summary>
		/// Target of the latest shot, which hitMethod uses to aim the damage cone; it is only
		/// overwritten when a new target is found.
		/// </summary>
		private Role _fightRole;
		public SkillModuleChongJiHuoPao() : base()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);	
		}
		
		public override bool readySkill ()
		{
			base.readySkill ();
			if (role.canAttack == false) {
				return false;	
			}
			int i;
			Role find = null;
			Role r = null;
			Role t = null;
			List<Role> list = findRole(role, skillBean, false);
			int l = list.Count;
			for(i = 0; i < l; i++){
				r = list[i];
				if (r == null) {
					continue;	
				}
				if (find == null) {
					find = r;	
				}
				if (find.hp > r.hp) {
					find = r;	
				}
			}	
			t = find;
			if (t != null)
				_fightRole = t;	
			if (t != null) {
				role.lastFightTime[skillIndex - 1] = getTimer();				
				// The launch point; without it the shot is cancelled and false is returned, with
				// lastFightTime already stamped by that point.
				GameObject po = role.addArmsGO;
				if(po == null)
					return false;
				// A shot still in flight is discarded, so at most one weapon object and one path
				// exist at a time.
				if(_armsGo != null)
				{
					GamePool.instance.gcGameObject(_armsGo);
					_armsGo = null;
				}
				
				//创建武器物体
				_armsGo = GamePool.instance.createGameObject(skillBean.arms);	
				if(_armsGo != null)
				{
					GameObjectUtil.show(_armsGo);						
					_armsGo.transform.position = po.transform.position;
				}
				if(_linePath != null)
				{
					_linePath.free();
					_linePath = null;	
				}			
				_linePath = new LinePath();
				// The path ends at the target's position as read now; it does not take in later
				// movement.
				_linePath.start(po.transform.position, t.sprite.position, _armsGo, skillBean.armsSpeed);
				_linePath.arriveMethod = new Dispatcher.Method(hitMethod);	
				Vector3 destPosition = t.sprite.position;
				destPosition.y = po.transform.position.y;	
				role.fight(destPosition, skillName, true, false);	
				role.lookAt(destPosition);
				//接上覆盖，清空上一次技能，重新播发
				string hitXffect = skillBean.attackEffect;	
				// The launch effect is created once and then reused for later shots.
				if (_hitXffectPlayer == null && hitXffect != string.Empty) {				
					_hitXffectPlayer = role.sprite.addXffectComponent ();	
					if (_hitXffectPlayer != null) {
						_hitXffectPlayer.effectName = hitXffect;
						_hitXffectPlayer.offset = Vector3.zero;
						_hitXffectPlayer.isMoveEffect = false;	
						_hitXffectPlayer.init ();
					}
				}
				
				if (_hitXffectPlayer != null) {
					// Aims the effect from the launch point toward a spot one unit along the
					// role's forward direction, read after the lookAt call, kept at launch height.
					Ray ray = new Ray(po.transform.position, role.sprite.getTransform().forward);
					Vector3 p = ray.GetPoint(1.0f);
					p.y = po.transform.position.y;	
					//攻击方炮台始发位置
					_hitXffectPlayer.setPosition (po.transform.position);
					_hitXffectPlayer.setTargetPosition (p);
					_hitXffectPlayer.play ();
				}			
				
				if(skillBean.isShake)
				{
					GameUtil.shakeCamera();	
				}
				// pathTick runs only while this listener is registered; hitMethod removes it on
				// arrival.
				addEventListener(Events.ENTER_FRAME, new Dispatcher.Method(pathTick));
			}
			return true;
		}
		
		private void pathTick(Events evt)
		{
			if(_linePath != null)
				_linePath.update();	
		}
		
		private void hitMethod(Events evt)
		{
			// Direction from the attacker to its target, which serves as the axis of the damage
			// cone.
			Vector3 d = _fightRole.sprite.position - role.sprite.position;
			List<Role> roles = findRole (role.groupName, role.sprite.position, skillBean.skill_range, false);
			
			int i;
			int l = roles.Count;
			for(i = 0; i < l; i++)
			{
				Role r = roles[i];
				if(r == null)
					continue;	
				// Vector3.Angle returns 0 to 180 degrees, so roles within 60 degrees to either
				// side are hit: one straight ahead at 0 takes damage, and one directly to the side
				// at 90 is skipped.
				float angle = Vector3.Angle(d, r.sprite.position - role.sprite.position);	
				if(angle > 60f)
				{
					continue;	
				}
				r.setHP(role, this, r.hp - skillBean.skill_hurt);	
				RoleTask backWardsTask = r.addBackWardsTask(role);		
				if(backWardsTask != null && backWardsTask.backWardsPlayer != null)
				{
					// Sets the power of the hit role's backwards player to 8.
					backWardsTask.backWardsPlayer.power = 8f;	
				}
				
				if(r.hp == 0)
				{
					//士兵中华炮死亡
					events = new Events();
					events.type = Events.DEAD;
					events.data.put("role", r);
					dispatch(events);
				}
			}	
			if(_armsGo != null)
			{
				GamePool.instance.gcGameObject(_armsGo);
				_armsGo = null;
			}
			if(_linePath != null)
			{
				_linePath.free();
				_linePath = null;	
			}
			removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(pathTick));	
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);	
		
		}
		
		public override void dead ()
		{
			base.dead ();	
		}
		
		public override void update ()
		{
			base.update ();	
		}
		
		public override void free ()
		{
			base.free ();
			removeEventListener(Events.ENTER_FRAME, new Dispatcher.Method(pathTick));
			if(_armsGo != null)
			{
				GamePool.instance.gcGameObject(_armsGo);
				_armsGo = null;
			}
			if(_linePath != null)
			{
				_linePath.free();
				_linePath = null;	
			}
			if(_xffectPlayer != null)
			{
				_xffectPlayer.free();	
			}
			if(_hitXffectPlayer != null)
			{
				_hitXffectPlayer.free();	
			}
		}
	}
}
