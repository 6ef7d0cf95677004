/*
 * Drives the first-person hands and the held gun. Each frame Run reads the shared PlayerControl
 * flags: when walking, the hands ease to the holster pose; otherwise they ease to the aim pose and
 * are steered by mouse, joystick and random sway. A breath value, air, from 0 to 1, damps sway
 * while Jump is held and is spent by shots. Emptying it forces a recovery until it is full again.
 * A reload starts when the gun's ammo reaches zero and ends when the hands' reload animation
 * stops.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Hands : MonoBehaviour {

	public Transform aimTransform, holsterTransform ;
	public Transform gunParent ;
	public List<GameObject> guns = new List<GameObject>() ;
	public int gunIndex ;
	public Transform hands ;
	public Transform handsBase ;
	public Camera gunCam ;

	//handle the lungs to Gun and HUD
	public Texture2D lungsFrame, lungsFrameInactiv, lungsBar ;
	/// <summary>
	/// The lungs HUD is drawn until this time, which is pushed two seconds ahead whenever air is
	/// not full.
	/// </summary>
	public float lungsTimer ;
	private float air = 1;
	/// <summary>
	/// Set once air runs out; it blocks breath-holding and shooting until air climbs back to
	/// exactly 1.
	/// </summary>
	private bool breathing ;

	//local variables
	private GameObject currentGun ;

	//quaternion and vector3 stuffs
	private Vector2 handAdjustment ;
	private Vector2 mouseHandAdjustment ;
	private Vector2 joyHandAdjustment ;
	private Vector2 handAdjustmentLerp ;

	//wiggle adjustments in various axes
	private Vector3 wiggle ; 
	private Vector3 wiggled ;
	public float wiggleMultiply = 1 ;
	private Vector3 wiggleWeight ;
	private Vector3 wiggleWeightRaw ;
	private float wiggleTime ;
	private float lastTime ;
	private float wiggleClock ;

	//gun's various data
	private Gun gunController ;
	private bool reloading ;

	//local variable of gun wiggling
	private Vector2 rndAdjustment = Vector2.zero ;
	private float wigglePercent = 1;
	
	// Use this for initialization
	public void Start () {
		
		//draw the first gun
		DrawGun();

		//set the transforms to the default
		transform.rotation = holsterTransform.rotation ;
		transform.position = holsterTransform.position ;
	}
	
	// Update is called once per frame
	public void Update () {
		if(PlayerControl.okayToWork) Run() ;
		
	}

	public void Run () {
		// The reload ends when DE_RELOAD stops playing; refilling ammo to 12 is what lets Gun
		// leave its own reloading state.
		if(reloading){
			PlayerControl.aiming = false ;
			PlayerControl.walked = true ;
			if(!hands.animation.isPlaying){
				reloading = false ;
				gunController.ammo = 12 ;
			}
		}
		if(gunController.ammo == 0 && !reloading){
			reloading = true ;
			gunController.reloading = true ;
			hands.animation.Play("DE_RELOAD") ;
		}

		
		if( PlayerControl.walked ){
			
			//wigglize for Randomness! (expensive!)
			var wig = GetWiggle( 0.5f , 5 , 4 , 1 );
			rndAdjustment.x = wig.x ;
			rndAdjustment.y = wig.y ;

			gunCam.fov = Mathf.Lerp(gunCam.fov , 60 , Time.deltaTime*10);

			wigglePercent = 0 ;
			gunController.shoot = false ;
			// This resets the aim target to a neutral 15-degree pitch; the aim branch keeps that
			// target until aiming overwrites it.
			handAdjustment = Vector2.zero + Vector2.right*15 ;

			handsBase.localRotation = Quaternion.Slerp( handsBase.localRotation , Quaternion.Euler(Vector3.zero + Vector3.right*15) , Time.deltaTime*3 );
			transform.position = Vector3.Lerp(transform.position , holsterTransform.position , Time.deltaTime*4 );
			transform.rotation = Quaternion.Slerp(transform.rotation , holsterTransform.rotation , Time.deltaTime*4) ;

		}

		else {

			//pretty much if they are holding the button down
			if(Input.GetButton("Jump")){
				if(air > 0){
					if(!breathing){
						// Holding Jump with air left brings sway to zero within a second and
						// drains a full breath in 15 seconds.
						wigglePercent = Mathf.MoveTowards(wigglePercent , 0 , Time.deltaTime);

						air = Mathf.MoveTowards( air, 0, Time.deltaTime/15 ) ;
					}
				}
			}
			
			wiggleMultiply = Mathf.MoveTowards(wiggleMultiply , 1 , Time.deltaTime/1.5f)	;
			
			if( Input.GetButtonDown("Fire1") ){
				// Each shot costs 0.1 air and is refused while air is empty or recovering.
				if(air > 0){
					if(!breathing){
						air -= 0.1f ;
						gunController.shoot = true ;
						hands.animation.Stop();
						hands.animation.Play("DE_SHOOT");
						PlayerControl.recoilAdd += 0.4f ;
					}
				}
			}

			else gunController.shoot = false ;


			wiggle = GetWiggle( 0.5f , 5 , 4 , wigglePercent * wiggleMultiply );

			transform.position = Vector3.Lerp(transform.position , aimTransform.position , Time.deltaTime*6 );
			transform.rotation = Quaternion.Slerp(transform.rotation , aimTransform.rotation , Time.deltaTime*6);
			if(PlayerControl.aiming){
				mouseHandAdjustment.x -= Input.GetAxis("Mouse Y")/2 ;
				mouseHandAdjustment.y += Input.GetAxis("Mouse X")/2 ;

				// Mouse offsets build up by half the axis value per frame and are each capped at
				// ±15 degrees.
				mouseHandAdjustment.x = Mathf.Clamp( mouseHandAdjustment.x , -15 , 15)  ;
				mouseHandAdjustment.y = Mathf.Clamp( mouseHandAdjustment.y , -15 , 15)  ;

				

				//detect joysticks for use of rotation
				 var joyNames = Input.GetJoystickNames() ;
				 if(joyNames.Length > 0){
					//yaw and pitch only!
					joyHandAdjustment.x = -Input.GetAxisRaw("Joy Y")*15 ;
					joyHandAdjustment.y = Input.GetAxisRaw("Joy Z")*15 ;
				 }
				 else joyHandAdjustment = Vector2.zero ;


				if(Input.GetKeyDown("c")) mouseHandAdjustment = Vector2.zero ;


				handAdjustment = joyHandAdjustment + mouseHandAdjustment ;

				// The combined offset is clamped to ±15, then the pitch gets the base 15 degrees
				// plus sway. For example, a total x of -20 clamps to -15 and gives a pitch of 0
				// plus sway.
				handAdjustment.x = Mathf.Clamp( handAdjustment.x , -15 , 15 ) + 15 + rndAdjustment.x;
				handAdjustment.y = Mathf.Clamp( handAdjustment.y , -15 , 15 ) + rndAdjustment.y;

				
				//additionally subtract from wiggleMultiply to lessen sway
				wiggleMultiply -= ( Mathf.Abs(PlayerControl.xAxIn) + Mathf.Abs(PlayerControl.yAxIn) + Mathf.Abs(PlayerControl.zAxIn) ) / 3 * PlayerPrefs.GetFloat("Sensitivity")/5;
			}

			wiggleMultiply = Mathf.Clamp01(wiggleMultiply) ;

			// The hands ease toward the target at five times the frame time, which smooths sudden
			// jumps in input.
			handAdjustmentLerp = Vector2.Lerp(handAdjustmentLerp , handAdjustment , Time.deltaTime*5);

			//movement the hands
			handsBase.localEulerAngles = new Vector3( handAdjustmentLerp.x , handAdjustmentLerp.y , 0 ) + wiggle/1.5f;



			
		}

		if(air <= 0) breathing = true ;

		else if(air == 1) breathing = false ;

		if(air != 1) lungsTimer = Time.time + 2 ;

		// When breath isn't held, air refills at half a unit per second, so an empty breath
		// recovers in two seconds, and sway returns to full within one second.
		if(!Input.GetButton("Jump") || breathing || PlayerControl.walked  ){
			wigglePercent = Mathf.MoveTowards(wigglePercent , 1 , Time.deltaTime) ;
			air = Mathf.MoveTowards( air, 1, Time.deltaTime/2 ) ;
		}
		
	}

	/// <summary>
	/// Returns a smoothed sway vector: the sine of an accumulated phase, scaled per axis by random
	/// weights that are re-picked every rate seconds and drifted toward, times radius. weight
	/// scales both how fast the phase advances and how fast the result follows, so a weight of 0
	/// freezes the sway where it is.
	/// </summary>
	public Vector3 GetWiggle(float speed, float radius, float rate, float weight) {
	    //chest expansion and contraction [obsolete!]
	    wiggleTime += (Time.time - lastTime)*weight ;

	    lastTime = Time.time ;

	    // Once the phase passes 360 degrees it is wrapped back by 2π, which keeps the sine
	    // argument small.
	    if(Mathf.Rad2Deg*wiggleTime > 360) wiggleTime -= 2*Mathf.PI ;
		
		var xWiggle = Mathf.Sin( wiggleTime*speed ) ;

		//randomize the wiggle point
		var xRnd = Random.Range(100.0f, -100.0f);
		var yRnd = Random.Range(100.0f, -100.0f);
		var zRnd = Random.Range(100.0f, -100.0f);

		if( wiggleClock < Time.time){
			wiggleWeightRaw = new Vector3( xRnd/100 , yRnd/100 , zRnd/100) ;
			wiggleClock = Time.time + rate ;
		}

		wiggleWeight.x = Mathf.MoveTowards( wiggleWeight.x , wiggleWeightRaw.x , Time.deltaTime/2.0f ) ;
		wiggleWeight.y = Mathf.MoveTowards( wiggleWeight.y , wiggleWeightRaw.y , Time.deltaTime/2.0f ) ;
		// The z weight is held at zero, so the sway never rolls the hands.
		wiggleWeight.z = 0 ;

		wiggled = Vector3.Lerp(wiggled, xWiggle*wiggleWeight*radius , Time.deltaTime*speed*weight );

		return(wiggled) ;
	}

	/// <summary>
	/// Replaces the held gun with an instance of guns[gunIndex] under gunParent and caches its Gun
	/// component for Run; an index past the end is clamped to the last entry.
	/// </summary>
	public void DrawGun () {
		
		//find if a current gun exists, then destroy it
		if(currentGun) Destroy(currentGun) ;

		//play the gun-draw animation
		hands.animation.Play("DE_DRAW");

		//guarantees that the gunIndex will not excess from the list
		if(gunIndex >= guns.Count)gunIndex = guns.Count - 1 ;

		//instatiate the new gun
		currentGun = Instantiate( guns[gunIndex] , gunParent.position , gunParent.rotation ) as GameObject ;

		gunController = currentGun.GetComponent<Gun>() ;

		//set the parent to the new gun
		currentGun.transform.parent = gunParent ;
		
	}

	public void OnGUI () {
	if(lungsTimer > Time.time && PlayerControl.okayToWork){
		GUI.BeginGroup(new Rect(Screen.width/2 - 92, 10, 185, 147));
		if(breathing) GUI.DrawTexture( new Rect( 0 , 0 , 185 , 147) , lungsFrameInactiv ) ;
		else GUI.DrawTexture( new Rect( 0 , 0 , 185 , 147) , lungsFrame ) ;

		// The inner group clips the bar to the bottom air fraction. For example, air 0.25 makes a
		// group that starts 110.25 pixels down and is 36.75 high, and the bar is drawn at -110.25
		// inside it so that it lines up with the frame.
		GUI.BeginGroup(new Rect( 0 , 147*(1-air) , 185 , 147*air));

		GUI.DrawTexture( new Rect( 0,  -147 * (1-air) , 185 , 147) , lungsBar) ;


		GUI.EndGroup();

		GUI.EndGroup();
	}
		
	}

}
