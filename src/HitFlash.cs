/// <summary>
/// Flashes an enemy's skinned meshes for delayTime seconds after it is enabled, switching between
/// white and a stored color every 0.06 s, then disables itself.
/// </summary>
public class HitFlash : UnityEngine.MonoBehaviour
{
	private float _startFlashTime = 0;
	private float _delayTime = 10;
	private UnityEngine.SkinnedMeshRenderer[] _renderArray;
	private int _flashCount = 0;
	private UnityEngine.Color _oldColor = new UnityEngine.Color(0.8f, 0.3f, 0.3f, 1);
	
	void Start()
	{
	}
	
	public float delayTime
	{
		get{return _delayTime;}
		set{_delayTime = value;}
	}
	
	void OnEnable()
	{
		this._renderArray = this.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
		this._flashCount = 0;
		this._startFlashTime = UnityEngine.Time.time;
		StartCoroutine(Flash());
	}
	
	void OnDisable ()
	{
		_startFlashTime = 0;
		// Disabling resets the stored color to the default red and leaves the meshes white, so a
		// tint set through setOldColor lasts only until this flash ends.
		_oldColor = new UnityEngine.Color(0.8f, 0.3f, 0.3f, 1);
		UnityEngine.Color color = UnityEngine.Color.white;
		
		foreach(UnityEngine.SkinnedMeshRenderer render in _renderArray)
		{
			if(render == null || render.material == null)
				continue;
			render.material.color = color;
		}
	}
	
	public void setOldColor(UnityEngine.Color color)
	{
		_oldColor = color;
	}
	
	System.Collections.IEnumerator Flash()
	{
		UnityEngine.Color color =  UnityEngine.Color.white;	
		
		while(UnityEngine.Time.time - this._startFlashTime <_delayTime)
		{
			// Even counts show white and odd counts the stored color; a delayTime of 0.3 gives
			// about five color changes.
			if (this._flashCount % 2 == 0)
			{
				color =  UnityEngine.Color.white;
			}
			else
			{
				color = this._oldColor;
			}
			for (int i = 0; i < this._renderArray.Length; i ++)
			{
				UnityEngine.SkinnedMeshRenderer render = this._renderArray[i];
				
				if(render == null || render.material == null)
					continue;
				
				render.material.color = color;
			}

			_flashCount ++;
			
			yield return new UnityEngine.WaitForSeconds(0.06f);
		}
		enabled = false;
	}
}
