/*
 * Four SkillBase subclasses, each reading its numbers from param in InitialParameters. StartSkill
 * applies an additive bonus or spawns an effect, then sets active true and avaliable false.
 * EndSkill subtracts the same bonus, so stacked bonuses unwind exactly. StartSkill caches the
 * status or weapon that EndSkill uses, so EndSkill needs StartSkill to have run first.
 * SpeedFastSkill counts down its own timer in UpdateSkill, and MineZoneSkill ends itself from a
 * coroutine after the throw.
 */
using UnityEngine;
using System.Collections;
using VelteLix;

/// <summary>
/// This file contains all special skill classes that can be triggered by selecting the icon
/// list of classes:
/// SpeedFastSkill
/// HardDefendSkill
/// SuperLoaderSizeSkill
/// MineZoneSkill
/// </summary>

public class SpeedFastSkill : SkillBase
{
	/// <summary>
	/// The fraction added to buffAttribute.mSpeedPer, taken from param[0].
	/// </summary>
	private float speedIncreasePer;
	private float duration;
	
	private CharacterStatus status;
	private BuffBase buff;
	
	private GameObject fx;
	private float timeLeft;

	public SpeedFastSkill(int level, SkillData skillData, SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
		
	}
	
	public override float DurationPercentage{ 
		get{
			// Rises from 0 at the start to 1; for example, duration 10 with 2.5 left gives 0.75.
			return 1f - timeLeft / duration;
		}
	}
	
	protected override void InitialParameters()
	{
		speedIncreasePer = param[0];
		duration = param[1];
	}
	
	public override void StartSkill()
	{
		Debug.Log("SpeedFastSkill start");

		status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[1]);
		
		// The buff is added with 0 and then given the duration; UpdateSkill keeps buff.duration
		// equal to the time left.
		buff = status.buffManager.AddBuff(PlayerBuff.SpeedFast, 0);
		buff.duration = duration;
		
		AnimationState state = controller.animation["skill_5007"];
		if(state != null)
		{
			// Layer 8 sits above the movement and shooting layers and below layer 10, which the
			// death clips use.
			state.layer = 8;
			state.time = 0;
			controller.animation.Blend("skill_5007", 1, 0.1f);
		}
		
		// With no clip, the wait is 0 s, so OnEndSkillAnimation still fires.
		controller.StartCoroutine(WaitForAnimationEnd(state != null ? state.length : 0f));
		
		status.buffAttribute.mSpeedPer += speedIncreasePer;

		// The effect follows the character at its origin until EndSkill destroys it.
		fx = Object.Instantiate(Resources.Load("Skill/SkillFX_5007")) as GameObject;
		fx.transform.parent = controller.transform;
		fx.transform.localPosition = Vector3.zero;
		
		active = true;
		avaliable = false;
		
		timeLeft = duration;
	}
	
	public override void UpdateSkill()
	{
		base.UpdateSkill();
		
		if(!active)
			return;
		
		// EndSkill runs on the first update where timeLeft is ≤ 0.
		if( timeLeft > 0){
			timeLeft-=Time.deltaTime;
			buff.duration = timeLeft;
		}else{
			EndSkill();
		}
	}
	
	public override void EndSkill()
	{
		status.buffManager.RemoveBuff(PlayerBuff.SpeedFast);
		status.buffAttribute.mSpeedPer -= speedIncreasePer;
		
		active = false;

		Object.Destroy(fx);
	}
	
	private IEnumerator WaitForAnimationEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		controller.OnEndSkillAnimation();
	}
}

public class HardDefendSkill : SkillBase
{
	private float extraDef;
	
	private CharacterStatus status;

	public HardDefendSkill(int level, SkillData skillData, SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
		
	}
	
	public override float DurationPercentage{ 
		get{
			return 1;
		}
	}
	
	protected override void InitialParameters()
	{
		extraDef = param[0];
	}
	
	public override void StartSkill()
	{
		Debug.Log("HardDefendSkill start");

		status = controller.GetComponent<CharacterStatus>();
		// A flat bonus to def, removed by the same amount in EndSkill.
		status.buffAttribute.def += extraDef;
		
		active = true;
		avaliable = false;
	}
	
