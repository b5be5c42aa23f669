/*
 * Animates a UI element by frame count. By default its scale grows toward 110 from a start of 70,
 * then shrinks toward 40. An object named "Tu_Cheaping" instead drifts its local position down
 * from y -90 toward y -160 at x 250. During the second half of either cycle, every frame starts
 * Reset, which sets n back to 0 so the cycle repeats.
 */
using UnityEngine;
using System.Collections;

public class FlashLevel : MonoBehaviour 
{
    int n = 0;

    public bool isflash = false;

    void Start()
    {
        transform.localScale = new Vector3(70, 70, 1);

        if (name == "Tu_Cheaping")
        {
            isflash = true;
        }
    }

    void Update()
    {
        if (!isflash)
        {
            n++;

            if (n <= 60)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(110, 110, 1), 0.05f);
            }
            else if (n <= 120)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(40, 40, 1), 0.05f);
                StartCoroutine("Reset");
            }
        }
        else
        {
            n++;

            if (n <= 70)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(250,-90, -5), 0.03f);
            }
            else if (n <= 140)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(250, -160, -5), 0.03f);
                StartCoroutine("Reset");
            }
        }
    }
    IEnumerator ResetValue()
    {
        yield return new WaitForSeconds(0.1f);
        n = 0;
    }

    IEnumerator Reset()
    {
        // Time.deltaTime is read once when the coroutine starts, so the wait is roughly 11 frames
        // at that moment's frame rate.
        yield return new WaitForSeconds(11 * Time.deltaTime);
        n = 0;
    }
}
