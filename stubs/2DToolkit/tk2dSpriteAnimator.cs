// Stands in for tk2dSpriteAnimator (2D Toolkit): steps the sprite on its object through a clip's frames.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    // The clip: sprite ids shown in turn, fps frames a second.
    public int[] frames = new int[0];
    public float fps = 30f;
    public bool loop = true;

    bool playing;
    float clipTime;

    public bool Playing
    {
        get { return playing; }
    }

    int CurrentFrame
    {
        get
        {
            if (frames == null || frames.Length == 0)
            {
                return 0;
            }
            int frame = (int)(clipTime * fps);
            return loop ? frame % frames.Length : Mathf.Min(frame, frames.Length - 1);
        }
    }

    public void Play()
    {
        playing = true;
        clipTime = 0f;
        ShowFrame();
    }

    public void Stop()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        clipTime += Time.deltaTime;
        if (!loop && (frames == null || clipTime * fps >= frames.Length))
        {
            playing = false;
        }
        ShowFrame();
    }

    void ShowFrame()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null && frames != null && frames.Length > 0)
        {
            sprite.spriteId = frames[CurrentFrame];
        }
    }
}
