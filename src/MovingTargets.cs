/*
 * Slides the object along a sine cycle between points a and b. A linked button's state drives
 * move, and weight eases in over eight seconds and out over two, so motion starts and stops
 * gradually.
 */
using UnityEngine;

[System.Serializable]
public class movingTargets : MonoBehaviour {

	public Transform a ;
	public Transform b ;

	public float speed = 1;
	public bool move ;
	public float weight = 0;
	private Vector3 pos ;

	public ToggleButton button;

	public void Start () {
		pos = transform.position;
	}

	// Update is called once per frame
	public void Update () {

		if(button) move = button.state ;

		if(move) weight = Mathf.MoveTowards(weight , 1 , Time.deltaTime/8);
		else weight = Mathf.MoveTowards(weight , 0 , Time.deltaTime/2);

		pos = Vector3.Lerp( a.position , b.position , ( Mathf.Sin(Time.time*speed) + 1 )/2 );
		transform.position = Vector3.Lerp( transform.position , pos , Time.deltaTime*100*weight );

	}
}
