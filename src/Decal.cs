using UnityEngine;

[System.Serializable]
public class Decal : MonoBehaviour {
	

	public void Start () {


		// Random spin around the surface normal so repeated marks do not look identical.
		var rnd = Random.Range(-90,90);

		var rotation = transform.localEulerAngles ;
		rotation.y = rnd ;

		transform.localEulerAngles = rotation ;

	}
	public void Update () {

		// Called every frame, which reschedules the destroy each time.
		Destroy( gameObject , 40);
		
	}
}
