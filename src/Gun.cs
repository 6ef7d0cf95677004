/*
 * Fires one gun in response to flags other scripts set. While reloading it plays the reload
 * animation and waits for ammo to be refilled elsewhere. Otherwise a raised shoot flag spends a
 * round, flashes the light and muzzle, plays the sound, and raycasts to push rigidbodies, damage
 * Health components and leave a decal parented to the hit object. LateUpdate pins the gun to its
 * parent's origin.
 */
using UnityEngine;

[System.Serializable]
public class Gun : MonoBehaviour {

	public float muzzleTimer = -1f ;
	public Transform muzzleFlash ;
	
	public bool shoot ;

	public AudioClip shootSound ;
	
	public Light lightEffect ;

	public int ammo = 12;
	public bool reloading ;

	public Transform shootDir ;
	public GameObject decal ;

	public Texture2D ammoMonitor ;
	
	public void Update () {

		if(reloading){
			//if the gun is out of ammo.
			if(ammo == 0 && ! animation.isPlaying) animation.Play("reload") ;
			//break out of the reloading once ammo is loaded. This is done in the animation
			else if( ammo > 0 ) reloading = false ;
		}

		else {

			//if shot is initiated
			if(shoot){
				ammo-- ;
				lightEffect.enabled = true ;
				lightEffect.range = 7 ;
				AudioSource.PlayClipAtPoint(shootSound , transform.position);
				var temp = muzzleFlash.localEulerAngles;
				temp.y = Random.Range(0,360) ;
				muzzleFlash.localEulerAngles = temp;
				
				muzzleTimer = Time.time + 0.05f ;
				animation.Stop();
				animation.Play("shoot");

				//the raycast layermask, 8 and 10 for player and residue layers, - over bit makes it selective exclusivity instead of inclusivity
				var layerMask = -1 - (1 << 8 | 1 << 10) ;
				RaycastHit hit ;
				if(Physics.Raycast( shootDir.position , shootDir.forward , out hit , Mathf.Infinity , layerMask )){

					if(hit.transform.rigidbody){
						if(hit.transform.tag == "Detatchable") hit.transform.rigidbody.isKinematic = false ;
						hit.transform.rigidbody.AddForceAtPosition( Vector3.Normalize( -hit.normal + shootDir.forward) * 20 , hit.point , ForceMode.Impulse ) ;
					}

					if(hit.transform.gameObject.GetComponent<Health>()) hit.transform.gameObject.GetComponent<Health>().Damage(1) ;
									
					// The decal is lifted one fiftieth of a unit along the surface normal and its
					// up axis is turned to the normal, so it sits flush on the hit face.
					GameObject decalObject = Instantiate( decal , hit.point + hit.normal/50 , Quaternion.FromToRotation( Vector3.up , hit.normal ) ) as GameObject;
					decalObject.transform.parent = hit.transform ;
				}
				
			}

			audio.pitch = Time.timeScale ;
		}

		muzzleFlash.renderer.enabled = ( muzzleTimer > Time.time ) ;

		// The range shrinks by 50 units per second, so the 7-unit flash fades in 0.14 s, after
		// which the next line switches the light off.
		if(lightEffect.enabled) lightEffect.range = Mathf.MoveTowards( lightEffect.range, 0, Time.deltaTime*50) ;
		if( lightEffect.range == 0 ) lightEffect.enabled = false ;
		
	}

	public void LateUpdate(){

		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero ;
	}

	public void OnGUI(){
		// One 20x54 icon is drawn per round, 25 pixels apart, along the bottom of the screen.
		for(var i = 1; i <= ammo; i++) GUI.DrawTexture(new Rect( 25*i , Screen.height - 59 , 20 , 54 ),ammoMonitor) ;
	}

}
