/*
 * Shows an effect above the defend turret while the turret's turretCurrState is false and removes
 * it when the state turns true. Update reads that state every frame. The counter n makes sure only
 * one effect is spawned per false stretch.
 */
using UnityEngine;

public class DefendMapTypeCheck : MonoBehaviour {
	
	private GameObject showPoint;
	public GameObject xiaoGuo;
	private bool isPlay=false;
	private ParticleSystem[] particles;
	
	private DefendTurret defendTurret;
	private int n=0;

	private GameObject cloneXiaoGuo;
	public GameObject CloneXiaoGuo
	{
		get
		{
			// Creates an empty object when none is held, so StopXiaoGuo before any spawn destroys
			// a freshly made empty object.
			if(this.cloneXiaoGuo==null)
			{
				this.cloneXiaoGuo=new GameObject();
			}
			return this.cloneXiaoGuo;
		}
		set
		{
			this.cloneXiaoGuo=value;
		}
	}
	private GameObject TurretPoint;
	void Start () {
		n=0;
		TurretPoint=GameObject.Find("DefendTurret");
		defendTurret=TurretPoint.GetComponent<DefendTurret>();
	}
	
	void Update () {
		if(defendTurret.turretCurrState==false)
		{
			isPlay=true;
		}
		else
		{
			isPlay=false;
			StopXiaoGuo();
			// Resetting the counter lets the next false state spawn a new effect.
			n=0;
		}
		
		if(isPlay==true&&n==0)
		{
			PlayXiaoGuo();
			n++;
		}
	}
	
	void PlayXiaoGuo()
	{
		Vector3 pos=TurretPoint.transform.position;
		
		CloneXiaoGuo=Instantiate(xiaoGuo)as GameObject;
		CloneXiaoGuo.transform.rotation=new Quaternion(270f,0f,0f,1f);
		// The effect is placed 1.5 units above the turret.
		CloneXiaoGuo.transform.position=new Vector3(TurretPoint.transform.position.x,pos.y+1.5f,pos.z);
		particles=CloneXiaoGuo.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particle in particles)
		{
			particle.Play();
		}
	}
	
	void StopXiaoGuo()
	{
		Destroy(CloneXiaoGuo);
	}
}