	public override void UpdateSkill()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill()
	{
		status.buffAttribute.def -= extraDef;

		active = false;
	}
}

public class SuperLoaderSizeSkill : SkillBase
{
	private float sizeIncreasePer;
	
	private Weapon weapon;

	public SuperLoaderSizeSkill(int level, SkillData skillData, SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
		
	}
	
	public override float DurationPercentage{ 
		get{
			return 1;
		}
	}
	
	protected override void InitialParameters()
	{
		sizeIncreasePer = param[0];
	}
	
	public override void StartSkill()
	{
		Debug.Log("SuperLoaderSizeSkill start");
		
		weapon = controller.GetComponent<Weapon>();
		// The fraction added to loaderSizePer, taken from param[0].
		weapon.buffAttribute.loaderSizePer += sizeIncreasePer;
		
		active = true;
		avaliable = false;
	}
	
	public override void UpdateSkill()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill()
	{
		weapon.buffAttribute.loaderSizePer -= sizeIncreasePer;
		active = false;
	}
}

public class MineZoneSkill : SkillBase
{
	private int dmg;
	private float radius;
	
	private GameObject minePrefab;

	public MineZoneSkill(int level, SkillData skillData, SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
		
	}
	
	public override float DurationPercentage{ 
		get{
			return 1;
		}
	}
	
	protected override void InitialParameters()
	{
		// Damage is truncated to an int, and the prefab is loaded once here instead of on each
		// cast.
		dmg = (int)param[0];
		radius = param[1];
		minePrefab = Resources.Load("Skill/Landmine") as GameObject;
	}
	
	public override void StartSkill()
	{
		Debug.Log("MineZoneSkill start");

		{
			CharacterStatus selfStatus = controller.GetComponent<CharacterStatus>();
			selfStatus.PlayCharSoundFX( selfStatus.adiSkills[1]);
		}
		AnimationState state = controller.animation["skill_5006"];
		if(state != null)
		{
			state.layer = 8;
			state.time = 0;
			controller.animation.Blend("skill_5006", 1, 0.1f);
		}
		
		foreach(Transform guns in controller.GetComponent<Weapon>().gunTransforms){
			// The check skips gun transforms that have been destroyed.
			if(guns)
			{
                foreach (Renderer guns_Mesh in guns.GetComponentsInChildren<Renderer>())
                {
                    guns_Mesh.enabled = false;
                }
			}
		}
		// A kinematic body plus an inactive motor keep the player in place during the throw.
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		controller.StartCoroutine(WaitForThrowAnimation());
		
		active = true;
		avaliable = false;
		
		CommonFunction.pushMessage(StaticGameScripts.GetSceneScript("BattleScene").GetScript("MineZoneSkill"));
	}
	
	private IEnumerator WaitForThrowAnimation()
	{
		// The mine appears after a fixed 0.264 s into the throw.
		yield return new WaitForSeconds(0.264f);
		
		GameObject mine = Object.Instantiate(minePrefab) as GameObject;
		// Local offset from the character: 0.5 right, 0.1 up, 0.6 forward.
		mine.transform.position = controller.transform.TransformPoint(new Vector3(0.5f, 0.1f, 0.6f));
		mine.GetComponent<Landmine>().maxDmg = dmg;
		mine.GetComponent<Landmine>().radius = radius;
		mine.GetComponent<Landmine>().setter = controller.gameObject;

        if (controller.animation["skill_5006"] != null)
		    yield return new WaitForSeconds(controller.animation["skill_5006"].length - 0.264f);
		EndSkill();
	}
	
	public override void UpdateSkill()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill()
	{
        foreach (Transform guns in controller.GetComponent<Weapon>().gunTransforms)
        {
            if (guns)
            {
                foreach (Renderer guns_Mesh in guns.GetComponentsInChildren<Renderer>())
                {
                    // MuzzleFlash renderers stay off so the flash doesn't show outside firing.
                    if(guns_Mesh.name != "MuzzleFlash")
						guns_Mesh.enabled = true;
                }
            }
        }
		// Movement is restored only if the player is alive; otherwise the disabled state set up at
		// death stays in place.
		if( controller.GetComponent<CharacterStatus>().alive){
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}


		active = false;

		controller.OnEndSkillAnimation();
	}
}
