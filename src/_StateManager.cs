/*
 * Keeps a static registry of named on/off flags: each StateManager adds its inspector entries at
 * Start and removes them on destroy. The static helpers test or set every flag, or set and read
 * flags by name. When names are duplicated, Set changes every match and Get returns the last one;
 * Get returns false for an unknown name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ToggleState {
	public string name ;
	public bool state = false;
	
}

[System.Serializable]
public class StateManager : MonoBehaviour {

	public ToggleState[] s ;
	[System.NonSerialized]
	public static List<ToggleState> states = new List<ToggleState>() ;
	
	public void Start () {
		foreach(ToggleState state in s){
			states.Add( state ) ;
		}
	}

	public void OnDestroy () {
		foreach(ToggleState state in s){
			states.Remove( state ) ;
		}
	}

	/// <summary>
	/// Returns true when the registry is empty, because nothing clears satisfied.
	/// </summary>
	public static bool IfAll( bool target ){
		bool satisfied = true ;

		for( var i = 0; i < states.Count; i++ ){
			if( states[i].state != target ) satisfied = false ;
		}

		return satisfied ;
	}

	public static void All( bool target ){
		for( var i = 0; i < states.Count; i++ ){
			states[i].state = target ;
		}
	}

	public static void Set( string nm , bool target ){
		for( var i = 0; i < states.Count; i++ ){
			if(states[i].name == nm) states[i].state = target ;
		}
	}

	public static bool Get( string nm ){
		bool value = false ;

		for( var i = 0; i < states.Count; i++ ){
			if(states[i].name == nm) value = states[i].state ;
		}

		return value ;
	}

}
