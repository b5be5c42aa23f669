/*
 * Makes the object pulse in a loop. Over 30 frames its scale eases toward 1.09, over the next 30
 * it eases back toward 1, and on the following frame the counter resets. Timing counts frames, so
 * the pulse speed follows the frame rate.
 */
using UnityEngine;

public class EnterGameFlash : MonoBehaviour
{
    int n = 0;

    private void Start()
    {
        transform.localScale = new Vector3(1, 1, 1);
    }

    private void Update()
    {
        float bigValue = 1.09f;
        float smallValue = 1;
        int speed = 30;
        n++;

        if (n <= speed)
        {
            // Lerp by 0.05 covers 5% of the remaining gap each frame, so the scale approaches 1.09
            // without reaching it.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(bigValue, bigValue, bigValue), 0.05f);
        }
        else if (n <= speed * 2)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(smallValue, smallValue, smallValue), 0.05f);
        }
        else
        {
            n = 0;
        }
    }
}
