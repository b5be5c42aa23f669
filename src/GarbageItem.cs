/*
 * A damageable prop that plays a broken or damage animation as its Life changes and shakes the
 * camera when destroyed.
 */
using UnityEngine;
using VelteLix;

public class GarbageItem : DamagableItem
{
    void OnItemDestroyed(GameObject applier)
    {
        GameUtil.damagableItemDestoryShakeCamera();
    }

    public override float Life
    {
        get { return base.Life; }
        set {
            base.Life = value;
            // At zero life the prop is tinted with DamagedColor and this component is disabled; a
            // hit that leaves life below the maximum only plays the damage animation.
            if(Life <= 0) {
                animation.Play("broken");
                mainRender.material.color = DamagedColor;
                enabled = false;
            }
            else if(Life < MaxLife) {
                animation.Play("damage");
            }
        }
    }
}
