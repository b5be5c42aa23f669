/*
 * Turns a clickable widget on or off by shrinking its required BoxCollider to zero and tinting a
 * sprite. The sprite is white when enabled, and the disabled color at 0.8 alpha otherwise. Both
 * methods share mBoxSize, the collider size captured on the first call, and use it to restore the
 * size on re-enable. UIEnabled tints the button's "Background" child, UISpriteEnabled the sprite
 * passed in. Each also toggles this component's enabled flag.
 */
using VelteLix;
using UnityEngine;

/// <summary>
/// 可禁用的按钮，禁用时变灰并关闭碰撞
/// </summary>
[AddComponentMenu("NGUI/Interaction/Button Color + Disablable")]
[RequireComponent(typeof(BoxCollider))]
public class UIButtonDisablable : MonoBehaviour
{
    public Color disabled = Color.grey;
    private Vector3 mBoxSize = Vector3.zero;

    /// <summary>
    /// 设置图片按钮是否可用
    /// </summary>
    public void UIEnabled(UIImageButton button, bool isEnabled)
    {
        BoxCollider box = collider as BoxCollider;
        if (mBoxSize == Vector3.zero)
        {
            mBoxSize = box.size;
        }
        box.size = isEnabled ? mBoxSize : Vector3.zero;

        GameObject background = GameObjectUtil.findChild(button.gameObject, "Background");
        if (background == null)
        {
            // Without a Background child, the collider has already changed but the tint and
            // enabled flag stay as they were.
            return;
        }
        UISprite sprite = background.GetComponent<UISprite>();
        disabled.a = 0.8f;
        sprite.color = isEnabled ? Color.white : disabled;
        enabled = isEnabled;
    }

    /// <summary>
    /// 设置精灵是否可用
    /// </summary>
    public void UISpriteEnabled(UISprite sprite, bool isEnabled)
    {
        BoxCollider box = collider as BoxCollider;
        if (mBoxSize == Vector3.zero)
        {
            mBoxSize = box.size;
        }
        box.size = isEnabled ? mBoxSize : Vector3.zero;

        disabled.a = 0.8f;
        sprite.color = isEnabled ? Color.white : disabled;
        enabled = isEnabled;
    }
}
