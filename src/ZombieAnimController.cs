/*
 * Drives a zombie's legacy Animation component. Start stops all clips and sets each one to zero
 * weight, disabled, with its own layer. Birth then plays over idle until near the end of its clip.
 * At that point it fades out and the zombie is flagged alive.
 */
using UnityEngine;

public class ZombieAnimController : MonoBehaviour {
	
	public AnimationClip idle;
	public AnimationClip birth;
	public AnimationClip dead;
	public AnimationClip run;
	public AnimationClip walk;
	public AnimationClip attack;
	
	
	private bool alive;
	private bool birthing;

	// Use this for initialization
	void Start () {
		animation.Stop();
		
		animation[idle.name].weight=0;
		animation[idle.name].enabled=false;
		animation[idle.name].layer=0;
		
		animation[run.name].weight=0;
		animation[run.name].enabled=false;
		animation[run.name].layer=0;
		
		animation[walk.name].weight=0;
		animation[walk.name].enabled=false;
		animation[walk.name].layer=0;
		
		animation[attack.name].weight=0;
		animation[attack.name].enabled=false;
		animation[attack.name].layer=0;
		
		animation[birth.name].weight=0;
		animation[birth.name].enabled=false;
		// Birth sits on layer 2 and dead on layer 1, so while weighted each overrides the layer-0
		// movement clips.
		animation[birth.name].layer=2;
		
		animation[dead.name].weight=0;
		animation[dead.name].enabled=false;
		animation[dead.name].layer=1;
	}
	
	// Update is called once per frame
	void Update () {
		if(!alive) {
			if(Input.GetKeyUp(KeyCode.B)) {
				OnBirth();
			}
		}
		if(birthing) {
			// Birth ends 0.4 s before the clip's end, which matches the 0.4 s fade in EndBirth, so
			// the fade finishes as the clip runs out.
			if(animation[birth.name].time>birth.length-0.4f) {
				EndBirth();
			}
		}
	}
	
	public void OnBirth() {
		birthing=true;
		// Idle runs on layer 0 underneath, so it shows through once the birth weight fades to
		// zero.
		animation.Play(idle.name);
		animation[birth.name].weight=1;
		animation[birth.name].enabled=true;
	}
	
	private void EndBirth() {
		animation.Blend(birth.name,0,0.4f);
		birthing=false;
		alive=true;
	}
	
	public void OnDead() {
		
	}
	
	public void Walk() {
	}
	
	public void Run() {
	}
	
	public void Idle() {
		animation.CrossFade(idle.name,0.3f);
	}
	
	public void OnAttack() {
	}
}
