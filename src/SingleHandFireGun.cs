/*
 * Flame-style weapon that keeps one flame object at the muzzle instead of spawning bullets.
 * InitWeapon instantiates the flame, parents it to the "QiangKou" child, and starts the shootTick
 * loop and a repeating timer. Each OnStartShooting call spends one from the loader and records the
 * time. While that record is under a second old and the player controller reports firing,
 * shootTick shows the flame and damages targets in a cone every CDTime. Otherwise it hides the
 * flame and checks again every 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using VelteLix;

public class SingleHandFireGun : Weapon
{
	BulletInfo _bulletInfo ;
	/// <summary>
	/// Distance limit used by findDamageZombie.
	/// </summary>
	float attackRange = 7f;	
	GameObject _fireBullet ;
	float _shootTime ;
	/// <summary>
	/// True while no shootTick loop is running, so OnStartShooting knows when to start one.
	/// </summary>
	bool _fireClose = true ;
	ParticleSystem[] _particles ;
	Bullet _bullet;
	GameObject _bulletPrefab;
	Transform _gunTransform ;
	GameObject _qiangKou ;
	SinglePlayerController _playerController ;
	Timer _timer ;
	
	public override void InitWeapon(WeaponData weaponData, CharacterStatus charState, int weaponGrade)
	{
		base.InitWeapon(weaponData, charState, weaponGrade);
		
		_playerController = GetComponent<SinglePlayerController>() ;
		
		AnimationClip shootClip = GetComponent<PlayerAnimation>().shoot;
		// Setting the speed equal to the clip length makes the shoot clip play in one second,
		// whatever CDTime is.
		animation[shootClip.name].speed = shootClip.length ;
		
		_bulletInfo = new BulletInfo();
		_bulletInfo.dmg = DmgPerBullet;
		_bulletInfo.effect = 0;
		_bulletInfo.shooter = gameObject;
		
		_bulletPrefab = (GameObject) Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject));
		
		if(_bulletPrefab == null) {
			Debug.Log("bulletPrefab is null, gunName:" + gunName);
			// Without a prefab, neither the loop nor the timer is started.
			return ;
		}
		
		_gunTransform = gunTransforms[0];
		
		_fireBullet = Instantiate(_bulletPrefab) as GameObject;
		_particles = _fireBullet.GetComponentsInChildren<ParticleSystem>();
		_bullet = _fireBullet.GetComponent<Bullet>();
		
		_qiangKou = GameObjectUtil.findChild(_gunTransform.gameObject, "QiangKou") ;
		
		if(_qiangKou != null) {
			_fireBullet.transform.parent = _qiangKou.transform ;
			_fireBullet.transform.localScale = Vector3.one;
			_fireBullet.transform.localPosition = Vector3.zero;
			_fireBullet.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		StartCoroutine(shootTick());
		// The flame stays hidden until firing begins.
		hideParticles();
		
		
		// Its handler hides the flame once the controller stops reporting fire, between shootTick
		// checks.
		_timer = new Timer(300, 0) ;
		_timer.addEventListener(Events.TIMER, timerHandler);
		_timer.start();
		
		Debug.Log("SingleHandFireGun : " + CDTime + " particles:" + _particles.Length);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(_timer!=null){
			_timer.stop();
		}
	}
	
	public override void StartFire()
	{
		base.StartFire();
		Debug.Log("SingleHandFireGun StartFire");
		
		GameObjectUtil.show(_fireBullet) ;
		
		showParticles();
	}
	
	public override void StopFire(bool destory = false)
	{
		// The base always receives false; the destroy choice is handled here instead.
		base.StopFire(false);
		
		Debug.Log("SingleHandFireGun StopPlayFire");
		hideParticles();
		if(destory){
			if(_fireBullet!=null){
				// Clearing the reference lets OnStartShooting build a new flame on the next shot.
				Destroy(_fireBullet.gameObject) ;
				_fireBullet = null ;
			}
		}else if(_fireBullet!=null){
			GameObjectUtil.hide(_fireBullet.gameObject);
		}
	}
	
	public override void OnStartShooting()
	{
		currentLoaderSize--;
		// Rebuilds the flame after StopFire has destroyed it.
		if(_fireBullet==null){
			Debug.Log("_fireBullet is null,  _fireBullet:" + _fireBullet) ;
			_fireBullet = Instantiate(_bulletPrefab) as GameObject;
			_particles = _fireBullet.GetComponentsInChildren<ParticleSystem>();
			_bullet = _fireBullet.GetComponent<Bullet>();
		}
		if(_fireBullet.transform.parent == null){
			Debug.Log("_fireBullet parent is null,  parent:" + _fireBullet.transform.parent) ;
			if(_qiangKou!=null){
				_fireBullet.transform.parent = _qiangKou.transform ;
				_fireBullet.transform.localScale = Vector3.one;
				_fireBullet.transform.localPosition = Vector3.zero;
				_fireBullet.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
		
		// Restarts the loop if it has ended.
		if(_fireClose){
			StartCoroutine(shootTick());
		}
		
		if(_fireBullet!=null && !_fireBullet.activeSelf){
			GameObjectUtil.show(_fireBullet) ;
			PlayLoopFireSound();
		}
		// Keeps shootTick in its damage branch for one second after the latest shot.
		_shootTime = Time.time ;
		
		if(CurrentLoaderSize == 0){
			isReloading = true ;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload() ;
		}
	}
	void timerHandler(Events evt) {
		if(_playerController!=null && !_playerController.fire && _fireBullet != null && _fireBullet.activeSelf){
			hideParticles();
		}
	}
	
	IEnumerator shootTick() {
		if(_fireBullet==null){
			yield break;
		}
		_fireClose = false ;
		while(enabled && _fireBullet != null) {
			
			// The flame is hidden on either condition: no shot for over a second, or fire
			// released.
			if(Time.time - _shootTime > 1f || (_playerController!=null && !_playerController.fire) ){
				if(_fireBullet.activeSelf){
					hideParticles();
				}
				yield return new WaitForSeconds(0.2f);
			}else{
				if(!_fireBullet.activeSelf){
					showParticles();
				}
				
				findDamageZombie() ;
				// Damage is dealt once per CDTime while firing, not once per OnStartShooting call.
				yield return new WaitForSeconds(CDTime);
			}
		}
		// Reached when the component is disabled or the flame has been destroyed.
		_fireClose = true ;
		hideParticles();
	}
	
	void findDamageZombie() {
		// Both zombies and damageable items are candidates.
		GameObject[] zombies = FindTag.instance.finds("Zombie", false) ;
		GameObject[] destroyblesAndTraps = FindTag.instance.finds("DamagableItem", false);
		
		System.Collections.Generic.List<GameObject> gos = new System.Collections.Generic.List<GameObject>();
		gos.AddRange(zombies); gos.AddRange(destroyblesAndTraps);
		
		if(gos.Count == 0) return;
		
		foreach(GameObject zombie in gos) {
			if(zombie == null || !zombie.activeSelf ) continue;
			
			ZombieAIStateController zombieController = zombie.GetComponent<ZombieAIStateController>() ;
			// Zombies that are underground or dying are skipped.
			if(zombieController!=null && (zombieController.CurrentState == ZombieState.UnderGround 
			|| zombieController.CurrentState == ZombieState.DieBlasting || zombieController.CurrentState == ZombieState.Dying)){
				continue ;
			}
			
			SkinnedMeshRenderer rendererComponent = zombie.GetComponentInChildren<SkinnedMeshRenderer>();
			// Objects whose model is hidden are not hit.
			if(rendererComponent != null && !rendererComponent.enabled) {
				continue;
			}
			
			
			DamagableItem item = zombie.GetComponent<DamagableItem>() ;
			if(item!=null && item.Life <= 0 ){
				continue; 
			}
			
			Vector3 pos = zombie.transform.position;
			if(MathUtil.getSimpleDistance(pos, transform.position) > attackRange) {
				continue;
			}
			
			Vector3 dir = pos - transform.position;
			// Only targets within 20 degrees of forward, a 40-degree cone, are hit.
			if(Vector3.Angle(dir, transform.forward) > 20) {
				continue;
			}
			
			FireEffect fireEff = zombie.GetComponent<FireEffect>();
			if(fireEff == null) {
				// A FireEffect is added on the first hit. Fire bullets start a burn and any other
				// kind starts a freeze, both with argument 2.
				fireEff = zombie.AddComponent<FireEffect>();
			}
			if(_bullet!=null){
				if(_bullet.bulletKind == BulletKind.Fire){
					fireEff.startBurn(2);
				}else{
					fireEff.startFrozen(2);
				}
			}
			
			
			DamageManager.instance.applyDamage(zombie, _bulletInfo);
		}
	}
	
	void showParticles() {
		if(_particles == null || _particles.Length <= 0) return;
		// The flame is activated before its particles play.
		_fireBullet.SetActive(true);
		foreach(ParticleSystem particle in _particles) {
			if(particle == null) continue;
			particle.Play();
		}
		PlayLoopFireSound();
	}
	
	void hideParticles() {
		if(_particles == null || _particles.Length <= 0 || _fireBullet == null) return;
		foreach(ParticleSystem particle in _particles) {
			if(particle == null) continue;
			particle.Stop();
		}
		// Sound and particles stop before the object is deactivated.
		StopLoopFireSound();
		_fireBullet.SetActive(false);
	}
}
