/*
 * Locomotion layer of the alive state. Each update blends idle against movement by speed. It then
 * plays the plain run clip, or, while the shoot layer is active and the character has shoot-move
 * clips, the directional move clip closest to the current angle and speed. Standing still without
 * shooting builds up time that eventually triggers the rest clip, and active shooting stops that
 * clip. It reads the sibling Shoot state through its owning machine, so that machine must also
 * hold a ShootAnimState.
 */
using UnityEngine;
using VelteLix;
public class MoveAnimState : AnimStateBase
{

    /// <summary>
    /// Smoothed idle weight: it tends toward 1 when slow and toward 0 when moving fast.
    /// </summary>
    private float idleWeight;
    /// <summary>
    /// Seconds spent standing still while not shooting; compared against a random threshold to
    /// start the rest clip.
    /// </summary>
    private float restTime;
    /// <summary>
    /// Directional clip chosen last frame; null when not shooting while moving.
    /// </summary>
    private MoveAnimation bestAnimation;

    /// <summary>
    /// Speed range mapped to the idle target: at or below 0.5 the idle weight heads for 1, and at
    /// or above 2.0 it heads for 0.
    /// </summary>
    private float minWalkSpeed = 0.5f;
    private float maxIdleSpeed = 2.0f;

    public MoveAnimState(PlayerAnimation playerAnim)
        : base(playerAnim, StateName.Move)
    { }

    public override void OnEnterState()
    {
        idleWeight = 0;
        bestAnimation = null;
        foreach (MoveAnimation a in animController.moveAnimations)
        {
            if (animController.animation[a.clip.name] == null)
            {
                continue;
            }
            animController.animation[a.clip.name].enabled = true;
        }
        animController.animation[animController.run.name].enabled = true;
        animController.animation[animController.run.name].weight = 0;
        animController.animation[animController.idle.name].enabled = true;
        animController.animation[animController.idle.name].weight = 1;
    }

