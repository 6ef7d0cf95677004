/*
 * Spins the object about its local up axis at up to 8 degrees per second, easing over half a
 * second as the button toggles.
 */
using UnityEngine;

[System.Serializable]
public class Rotator : MonoBehaviour {

	public ToggleButton button ;
	private float weight = 0 ;
	
	// Update is called once per frame
	public void Update () {

		if(button.state) weight = Mathf.MoveTowards(weight, 1 , Time.deltaTime*2 ) ;
		else weight = Mathf.MoveTowards(weight, 0 , Time.deltaTime*2 ) ;

		transform.Rotate( Vector3.up * weight * Time.deltaTime * 8 , Space.Self );

	}
}
