/*
 * Sets whether NGUI image buttons and sprites look enabled by passing the call to a
 * UIButtonDisablable component on the widget's own GameObject. Both static methods return silently
 * for a null widget.
 */
using System;
using UnityEngine;

namespace VelteLix
{
    public class NGUIUtils
    {
        public NGUIUtils()
        {
        }

        public static void setButtonEnabled(UIImageButton button, Boolean enabled)
        {
            UIButtonDisablable buttonDisablable = null;

            if (button == null)
            {
                return;
            }

            // Uses the component already on the GameObject and adds one only on the first call, so
            // repeated calls for one widget share a single UIButtonDisablable.
            buttonDisablable = button.gameObject.GetComponent<UIButtonDisablable>();
            if (buttonDisablable == null)
            {
                buttonDisablable = button.gameObject.AddComponent<UIButtonDisablable>();
            }

            buttonDisablable.UIEnabled(button, enabled);
        }

        public static void setSpriteEnabled(UISprite sprite, Boolean enabled)
        {
            UIButtonDisablable buttonDisablable = null;

            if (sprite == null)
            {
                return;
            }

            buttonDisablable = sprite.gameObject.GetComponent<UIButtonDisablable>();
            if (buttonDisablable == null)
            {
                buttonDisablable = sprite.gameObject.AddComponent<UIButtonDisablable>();
            }

            buttonDisablable.UISpriteEnabled(sprite, enabled);
        }
    }
}
