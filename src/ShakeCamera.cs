/*
 * Calls GameUtil.commonShakeCamera when the component starts or is enabled. It shakes at once, or,
 * when delay is positive, from a lazily created Timer that is reused across activations. The
 * handler stops the timer after shaking, so a shake fires at most once per start. Disabling or
 * destroying the component stops a pending timer. shakeAmount and shakeTime are not read here.
 */
using UnityEngine;
using VelteLix;

/// <summary>
/// 摇动摄像机
/// </summary>
[AddComponentMenu("Game/ShakeCamera")]
public class ShakeCamera : MonoBehaviour
{
    public float shakeAmount = 0.4f;    // 震动的数值
    public float shakeTime = 0.5f;
    public int delay = 0;
    private Timer _timer = null;

    // Use this for initialization
    void Start()
    {
        startShake();
    }

    private void OnEnable()
    {
        startShake();
    }

    private void OnDisable()
    {
        stopShake();
    }

    private void OnDestroy()
    {
        stopShake();
    }

    private void startShake()
    {
        if (delay > 0)
        {
            if (_timer == null)
            {
                _timer = new Timer(delay, 0);
                _timer.addEventListener(Events.TIMER, timerHandler);
            }
            _timer.start();
        }
        else
        {
            GameUtil.commonShakeCamera();
        }
    }

    private void stopShake()
    {
        if (_timer != null)
        {
            _timer.stop();
        }
    }

    /// <summary>
    /// 计时时间到达
    /// </summary>
    private void timerHandler(Events evt)
    {
        GameUtil.commonShakeCamera();
        if (_timer != null)
        {
            _timer.stop();
        }
    }
}
