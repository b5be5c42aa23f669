/*
 * Fires a shell from the caster's weapon mount at the weakest role found, flies it along a
 * SinPath, and on arrival damages every role around the landing point. readySkill spawns the shell
 * and smoke objects, builds the path and subscribes pathTick to ENTER_FRAME so the path advances
 * once per frame. The path's arrival callback runs hitMethod, which applies damage, plays the
 * explosion, releases the shell, smoke and path, and then unsubscribes. The shell, smoke and
 * explosion objects come from GamePool and go back to it, and free releases whatever is still
 * held.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 火炮
	/// </summary>
	public class SkillModuleHuoPao : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		private SinPath _sinPath;
		private GameObject _armsGo;
		private GameObject _yanWuGo;
		
		/// <summary>
		/// Explosion object from the last hit; it stays in the scene until the next hit or free
		/// returns it to the pool.
		/// </summary>
		private GameObject _baoZhaGo;
		private Vector3 _baoZhaPos;
		
		public SkillModuleHuoPao ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);
		}
		
		
		public override bool readySkill ()
		{
			base.readySkill ();
			if (!role.canAttack) {
				return false;
			}
			
			Role fr = null;
			Role tempR = null;
			Role r = null;
			
			List<Role> list = findRole(role, skillBean, false);
			
			int n, m = list.Count;
			// Keeps the role with the lowest hp, and the first one wins ties: hp 30, 20, 20
			// selects the first 20. Null entries are skipped.
			for (n = 0; n < m; n++) {
				tempR = list [n];
				if (tempR == null) {
					continue;
				}
				if (r == null) {
					r = tempR;
				}
				
				if (r.hp > tempR.hp) {
					r = tempR;
				}
			}			

			fr = r;
			
			// With no target the method still returns true and the cooldown is not started; a
			// missing weapon mount returns false after lastFightTime has already been set.
			if (fr != null) {
				
				role.lastFightTime [skillIndex - 1] = getTimer ();

				GameObject go = role.addArmsGO;
				if(go != null){
					
					Vector3 armsPos = go.transform.position;
					
					// A shot still in flight is replaced: its shell, smoke and path are released
					// before new ones are made, so the module holds one shell at a time.
					if(_armsGo != null){
						GamePool.instance.gcGameObject(_armsGo);
						_armsGo = null;
					}
					_armsGo = GamePool.instance.createGameObject(skillBean.arms);
					if(_armsGo != null){
						GameObjectUtil.show(_armsGo);
						_armsGo.transform.position = armsPos;
					}

					if(_yanWuGo != null){
						GamePool.instance.gcGameObject(_yanWuGo);
						_yanWuGo = null;
					}
					_yanWuGo = GamePool.instance.createGameObject(skillBean.attackEffect);
					if(_yanWuGo != null){
						GameObjectUtil.show(_yanWuGo);
						_yanWuGo.transform.position = go.transform.position;
					}
					if(_sinPath != null){
						_sinPath.free();
						_sinPath = null;
					}
					
					float armsMoveY = 0f;
					bool halfSin = false;
					// half_sin uses the weapon mount's launch height as the path's y value; any
					// other kind uses a fixed 2.5.
					if(skillBean.armsMoveKind == "half_sin"){
						halfSin = true;
						armsMoveY = go.transform.position.y;
					} else {
						halfSin = false;
						armsMoveY = 2.5f;
					}
					_sinPath = new SinPath();
					_sinPath.start(role, _armsGo, fr, skillBean.armsSpeed, armsMoveY, halfSin);
					
					// hitMethod ends the flight, and it also removes the frame listener added
					// below.
					_sinPath.arriveMethod = hitMethod;
					
					role.fight(fr.sprite.position, skillName, true, false);
					
					addEventListener(Events.ENTER_FRAME, pathTick);
				} else {
					return false;
				}
			}
			
			return true;
		}
		
		private void pathTick(Events evt) {
			
			if(_sinPath != null){
				_sinPath.update();
			}
		}
		
		private void hitMethod(Events evt) {
			if(_baoZhaGo != null){
				GamePool.instance.gcGameObject(_baoZhaGo);
				_baoZhaGo = null;
			}
			
			// Damage lands around the path's destination, which is read here and again below for
			// the explosion, so _sinPath has to stay alive until the explosion is placed.
			List<Role> list = findRole(role.groupName, _sinPath.destPosition, skillBean.skill_range, false);
			
			int n, m = list.Count;
			Role r = null;
			for (n = 0; n < m; n++) {
				r = list [n];
				if (r == null) {
					continue;
				}
				// Each role takes the flat skill_hurt; DEAD is dispatched only when the resulting
				// hp equals exactly 0.
				r.setHP(role, this, r.hp - skillBean.skill_hurt);
				if (r.hp == 0) {
					events = new Events();
					events.type = Events.DEAD;
					events.data.put ("role", r);
					dispatch (events);	
				}
			}

			if(skillBean.isShake){
				GameUtil.commonShakeCamera();
			}
			
			// 在炸弹爆炸出
			_baoZhaGo = GamePool.instance.createGameObject(skillBean.attackedEffect);
			if(_baoZhaGo != null){
				GameObjectUtil.show(_baoZhaGo);
				_baoZhaGo.transform.position = _sinPath.destPosition;
			}
			
			if(_armsGo != null){
				GamePool.instance.gcGameObject(_armsGo);
				_armsGo = null;
			}
			if(_sinPath != null){
				_sinPath.free();
				_sinPath = null;
			}
			if(_yanWuGo != null){
				GamePool.instance.gcGameObject(_yanWuGo);
				_yanWuGo = null;
			}
			
			// Ends the per-frame path updates started in readySkill.
			removeEventListener(Events.ENTER_FRAME, pathTick);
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
			
			// Unsubscribes before releasing, so no further ticks try to move a path that is being
			// freed.
			removeEventListener(Events.ENTER_FRAME, pathTick);
			
			if(_armsGo != null){
				GamePool.instance.gcGameObject(_armsGo);
				_armsGo = null;
			}
			if(_sinPath != null){
				_sinPath.free();
				_sinPath = null;
			}
			if(_yanWuGo != null){
				GamePool.instance.gcGameObject(_yanWuGo);
				_yanWuGo = null;
			}
			if(_baoZhaGo != null){
				GamePool.instance.gcGameObject(_baoZhaGo);
				_baoZhaGo = null;
			}
			if(_xffectPlayer != null){
				_xffectPlayer.free();
			}
		}
	}
}
