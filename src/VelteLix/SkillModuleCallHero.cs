/*
 * Summons helper soldiers around a hero. readySkill removes soldiers left from the previous cast,
 * sets a remaining count to callHeroCount and starts a timer. Each timer event spawns one soldier
 * near the caster and decrements the count, and the handler stops the timer once the count reaches
 * zero. Spawned soldiers are kept in _callHeroList so a recast or free can kill and release them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 召唤英雄  只有英雄才能使用的一个保护性方法
/// </summary>
namespace VelteLix
{
	public class SkillModuleCallHero : SkillModule
	{
		private Timer _putSoldierTimer;
		private List<Role> _callHeroList;
		/// <summary>
		/// Soldiers still to spawn in the current cast; the timer handler stops the timer when it
		/// is zero or below.
		/// </summary>
		private int _needPutHeroCount;
		public SkillModuleCallHero() : base()
		{
		}
		
		public override void init (Role r)
		{
			base.init(r);	
			_callHeroList = new List<Role>();
			_putSoldierTimer = new Timer(100, 0);
			_putSoldierTimer.addEventListener(Events.TIMER, new Dispatcher.Method(putSoldierTimerHandler));
		}
		
		private void putSoldierTimerHandler(Events evt)
		{
			if(_needPutHeroCount <= 0)
			{
				_putSoldierTimer.stop();
				return;	
			}
			ShopGoodsListBean shop = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(GameConstants.callHeroGoodsID);	
			if (shop == null) {
				Debug.Log ("no find callHeroGoodsID : " + GameConstants.callHeroGoodsID);	
				// Returns without decrementing, so the same soldier is tried again on the next
				// timer event.
				return;	
			}
			// findSpace looks for an open spot near the caster, and y is then flattened to ground
			// level.
			Vector3 pos = AStarManager.instance.findSpace(role.sprite.position, 0.5f, Vector3.zero);		
			pos.y = 0;
			ShiBingBean sbb = new ShiBingBean ();
			sbb.groupName = GameConstants.attack;
			sbb.gunGoodsID = GameConstants.callHeroGoodsID;
			sbb.level = 1;
			sbb.count = 1;
			sbb.defenceCount = 1;
			sbb.id = 8888;
			sbb.x = pos.x;
			// The bean stores ground coordinates, so its y takes the world z.
			sbb.y = pos.z;
			Role soldier = new Role (shop.libName, null, null, false);
			soldier.groupName = sbb.groupName;
			soldier.subGroupName = GameConstants.followSoldier;
			soldier.gunGoodsID = sbb.gunGoodsID;
			soldier.sprite.position = pos;
			soldier.maxHP = role.xml.hp;	
			soldier.setHP (null, null, role.maxHP);
			soldier.sprite.show ();
			soldier.moveAroundFixed = true;
			soldier.fixedPosition = role.sprite.position;
			GameUtil.setShiBingBean (soldier.sprite.unityGO, sbb);
			soldier.start ();
			CitySceneManager.instance.addAttacker (soldier, false);
			_callHeroList.Add (soldier);	
			AiInterface ai = soldier.ai;
			// The AI is told to follow the caster and is given the spawn time, with skill_time as
			// its life.
			if (ai != null) {
				ai.followRole = role;	
				ai.createTime = getTimer();
				ai.life = skillBean.skill_time;
			}
			_needPutHeroCount --;	
		}
		
		public override bool readySkill()
		{	
			base.readySkill();
			Debug.Log("Call Hero skill ready!");
			// Stamps the cast time in the zero-based slot for this one-based skillIndex.
			role.lastFightTime[skillIndex - 1] = getTimer();
			//如果已存在召唤的英雄，先清掉
			clearCallHero();
			_putSoldierTimer.start ();
			_needPutHeroCount = GameConstants.callHeroCount;
			return true;
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{	
			base.receiveSkill (activeRole, skillIndex, delay);	
			if (activeRole == null || role == null)
				return;	
		}
		
		public override void dead ()
		{
			base.dead ();	
		}
		
		public override void update ()
		{
			base.update ();
		}
		
		/// <summary>
		/// 清理召唤的英雄角色列表
		/// </summary>
		private void clearCallHero()
		{
			if(_callHeroList != null)
			{
				for(int i=0; i<_callHeroList.Count; i++)
				{
					Role soldier = _callHeroList[i];
					if(soldier == null)
						continue;
					if(soldier.isDead || soldier.isFree)
						continue;
					// Living soldiers are killed with deadComplete as the callback, which frees
					// each one; dead or freed soldiers are skipped, but Clear drops them from the
					// list as well.
					soldier.dead(new Dispatcher.Method(deadComplete), true);
					CitySceneManager.instance.sceneRoleDead(soldier);
				}
				_callHeroList.Clear();
			}
		}
		
		/// <summary>
		/// Callback from Role.dead: frees the role stored under the "role" key and ignores events
		/// that carry none.
		/// </summary>
		private void deadComplete(Events evt)
		{
			if(evt == null || evt.data == null)
				return;
			Role soldier = (Role)evt.data.get("role");	
			if(soldier == null)
				return;
			soldier.free();
			Debug.Log("role dead complete : " + soldier.libraryName);
		}
		
		public override void free ()
		{
			base.free ();	
			// Stops the timer and kills any remaining summons, so nothing spawns or lingers after
			// the module is released.
			_putSoldierTimer.removeEventListener(Events.TIMER, new Dispatcher.Method(putSoldierTimerHandler));
			_putSoldierTimer.stop();
			clearCallHero();
		}
	}
}
