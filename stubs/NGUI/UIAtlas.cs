// Stands in for NGUI's UIAtlas: the sprite sheet a UISprite names its sprite in (no images here, only the object and its name).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
