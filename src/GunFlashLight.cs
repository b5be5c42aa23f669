/*
 * Shows a muzzle flash, a dynamic light and a tinted light panel for each shot. Flash shows the
 * muzzle mesh with a random roll and jittered scale, which Update hides again after flashTime, and
 * it also raises needFlash. The flashLight coroutine checks that flag every flashTime. When the
 * flag is set, it turns the light on with the brighter panel tint for one interval, then off with
 * the dim tint for another. The panel and its two tints come from the lightPanel setter.
 */
using UnityEngine;
using System.Collections;
using VelteLix;

public class GunFlashLight : MonoBehaviour {
	
	public float flashTime = 0.05f ; 		
	public float lightTime = 0.1f ; 		
	public float sizeChange = 0.2f ; 	
	public Transform muzzleFlash ;		
	public Transform qiangkou ;	
	/// <summary>
	/// Value is the millisecond clock taken modulo 100000.
	/// </summary>
	public long id = TimeUtil.currentTimeMillis() % 100000 ;
	private float timeCouter ;		// calculate time to turn off MuzzleFlash. trun off when exceed.
	
	private Vector3 defaultScale;
	private Light light ;
	/// <summary>
	/// Flash sets this and the coroutine clears it, so several Flash calls before the next check
	/// make a single light pulse.
	/// </summary>
	private bool needFlash ;
	private Renderer lightPanelRender ;
	private Color lightColor1 ;
	private Color lightColor2 ;
	
	private Transform _lightPanel;
	
	void Start () {
		light = GetComponent<Light>() ;
		if(light!=null) light.enabled = false ;
		
		if(muzzleFlash)
		{
			muzzleFlash.renderer.enabled = false;
			defaultScale = muzzleFlash.localScale;
		}
		StartCoroutine(flashLight()) ;
		
	}
	
	void OnEnable() {
		// On first activation OnEnable runs before Start, so light is still null and only Start
		// launches the loop. On later enables the loop is restarted, and StopAllCoroutines keeps
		// it to a single copy.
		if(light!=null) light.enabled = false ;
		if(light!=null)
		{
			StopAllCoroutines();
			StartCoroutine(flashLight()) ;
		}
		
		if(muzzleFlash)
		{
			muzzleFlash.renderer.enabled = false;
			defaultScale = muzzleFlash.localScale;
		}
	}
	
	void OnDestroy() {
	}

	public Transform lightPanel
	{
		get
		{
			return _lightPanel;
		}
		set
		{
			_lightPanel = value;
			if(_lightPanel != null)
			{
				lightPanelRender = _lightPanel.renderer;
				
				// Both tints copy the material's _TintColor and differ only in alpha: 0.05 when
				// idle and 0.12 when lit.
				if (lightPanelRender.material.HasProperty("_TintColor"))
				{
					lightColor1 = lightPanelRender.material.GetColor("_TintColor");
					lightColor1.a = 0.05f;
				}
				
				if (lightPanelRender.material.HasProperty("_TintColor"))
				{
					lightColor2 = lightPanelRender.material.GetColor("_TintColor");
					lightColor2.a = 0.12f;
				}
			}
		}
	}
	
	public void Flash()
	{
		if (light != null)
		{
			needFlash = true;
		}
		
		if (muzzleFlash != null)
		{
			muzzleFlash.renderer.enabled = true;
			
			Vector3 rotation = muzzleFlash.localEulerAngles;
			rotation.z = Random.Range(-180f, 180f);
			
			// e.g. a default x scale of 1 with sizeChange 0.2 gives a random x between 0.8 and
			// 1.2, while y keeps its default.
			Vector3 newScale = new Vector3(Random.Range(defaultScale.x - sizeChange, defaultScale.x + sizeChange), 
			                   				defaultScale.y,
			                   				Random.Range(defaultScale.z - sizeChange, defaultScale.z + sizeChange));
			muzzleFlash.localEulerAngles = rotation;
			muzzleFlash.localScale = newScale;
		}
			
		// Restarts the timer that Update uses to hide the muzzle mesh after flashTime.
		timeCouter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		timeCouter += Time.deltaTime ;
		if(muzzleFlash!=null && muzzleFlash.renderer.enabled && timeCouter > flashTime ){
			muzzleFlash.renderer.enabled = false ;
		}
	}
	
	
	IEnumerator flashLight() {
		float delay = flashTime;
		
		// The loop keeps running until the component is disabled.
		while(enabled) {
			if (!needFlash)
			{
				if (lightPanelRender != null)
				{
					lightPanelRender.material.SetColor("_TintColor", lightColor1);
				}
				
				light.enabled = false;
				
				yield return new WaitForSeconds(delay);
			}
			else
			{
				needFlash = false;
				if (lightPanelRender != null)
				{
					lightPanelRender.material.SetColor("_TintColor", lightColor2);
				}
				
				light.enabled = true;
				yield return new WaitForSeconds(delay);
				
				if (lightPanelRender != null)
				{
					lightPanelRender.material.SetColor("_TintColor", lightColor1);
				}
				
				light.enabled = false;
				yield return new WaitForSeconds(delay);
			}
		}
	}
}
