// Stands in for tk2dBaseSprite (2D Toolkit): a sprite showing one definition of its collection, with colour and scale.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    [SerializeField]
    int _spriteId;

    public int spriteId
    {
        get { return _spriteId; }
        set { _spriteId = value; }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (spriteDefinitions == null || _spriteId < 0 || _spriteId >= spriteDefinitions.Length)
            {
                return null;
            }
            return spriteDefinitions[_spriteId];
        }
    }

    // Local bounds of the current sprite's corners, scaled by the sprite's scale.
    public Bounds GetBounds()
    {
        tk2dSpriteDefinition def = CurrentSprite;
        if (def == null || def.positions == null || def.positions.Length == 0)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        Bounds b = new Bounds(Vector3.Scale(def.positions[0], scale), Vector3.zero);
        for (int i = 1; i < def.positions.Length; i++)
        {
            b.Encapsulate(Vector3.Scale(def.positions[i], scale));
        }
        return b;
    }
}
