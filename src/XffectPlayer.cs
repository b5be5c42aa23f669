/*
 * Inspector-facing wrapper around an EffectPlayer that plays a named effect bound to a transform,
 * optionally after a timer delay. init builds the EffectPlayer once and copies the configured
 * transforms, offset and move flag into it. Until init has run, play, stop, close and the setters
 * do nothing. play with a timer registers timerHandler, which unregisters itself and starts the
 * effect. free tears down the timer and player, sets _isFree so later calls return early, and
 * destroys this component.
 */
using VelteLix;
using UnityEngine;

/// <summary>
/// 用于在游戏编辑器中方便调整动画与效果
/// </summary>
[AddComponentMenu("Game/XffectPlayer")]
public class XffectPlayer : MonoBehaviour
{
    public string effectName = string.Empty;
    public string skillName = string.Empty;
    public AnimationClip animationClip;
    public Transform bondTransform;
    public Transform targetTransform;
    public int delay;
    public bool playOnStart = false;
    public bool isMoveEffect = false;

    public bool testEffect = false;

    private EffectPlayer _player;
    private Timer _timer;
    public Vector3 offset = Vector3.zero;

    private Vector3 _targetPosition;
    private bool _setTarget = false;

    private string _animationName = string.Empty;

    /// <summary>
    /// Set once by free and never reset; play, stop, close and the setters check it first.
    /// </summary>
    private bool _isFree = false; 

    public void init()
    {
        if (_player == null)
        {
            _player = new EffectPlayer(effectName);
        }
        if (animationClip != null)
        {
            _animationName = animationClip.name;
        }

        // Any delay under 100, including 0, is raised to 100. After init the timer therefore
        // always exists, and play always goes through it.
        if (delay < 100)
        {
            delay = 100;
        }
        if (delay > 0 && _timer == null)
        {
            _timer = new Timer(delay, 0);
        }

        _player.bondTransform = bondTransform;
        _player.offset = offset;
        _player.isMoveEffect = isMoveEffect;

        if (targetTransform != null)
        {
            // A null targetTransform leaves whatever target the player already had.
            _player.targetTransform = targetTransform;
        }

        // setTargetPosition only records a target once the player exists, so this re-applies that
        // target when init runs again.
        if (_setTarget)
        {
            _player.lookAt(_targetPosition);
        }

        if (playOnStart)
        {
            _player.play();
        }
    }

    /// <summary>
    /// 资源对象
    /// </summary>
    public GameObject go
    {
        get
        {
            if (_player == null)
            {
                return null;
            }
            return _player.go;
        }
    }

    /// <summary>
    /// 是在播放
    /// </summary>
    public bool isPlay()
    {
        if (_player == null)
        {
            return false;
        }
        return _player.isPlay();
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void play()
    {
        if(_isFree)
        {
            return;
        }
        if (_timer != null && delay > 0)
        {
            // The listener is removed in timerHandler after it fires, so each play registers it
            // afresh.
            _timer.addEventListener(Events.TIMER, timerHandler);
            _timer.start();
        }
        else if (_player != null)
        {
            _player.play();
        }
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void stop()
    {
        if (_isFree || _player == null)
        {
            return;
        }
        _player.stop();
    }

    /// <summary>
    /// 关闭资源包
    /// </summary>
    public void close()
    {
        if (_isFree || _player == null)
        {
            return;
        }
        _player.close();
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void free()
    {
        if(_isFree)
        {
            return;
        }
        _isFree = true;
        if (_timer != null)
        {
            _timer.removeEventListener(Events.TIMER, timerHandler);
            _timer.stop();
            _timer = null;
        }
        if (_player != null)
        {
            _player.free();
            _player = null;
        }
        // Destroy takes effect at the end of the frame, so the field clearing after it still runs.
        UnityEngine.Object.Destroy(this);
        animationClip = null;
        bondTransform = null;
        targetTransform = null;
    }

    private void timerHandler(Events evt)
    {
        if (_timer != null)
        {
            _timer.removeEventListener(Events.TIMER, timerHandler);
            _timer.stop();
        }
        if (_player != null)
        {
            _player.play();
        }
    }

    public void setTargetPosition(Vector3 pos)
    {
        if (_isFree || _player == null)
        {
            return;
        }
        // Stored so that a later init call re-aims the player.
        _targetPosition = pos;

        _setTarget = true;

        _player.lookAt(_targetPosition);
    }

    public void setBondTransform(Transform transform)
    {
        if (_isFree || _player == null)
        {
            return;
        }
        _player.bondTransform = transform;
    }

    public void setPosition(Vector3 pos)
    {
        if (_isFree || _player == null)
        {
            return;
        }
        _player.setPosition(pos);
    }

    public string getAnimationName()
    {
        // Empty until init reads animationClip's name.
        return _animationName;
    }
}
