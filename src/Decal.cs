/*
 * Turns each spawned decal to a random yaw at start and removes it forty seconds after its first
 * frame.
 */
using UnityEngine;

[System.Serializable]
public class Decal : MonoBehaviour {
	

	public void Start () {


		var rotation = transform.localEulerAngles ;
		rotation.y = Random.Range(-90,90) ;

		transform.localEulerAngles = rotation ;

	}
	public void Update () {

		Destroy( gameObject , 40);
		
	}
}
