// Stands in for NGUI's UIImageButton: a button that swaps its sprite by state (normal, pressed, disabled; selected shows pressed).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    bool buttonEnabled = true;
    bool buttonSelected;

    // A disabled button takes no clicks and shows disabledSprite. As in NGUI, the state is its
    // collider's (switched off with it) when it has one.
    public bool isEnabled
    {
        get
        {
            Collider box = GetComponent<Collider>();
            return box != null ? box.enabled : buttonEnabled;
        }
        set
        {
            buttonEnabled = value;
            Collider box = GetComponent<Collider>();
            if (box != null)
            {
                box.enabled = value;
            }
            UpdateImage(false);
        }
    }

    // A selected button (a chosen tab) keeps showing pressedSprite.
    public bool selected
    {
        get { return buttonSelected; }
        set
        {
            buttonSelected = value;
            UpdateImage(false);
        }
    }

    void OnEnable()
    {
        UpdateImage(false);
    }

    void OnPress(bool pressed)
    {
        if (isEnabled)
        {
            UpdateImage(pressed);
        }
    }

    // Shows the sprite for the current state, pressed or not.
    public void UpdateImage(bool pressed)
    {
        if (target == null)
        {
            UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
            target = sprites.Length > 0 ? sprites[0] : null;
        }
        if (target == null)
        {
            return;
        }
        string sprite = !isEnabled ? disabledSprite : (pressed || buttonSelected) ? pressedSprite : normalSprite;
        if (!string.IsNullOrEmpty(sprite))
        {
            target.spriteName = sprite;
            target.MakePixelPerfect();
        }
    }
}
