/*
 * Cooldown overlay effect. The attached camera stays off until SetPercentage turns it on with cd
 * and duration values. Update and OnRenderImage pass those values to the effect material, which
 * the camera image is then blitted through. MaskTexture redirects the camera's output, and
 * DisableMask turns the camera off again.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class CoolDownMask : ImageEffectBase
{
	public Texture2D maskTex;
	
	public RenderTexture MaskTexture
	{
		set { camera.targetTexture = value; }
		get { return camera.targetTexture; }
	}
	
	public float cd;
	public float duration;
	
	private void Awake()
	{
		camera.enabled = false;
        material.SetTexture("_MaskTex", this.maskTex);
		cd = 0;
		duration = 1;
	}
	
	public void Update()
	{
		this.material.SetFloat("_CDAlphaMask", this.cd);
		this.material.SetFloat("_DurationAlphaMask", this.duration);
	}
	
	public void SetPercentage(float cd, float duration)
	{
		if (camera.enabled == false)
		{
			camera.enabled = true;
		}
		this.cd = cd;
		this.duration = duration;
	}
	
	public void DisableMask()
	{
		camera.enabled = false;
	}
	
	// Called by camera to apply image effect
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_CDAlphaMask", this.cd);
		material.SetFloat("_DurationAlphaMask", this.duration);
		Graphics.Blit(source, destination, material);
	}
}
