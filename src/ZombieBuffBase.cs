/*
 * Base for zombie buffs. It holds the buff type, its value and the owning manager, and offers
 * empty begin, update and end hooks for subclasses. A static factory maps a ZombieBuff value to a
 * new buff.
 */
using UnityEngine;

public class ZombieBuffBase {
	
	protected ZombieBuffManager buffManager;
	
	public ZombieBuff buffType;
	
	public bool auto;
	
	public float buffValue;

	
	
	public ZombieBuffBase(ZombieBuff buff, ZombieBuffManager state) {
		buffType=buff;
		buffManager=state;
		auto=false;
	}
	
	public virtual void OnBuffBegin() {
		
	}
	
	public virtual void OnBuffUpdate() {
	}
	
	public virtual void OnBuffEnd() {
		
	}
	
	
	//目前有四种Buff晕眩、狂暴、减速和灼烧
	public static ZombieBuffBase GetBuffInstance (ZombieBuff buff, ZombieBuffManager buffManager) {
		switch(buff) {
		case ZombieBuff.Stun:
			return new StunBuff(buffManager);
			
		case ZombieBuff.Mad:
			return new MadBuff(buffManager);
			
		case ZombieBuff.Slowdown:
			return new MadBuff(buffManager);//减速也是加速的负值
			
		case ZombieBuff.Burning:
			return new BurnBuff(buffManager);
			
			// Unlisted buff values return null, so callers must check before using the result.
			default:return null;
		}
	}
	
	
}
