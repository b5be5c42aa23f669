/*
 * Models draggable skill and equipment icons that glide toward slot positions and snap into them
 * once close enough. The base class keeps the icon's center, a unit direction and a speed.
 * SetTargetPlace starts a move, and UpdatePos, called once per frame, advances it until
 * ItemPlace.IsIn reports the center inside the slot's snap radius. Subclasses supply the ID, a hit
 * test and IMGUI drawing from a texture loaded at construction.
 */
using UnityEngine;

public abstract class DragableItemBase
{
    /// <summary>
    /// A new item has no target and is not in place, so SetPlace or SetTargetPlace must run before
    /// UpdatePos, which reads targetPlace whenever inPlace is false.
    /// </summary>
    public DragableItemBase(bool dragable = true)
    {
        targetPlace = null;
        centerPos = Vector2.zero;
        inPlace = false;
        this.dragable = dragable;
    }

    public bool InPlace
    {
        get { return inPlace; }
    }

    /// <summary>
    /// Snaps straight onto the slot and leaves targetPlace as it was; UpdatePos then does nothing
    /// until the next SetTargetPlace.
    /// </summary>
    public void SetPlace(ItemPlace place)
    {
        centerPos = place.pos;
        inPlace = true;
    }

    public void SetTargetPlace(ItemPlace place)
    {
        targetPlace = place;
        inPlace = false;
        // Splits the offset into a unit direction and a speed of twice the distance per second,
        // clamped to the range 150 to 250. A 100 px gap gives 200 px/s. A zero distance gives a
        // zero direction.
        dir = place.pos - centerPos;
        speed = dir.magnitude;
        dir = speed > 0 ? dir / speed : Vector2.zero;
        speed *= 2;
        speed = Mathf.Clamp(speed, 150, 250);
    }

    public void SetCenterPos(Vector2 p)
    {
        centerPos = p;
    }

    public void UpdatePos()
    {
        if (!inPlace)
        {
            Vector2 v = dir * speed * Time.deltaTime;
            if (v.sqrMagnitude >= (targetPlace.pos - centerPos).sqrMagnitude)
                centerPos = targetPlace.pos;
            else
                centerPos += v;
            // At 250 px/s and 60 fps the icon moves about 4 px per frame, which stays under the 5
            // px snap radius. A step that reaches or passes the slot lands exactly on it.
            if (targetPlace.IsIn(centerPos))
            {
                centerPos = targetPlace.pos;
                inPlace = true;
                targetPlace = null;
            }
        }
    }

    public abstract int ID { get;}

    public abstract bool IsHit(float x, float y);
    public abstract void OnDrawItem(float startX, float startY);

    protected ItemPlace targetPlace;
    protected Vector2 centerPos;
    protected Vector2 dir;
    private float speed;
    protected bool inPlace;
    public bool dragable;
}

public class DragableSkill : DragableItemBase
{
    public DragableSkill(SkillData data, bool dragable = true) : base(dragable)
    {
        skillData = data;

        // The as cast yields null when nothing of type Texture2D loads at the path, for example
        // Texture/Skill/bg_12_100 for skill 12.
        skillTex = Resources.Load("Texture/Skill/bg_" + data.SkillID + "_100") as Texture2D;
    }

    public override int ID
    {
        get { return skillData.SkillID; }
    }

    public override bool IsHit(float x, float y)
    {

        // A square hit box centered on centerPos: the offsets use CX and CY, while both sides use
        // CY(100), so it covers the same area as the drawn texture.
        return new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)).Contains(new Vector2(x, y));
    }

    public override void OnDrawItem(float startX, float startY)
    {
        GUI.DrawTexture(new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)), skillTex);
    }

    SkillData skillData;

    Texture2D skillTex;
}

public class DragableEquipment : DragableItemBase
{
    public DragableEquipment(ItemData data) : base(true)
    {
        itemData = data;
        itemTex = Resources.Load("Texture/Item/bg_" + data.ItemID + "_100") as Texture2D;
    }

    public override int ID
    {
        get { return itemData.ItemID; }
    }

    public override bool IsHit(float x, float y) 
    {
        return new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)).Contains(new Vector2(x,y));
    }

    public override void OnDrawItem(float startX, float startY)
    {
        GUI.DrawTexture(new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)), itemTex);
    }

    ItemData itemData;

    Texture2D itemTex;
}

public class ItemPlace
{
    public ItemPlace(Vector2 pos, int index)
    {
        this.pos = pos;
        this.placeIndex = index;
        this.dragable = true;
    }

    public Vector2 pos;

    public int placeIndex;

    public bool dragable;

    public bool IsClose(Vector2 pos)
    {
        // Squared-distance test; with XRate and YRate both 1 the radius is the square root of
        // 3400, about 58 units, and it grows with the product of the two rates.
        return (this.pos - pos).sqrMagnitude < 3400f * CsGUI.YRate * CsGUI.XRate;
    }

    public bool IsIn(Vector2 pos) 
    {
        return (this.pos - pos).sqrMagnitude < 5 * 5 * CsGUI.YRate * CsGUI.XRate;
    }
}
