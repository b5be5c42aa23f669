/// <summary>
/// Tints an enemy's skinned meshes while it burns or is frozen, and a frozen enemy moves at a tenth
/// of its base speed. Each start method sets the delay and tint, then enables the component.
/// OnEnable starts Flash, which waits that delay, restores speed and white color, clears both flags
/// and disables itself. The tint also goes to HitFlash, so hit flashes alternate with it.
/// </summary>
public class FireEffect : UnityEngine.MonoBehaviour
{
	private float _startTime = 0;
	private float _delayTime = 10;
	private UnityEngine.SkinnedMeshRenderer[] _renderArray;
	private UnityEngine.Color _changeColor;
	private float _oldSpeed;
	private bool _isBurn = false;
	private bool _isFrozen = false;
	private HitFlash _hitFlash;
	
	void Start()
	{
		_hitFlash = this.GetComponent<HitFlash>();
		this._renderArray = this.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
				
	}
	
	public bool isBurn
	{
		get{return _isBurn;}
	}
	
	public bool isFrozen
	{
		get{return _isFrozen;}
	}
		
	public void startBurn(float delay)
	{
		_changeColor = new UnityEngine.Color(0.4f, 0.4f, 0.4f, 1);
		_delayTime = delay;
		_startTime = UnityEngine.Time.time;
		
		// Only the first call applies the tint. A later call updates the delay fields, but a
		// running Flash has already begun its wait.
		if(_isBurn == false)
		{
			_isBurn = true;
			
			if(_hitFlash != null)
			{
				_hitFlash.setOldColor(_changeColor);
			}
			setColor(_changeColor);
			// The delay must be set before this line, because OnEnable starts Flash, which reads
			// _delayTime once.
			if(enabled == false)
			{
				enabled = true;
			}
		}

	}
	
	public void startFrozen(float delay)
	{
		EnemyStatus es = GetComponent<EnemyStatus>();
		
		if(es == null)
		return;
		
		_changeColor = new UnityEngine.Color(0.5f, 0.5f, 1.0f, 1);
		_delayTime = delay;
		_startTime = UnityEngine.Time.time;
		if(_isFrozen == false)
		{
			_isFrozen = true;
			
			if(_hitFlash != null)
			{
				_hitFlash.setOldColor(_changeColor);
			}
			
			// The base MSpeed is saved only once, so repeated freezes still restore the unslowed
			// speed; MSpeed 4 runs at 0.4 until Flash sets it back.
			if(_oldSpeed == 0)
			{
				float runSpeed = es.data.MSpeed;
				_oldSpeed = runSpeed;
			}
			
			es.TargetSpeed = _oldSpeed * 0.1f;	
			
			setColor(_changeColor);
			if(enabled == false)
			{
				enabled = true;
			}
		}
	}
	
	void OnEnable()
	{
		this._renderArray = this.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
		_hitFlash = this.GetComponent<HitFlash>();
		this._startTime = UnityEngine.Time.time;
		StartCoroutine(Flash());
	}
	
	void OnDisable ()
	{
		this._startTime = 0;
	}
	
	private void setColor(UnityEngine.Color color)
	{
		foreach(UnityEngine.SkinnedMeshRenderer render in _renderArray)
		{
			if(render == null || render.material == null)
				continue;
			
			render.material.color = color;
		}
	}
	
	System.Collections.IEnumerator Flash()
	{
		EnemyStatus ec = GetComponent<EnemyStatus>();	
		if(ec == null)
		{
			yield break;
		}
		
		yield return new UnityEngine.WaitForSeconds(_delayTime);
		
		if(_oldSpeed > 0)
		{
			ec.TargetSpeed = _oldSpeed;
			_oldSpeed = 0;
		}
		setColor(UnityEngine.Color.white);
		
		if(_hitFlash != null)
			_hitFlash.setOldColor(UnityEngine.Color.white);
		
		_isBurn = false;
		_isFrozen = false;
		enabled=false;	
		
	}
}
