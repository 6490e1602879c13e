/*
 * Drives a first-person melee weapon model. Each frame it eases both cameras' field of view back
 * to their defaults, moves the model between its normal, running and retracted poses, and reads
 * the grenade, melee and fire inputs. onstart copies this weapon's damage, range, force and
 * accuracy into the shared raycastfire component and plays the ready animation. A swing plays a
 * random clip and calls fireMelee 0.3 seconds later. Grenade and melee coroutines set retract,
 * which blocks swings while a separate child object plays its animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class shovel : MonoBehaviour
{

	public float speed=2;
	public float normalFOV=65;
	public float weaponnormalFOV=32;
	public float fireAnimSpeed=1.1f;
	public Vector3 normalposition;
	public Transform player;
	public float inaccuracy=0.02f;
	public AudioSource myAudioSource;
	public AudioSource fireAudioSource;
	public AudioClip[] fireSounds;
	public AudioClip readySound;
	public AnimationClip[] fireAnims;
	public AnimationClip readyAnim;
	public AnimationClip hideAnim;
	public Vector3 retractPos;
	public float force=500;
	public float damage=50;
	public float range=2;
	/// <summary>
	/// While retract is set, Update disables firing and pulls the model toward retractPos at 5
	/// units per second.
	/// </summary>
	bool retract;
	public Transform rayfirer;
	public Transform grenadethrower;
	public float runXrotation=20;
	public float runYrotation;
	public Transform meleeweapon;
	Vector3 wantedrotation;
	public Camera weaponcamera;
	
	private bool canfire=true;
	public Vector3 runposition = Vector3.zero;
	raycastfire weaponfirer;
	weaponselector inventory;
	playercontroller playercontrol;
	Animation myanimation;
	void Awake(){
		weaponfirer=rayfirer.GetComponent<raycastfire>();
		playercontrol=player.GetComponent<playercontroller>();
		myanimation=GetComponent<Animation>();
	}
	
	void Start(){
		myanimation.Stop();
		onstart();
	}
	
	void Update () {
		float movespeed=speed*Time.deltaTime;
		// Holds the inventory's current ammo at zero on every frame this weapon is active.
		inventory.currentammo=0;
		
	// A lerp factor of twice deltaTime closes about 3% of the remaining field-of-view gap per
	// frame at 60 fps.
	float wantedFOV=Mathf.Lerp(Camera.main.fieldOfView,normalFOV,Time.deltaTime * 2f);
	float weaponwantedFOV=Mathf.Lerp(weaponcamera.fieldOfView,weaponnormalFOV,Time.deltaTime * 2f);
	Camera.main.fieldOfView=wantedFOV;
	weaponcamera.fieldOfView=weaponwantedFOV;
	
	if(retract){
		canfire=false;
	 transform.localPosition=Vector3.MoveTowards(transform.localPosition,retractPos,5 * Time.deltaTime);
	}
	else if(playercontrol.running){
		canfire=true;
		transform.localPosition=Vector3.MoveTowards(transform.localPosition,runposition,movespeed);
		wantedrotation=new Vector3(runXrotation,runYrotation,0);
	}
	else{
		canfire=true;
		wantedrotation=Vector3.zero;
		transform.localPosition=Vector3.MoveTowards(transform.localPosition,normalposition,movespeed);
	}
	// The lerp factor is three times movespeed; with speed 2 that is 6 times deltaTime, about 0.1
	// per frame at 60 fps.
	transform.localRotation=Quaternion.Lerp(transform.localRotation,Quaternion.Euler(wantedrotation),movespeed*3);
	
	// A throw needs an idle model, at least one grenade and one second since the last throw.
	// lastGrenade is stamped before the coroutine starts.
	if(Input.GetButton ("ThrowGrenade") && !myanimation.isPlaying && inventory.grenade>0 && Time.timeSinceLevelLoad>inventory.lastGrenade+1){
		inventory.lastGrenade=Time.timeSinceLevelLoad;
		   StartCoroutine(setThrowGrenade());
	}
	
	if(Input.GetButton("Melee") && !myanimation.isPlaying){
		   StartCoroutine(setMelee());
	}
	
	// && binds tighter than ||, so either the Fire1 button or a Fire1 axis above 0.1 triggers a
	// swing, each only while canfire is true.
	if(Input.GetButton("Fire1") && canfire || Input.GetAxis("Fire1")>0.1 && canfire){
		fire();
	}

	}

	void onstart(){
		myAudioSource.Stop();
		fireAudioSource.Stop();
		retract=false;
		myanimation.Stop();
		// onstart also runs from doNormal, so each component is fetched again here if it is
		// missing.
		if(weaponfirer==null){
			weaponfirer=rayfirer.GetComponent<raycastfire>();
		}
		weaponfirer.inaccuracy=inaccuracy;
		weaponfirer.damage=damage;
		weaponfirer.range=range;
		weaponfirer.force=force;
		weaponfirer.projectilecount=1;
		// InitCurrentWeaponAmmo(-1) runs only the first time the inventory is looked up.
		if(inventory==null){
			inventory=player.GetComponent<weaponselector>();
			inventory.InitCurrentWeaponAmmo(-1);
			
		}
		inventory.showAIM(false);
		
		//weapon sound
		myAudioSource.clip=readySound;
		myAudioSource.loop=false;
		myAudioSource.Play();
		
		//weapon ready animation
		myanimation.Play(readyAnim.name);
		canfire=true;
	}
	
	void fire(){
		// A swing starts only when no clip is playing, so the clip length limits the attack rate.
		// Pitch varies between 0.98 and 1.08.
		if(!myanimation.isPlaying){
			//make random gun sound
			fireAudioSource.clip=fireSounds[Random.Range(0,fireSounds.Length)];
			fireAudioSource.pitch=0.98f+0.1f*Random.value;
			fireAudioSource.Play();
			//auto pick random fire anim
			myanimation.clip=fireAnims[Random.Range(0,fireAnims.Length)];
			myanimation.Play();
			
			// The hit is cast 0.3 seconds into the swing, using the stats set in onstart.
			StartCoroutine(firedelayed(0.3f));
		}
	}
	void doRetract(){
		myanimation.Play(hideAnim.name);
	}
	void doNormal(){
		retract=false;
		onstart();
	}
	IEnumerator firedelayed(float waitTime){
	//weapon projectile fire
		yield return new WaitForSeconds(waitTime);
			weaponfirer.fireMelee();
	}
	
	IEnumerator setThrowGrenade(){
		retract=true;
		grenadethrower.gameObject.SetActive(true);
		grenadethrower.gameObject.BroadcastMessage("throwstuff");
		Animation throwerAnimation=grenadethrower.GetComponent<Animation>();
		// Waits for the length of the thrower's default clip before hiding it and letting the
		// weapon return.
		yield return new WaitForSeconds(throwerAnimation.clip.length);
		retract=false;
		grenadethrower.gameObject.SetActive(false);
	}
	IEnumerator setMelee(){
	// Update can start this on every frame the button is held. The active check stops a second
	// melee from starting while one is still out.
	if(!meleeweapon.gameObject.activeInHierarchy){
		retract=true;
		meleeweapon.gameObject.SetActive(true);
		meleeweapon.gameObject.BroadcastMessage("melee");
		Animation meleeAnimation=meleeweapon.GetComponent<Animation>();
		yield return new WaitForSeconds(meleeAnimation.clip.length);
		retract=false;
		meleeweapon.gameObject.SetActive(false);
	}
	}
}
