/*
 * Shooting and reloading layer of the alive state, driven each frame by the right joystick and the
 * weapon. Shooting starts once the stick is held and the character's forward has a dot product
 * above 0.9 with the movement motor's FaceDir, about 26 degrees for unit vectors. A looping shoot
 * clip keeps cycling, a one-shot clip is left to finish, and OnNeedReload switches to the reload
 * clip. The weapon is told when shooting starts and stops and when a reload completes. Active
 * tells the move layer whether shooting or reloading is in progress.
 */
using UnityEngine;
public class ShootAnimState : AnimStateBase
{
    /// <summary>
    /// active is the flag MoveAnimState reads; reloading marks a playing reload clip; needReload is
    /// a pending request from OnNeedReload; shoot marks a started shoot cycle.
    /// </summary>
    public bool active;
    public bool reloading ;
    public bool needReload;
    public bool shoot;

    public ShootAnimState(PlayerAnimation playerAnim)
        : base(playerAnim, StateName.Shoot)
    { }


    public bool Active
    {
        get
        {
            return active;
        }
    }
    public override void OnEnterState()
    {
        active = false;
        // A reload still flagged from an earlier run of this state is reported complete to the
        // weapon on re-entry.
        if (reloading)
        {
            reloading = false;
            animController.weapon.OnReloadComplete();
        }
        needReload = false;
        shoot = false;
        animController.animation[animController.shoot.name].enabled = true;
        animController.animation[animController.reload.name].enabled = true;
        animController.animation[animController.shoot.name].weight = 0;
        animController.animation[animController.reload.name].weight = 0;
    }

    public override void StateUpdate() 
    {
            if (reloading)
            {
                // With the stick released, the reload ends 0.2 s before the clip does, e.g. at 1.8
                // s of a 2 s clip.
                if (!animController.rightJoystickActive && animController.animation[animController.reload.name].time > animController.reload.length - 0.2f)
                {//exit reloading state
                    reloading = false;
                    animController.weapon.OnReloadComplete();
                    animController.animation.Blend(animController.reload.name, 0, 0.3f);
                    active = false;
                }
                // A disabled reload clip has played out. active stays true while the stick is
                // held, so a new shot can start on the next frame.
                if (!animController.animation[animController.reload.name].enabled)//play over
                {
                    reloading = false;
                    animController.weapon.OnReloadComplete();
                    if (!animController.rightJoystickActive)
                    {
                        active = false;
                    }
                }
            }
            else
            {
                // A shot needs no running cycle, no pending reload, the stick held and the facing
                // aligned; the early return skips the rest of this frame.
                if (!shoot && !needReload && animController.rightJoystickActive
            && Vector3.Dot(animController.transform.forward, animController.GetComponent<PlayerMovementMoter>().FaceDir) > 0.9f)
                {
                    shoot = true;
                    active = true;

                    animController.weapon.OnStartShooting();

                    animController.animation[animController.shoot.name].time = 0;
                    animController.animation.Blend(animController.shoot.name, 1, 0.1f);
                    return;
                }
                //switch shoot anim acording to feather of model
                if (animController.shoot.wrapMode == WrapMode.Loop)
                {
                    if (!animController.rightJoystickActive && shoot)
                    {
                        //exit rightJoyStickActive from ui and shoot frame end
                        if (animController.animation[animController.shoot.name].time > animController.shoot.length - 0.2f)
                        {
                            active = false;
                            shoot = false;

                            animController.animation.Blend(animController.shoot.name, 0, 0.2f);
                        }
                    }
                    if (!animController.animation[animController.shoot.name].enabled)
                    {

                        if (needReload)
                        {
                            reloading = true;
                            needReload = false;
                            shoot = false;

                            animController.animation.Blend(animController.reload.name, 1, 0.1f);
                        }
                        else
                        {
                            if (!animController.rightJoystickActive)
                            {
                                active = false;
                                shoot = false;
                            }
                            else if (shoot)
                            {
                                animController.weapon.OnStartShooting();
                                animController.animation.Play(animController.shoot.name);
                            }
                        }
                    }
                }
                else if (needReload)
                {
                    reloading = true;
                    needReload = false;

                    animController.animation.Blend(animController.reload.name, 1, 0.1f);
                    animController.animation.Blend(animController.shoot.name, 0, 0.1f);
                    animController.weapon.OnStopShooting();
                    shoot = false;
                }
                else if (shoot && !animController.rightJoystickActive)
                {

                    // A released stick lets the current shot play until 0.2 s before its end, then
                    // fades it out and stops the weapon.
                    if (animController.animation[animController.shoot.name].time > animController.shoot.length - 0.2f)
                    {
                        shoot = false;
                        active = false;

                        animController.animation.Blend(animController.shoot.name, 0, 0.1f);
                        animController.weapon.OnStopShooting();
                    }
                }

            }

    }

    public override void OnExitState()
    {
        // Also called by MoveAnimState when running without shoot-move clips. Clips stay enabled
        // and reloading is kept, so the next OnEnterState completes any pending reload.
        active = false;
        animController.animation[animController.shoot.name].weight = 0;
        animController.animation[animController.reload.name].weight = 0;
        animController.weapon.OnStopShooting();
    }

    public void OnNeedReload()
    {
        // Only sets a flag; the switch to the reload clip happens in a later StateUpdate.
        needReload = true;
    }

}
