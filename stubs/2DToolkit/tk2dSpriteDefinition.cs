// Stands in for tk2dSpriteDefinition (2D Toolkit): one sprite of an atlas, its corners in local space and in the atlas.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name = string.Empty;
    // Corners in the order lower-left, lower-right, upper-left, upper-right.
    public Vector3[] positions = new Vector3[4];
    public Vector2[] uvs = new Vector2[4];
}