    public override void StateUpdate()
    {
            if (((ShootAnimState)superState.GetState(StateName.Shoot)).Active)
            {
                animController.animation.Stop(animController.rest.name);
            }
            // Moves one tenth of the way toward the target each frame. For example, with
            // idleWeight 1 and speed 2.0 the target movement weight is 1, so idleWeight becomes 1
            // - Lerp(0, 1, 0.1) = 0.9.
            idleWeight = 1 - Mathf.Lerp(1 - idleWeight, Mathf.InverseLerp(minWalkSpeed, maxIdleSpeed, animController.speed), 0.1f);

            animController.animation[animController.idle.name].weight = idleWeight;
            //RUN AND SHOOT ANIMATION
            if (animController.speed > 0)
            {
                restTime = 0;
                //射击动画激活&&能播放射击动画
                ShootAnimState shootAnimState = (ShootAnimState)superState.GetState(StateName.Shoot);
                // Plain run is used unless shooting is active and the character has shoot-move
                // clips. If shooting is active without such clips, the shoot layer is exited so
                // the run clip can play.
                if (!shootAnimState.Active || !animController.isHaveShootMove)
                {
                    if (shootAnimState.Active)
                    {
                        shootAnimState.OnExitState();
                    }
                    AnimationState state = animController.animation[animController.run.name];
                    state.weight = 1 - idleWeight;
                    if (!state.enabled)
                        state.enabled = true;
                    // Fades out a rest clip that was still playing when movement began.
                    if (animController.animation[animController.rest.name].weight > 0)
                    {
                        animController.animation.Blend(animController.rest.name, 0, 0.2f);
                    }
                }
                else //shootStatus is Active
                {
                    // Run drops to weight 0 so only the chosen directional clip shows.
                    animController.animation[animController.run.name].weight = 0;
                    MoveAnimation lastBestMoveAnim = bestAnimation;
                    float smallestDiff = float.PositiveInfinity;

                    foreach (MoveAnimation anim in animController.moveAnimations)
                    {
                        ///1 和为射击服装设计的方向与人物的前后跑，左右跑的方面算出方向与方向的角度
                        ///2 和为射击服装设计的速度的平方与速度平方的差值
                        ///在1,2中计算，不是说1获胜，大家就是败了，再1,2中权重一样，其实应该把其中一个乘以系数
                        if (animController.animation[anim.clip.name] == null)
                        {
                            continue;
                        }
                        // Degrees and speed units are summed with equal weight, e.g. 30 degrees
                        // off and 0.5 too slow scores 30.5.
                        float angleDiff = Mathf.Abs(Mathf.DeltaAngle(animController.angle, anim.angle));
                        float speedDiff = Mathf.Abs(animController.speed - anim.speed);
                        float total = angleDiff + speedDiff;
                        ///因为原动画可能会时常匹配，所以从权重来看bestAnimation  结束动画使权重最大，当然也有可能面对某个方向不断有新动画加入，只不过速度加入动画不会把原来的动画替换
                        if (anim == bestAnimation)
                        {
                            // The current clip gets a 10% discount so near ties do not flip every
                            // frame: a clip scoring 20 becomes 18 and stays ahead of a rival
                            // scoring 19.
                            total *= 0.9f;
                        }

                        /// 两个动画之间比较，不断替换bestAnimation,找到最合适的
                        if (total < smallestDiff)
                        {
                            bestAnimation = anim;
                            smallestDiff = total;
                        }

                    }

                    // When the pick changes, the new clip is stopped and zeroed so the crossfade
                    // below starts it fresh rather than from a stale time or weight.
                    if (lastBestMoveAnim != null && lastBestMoveAnim != bestAnimation)
                    {
                        animController.animation.Stop(bestAnimation.clip.name);

                        animController.animation[bestAnimation.clip.name].weight = 0;
                    }

                    // CrossFade fades out the other clips in the same layer over 0.05 s.
                    animController.animation.CrossFade(bestAnimation.clip.name, 0.05f);
                    // Playback speed is scaled by the clip's own speed; a zero velocity gives
                    // division by zero.
                    animController.animation[bestAnimation.clip.name].speed = animController.speed / bestAnimation.velocity.magnitude;

                }
            }
            else // speed is zero
            {
                // Standing still: run fades out and the directional clip is stopped and forgotten.
                // Shooting forces full idle; otherwise rest time keeps counting.
                animController.animation.Blend(animController.run.name, 0, 0.1f);
                if (bestAnimation != null)
                {
                    animController.animation.Stop(bestAnimation.clip.name);

                    animController.animation[bestAnimation.clip.name].weight = 0;
                }
                if (((ShootAnimState)superState.GetState(StateName.Shoot)).Active)
                {
                    idleWeight = 1;
                }
                else
                {
                    restTime += Time.deltaTime;
                }

                bestAnimation = null;

            }

            float l = animController.rest.length;
            // The threshold is drawn anew each frame from MathUtil.random with bounds of 2 and 10
            // rest-clip lengths, e.g. 6 and 30 for a 3 s clip. restTime resets once the rest clip
            // is blended in.
            if (restTime > MathUtil.random(l * 2, l * 10))
            {
                animController.animation.Blend(animController.rest.name, 1);
                restTime = 0;
            }
        
    }

    public override void OnExitState()
    {
        foreach (MoveAnimation a in animController.moveAnimations)
        {
            if (animController.animation[a.clip.name] == null)
            {
                continue;
            }
            // Move and run clips stay enabled at weight 0, while idle is disabled with its weight
            // left at 1.
            animController.animation[a.clip.name].enabled = true;
            animController.animation[a.clip.name].weight = 0;
        }
        animController.animation[animController.run.name].enabled = true;
        animController.animation[animController.run.name].weight = 0;
        animController.animation[animController.idle.name].enabled = false;
        animController.animation[animController.idle.name].weight = 1;
    }
}
