/*
 * Death animation state. On entry it silences every other player clip and plays the death clip
 * from its start. Each update then waits until the clip's length has passed, and afterwards calls
 * PlayerController.OnDeath once for that entry.
 */
using UnityEngine;

public class DieAnimState : AnimStateBase
{
    /// <summary>
    /// Set once OnDeath has fired, so later updates return at once; reset on every entry.
    /// </summary>
    private bool dead;
    private float deadTime;
    public DieAnimState(PlayerAnimation anim)
        : base(anim, StateName.Die)
    {
        this.deadTime = Time.time;
    }

    ///1 减去当前动画所设置的播放动画
    ///2 播放死亡动画
    public override void OnEnterState()
    {
        foreach (MoveAnimation a in animController.moveAnimations)
        {
            // Move clips missing from the Animation component are skipped. The others are disabled
            // and set to weight 0 so they cannot blend into the death pose.
            if (animController.animation[a.clip.name] == null)
            {
                continue;
            }
            animController.animation[a.clip.name].enabled = false;
            animController.animation[a.clip.name].weight = 0;
        }
        animController.animation[animController.shoot.name].enabled = false;
        animController.animation[animController.shoot.name].weight = 0;
        animController.animation[animController.reload.name].enabled = false;
        animController.animation[animController.reload.name].weight = 0;
        animController.animation[animController.run.name].enabled = false;
        animController.animation[animController.run.name].weight = 0;
        animController.animation[animController.idle.name].enabled = false;
        animController.animation[animController.idle.name].weight = 0;
        animController.animation[animController.rebirth.name].enabled = false;
        animController.animation[animController.rebirth.name].weight = 0;


        // Rewinds the clip so that a repeated death starts from frame zero; StopAll halts every
        // other clip.
        animController.animation[animController.dead.name].time = 0;
        animController.animation.Play(animController.dead.name, PlayMode.StopAll);
        this.dead = false;
        this.deadTime = Time.time;
    }

    public override void StateUpdate()
    {
        if (this.dead)
        {
            return;
        }
        // Time is measured from entry. For example, entering at 10.0 s with a 2.5 s clip gives
        // OnDeath on the first update after 12.5 s.
        if (Time.time - this.deadTime > animController.dead.length)
        {
            animController.GetComponent<PlayerController>().OnDeath();
            this.dead = true;
        }

    }

    public override void OnExitState()
    { 
        // Only the death clip is cleared here; the clips disabled on entry stay disabled until
        // other code re-enables them.
        animController.animation[animController.dead.name].enabled = false;
        animController.animation[animController.dead.name].weight = 0;
    }
}
