// Stand-in for the Unity engine: the object model (Object, GameObject, Component, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {

	internal string objectName ;
	internal bool destroyed ;

	public virtual string name { get { return objectName ; } set { objectName = value ; } }

	public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed ; }

	// Carried out at the end of the frame in which it is due; a later call never postpones it.
	public static void Destroy(Object obj, float t = 0) {
		float due = Time.time + t ;
		if(!Engine.dueDestroys.TryGetValue(obj, out var was) || due < was) Engine.dueDestroys[obj] = due ;
	}

	// Copies the hierarchy; fields of the copied scripts that point into it are pointed at the copies.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object>() ;
		var source = original is Component c ? c.gameObject : (GameObject)original ;
		var copy = Copy(source, null, map) ;
		copy.name = source.name + "(Clone)" ;
		copy.transform.position = position ;
		copy.transform.rotation = rotation ;
		foreach(var made in map.Values){
			if(!(made is Component k) || made is Transform) continue ;
			for(var t = k.GetType(); t != typeof(Object); t = t.BaseType){
				foreach(var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(f.GetValue(k) is Object o && map.TryGetValue(o, out var to)) f.SetValue(k, to) ;
				}
			}
		}
		return original is Component ? map[original] : copy ;
	}

	static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
		var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer } ;
		map[source] = copy ;
		map[source.transform] = copy.transform ;
		copy.transform.Attach(parent) ;
		copy.transform.localPosition = source.transform.localPosition ;
		copy.transform.localRotation = source.transform.localRotation ;
		copy.transform.localScale = source.transform.localScale ;
		foreach(var c in source.components){
			if(c is Transform) continue ;
			// This is a shallow copy: private fields come along, and lists, arrays and other
			// shared references stay shared with the original unless Copied parts them. Unity
			// instead gives the copy its own serialized lists and arrays and resets non-serialized
			// fields.
			var k = (Component)c.MemberwiseClone() ;
			k.started = false ;
			k.Copied() ;
			copy.components.Add(k) ;
			map[c] = k ;
		}
		foreach(Transform child in source.transform) Copy(child.gameObject, copy.transform, map) ;
		return copy ;
	}
}

public class GameObject : Object {

	public string tag = "Untagged" ;
	public int layer ;
	// A prefab takes no part in the frame, physics or Find; only its copies do.
	public bool prefab ;
	public Transform transform ;
	internal List<Component> components = new List<Component>() ;

	public GameObject(string name) {
		this.name = name ;
		transform = AddComponent<Transform>() ;
		Engine.objects.Add(this) ;
	}

	internal bool live { get { return !destroyed && !transform.root.gameObject.prefab ; } }

	public T AddComponent<T>() where T : Component, new() {
		// No Awake or OnEnable is called on the new component, unlike Unity, which runs them as
		// the component is added.
		var c = new T() ;
		c.gameObject = this ;
		components.Add(c) ;
		return c ;
	}

	public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed) ; }

	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)) ; }

	public Renderer renderer { get { return GetComponent<Renderer>() ; } }

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>() ; } }

	/// <summary>
	/// A name that contains '/' is matched whole, not as a hierarchy path as Unity's Find does.
	/// </summary>
	public static GameObject Find(string name) { return Engine.objects.Find(o => o.live && o.name == name) ; }

	public void SendMessage(string methodName) {
		// A method that no component has is silently skipped, unlike Unity, whose default
		// SendMessage requires a receiver and logs an error.
		foreach(var c in components.ToArray()) Engine.Call(c, methodName) ;
	}
}

public class Component : Object {

	public GameObject gameObject ;
	internal bool started ;

	public override string name { get { return gameObject.name ; } set { gameObject.name = value ; } }

	public Transform transform { get { return gameObject.transform ; } }

	public string tag { get { return gameObject.tag ; } }

	public Component GetComponent(Type type) { return gameObject.GetComponent(type) ; }

	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>() ; }

	public Animation animation { get { return GetComponent<Animation>() ; } }

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>() ; } }

	public Renderer renderer { get { return GetComponent<Renderer>() ; } }

	public AudioSource audio { get { return GetComponent<AudioSource>() ; } }

	// Called on a copy made by Instantiate, to part it from what it shares with the original.
	internal virtual void Copied() { }
}

public class Behaviour : Component {

	public bool enabled = true ;
}

public class MonoBehaviour : Behaviour {

	// Runs to the first yield at once, then resumes once a frame until it ends or its script is destroyed.
	public void StartCoroutine(IEnumerator routine) {
		if(routine.MoveNext()) Engine.coroutines.Add((this, routine)) ;
	}
}

public enum Space { World, Self }

public class Transform : Component, IEnumerable {

	public Vector3 localPosition ;
	public Quaternion localRotation = Quaternion.identity ;
	public Vector3 localScale = Vector3.one ;
	Transform parentTransform ;
	internal List<Transform> children = new List<Transform>() ;

	public Vector3 position {
		get {
			if(parentTransform == null) return localPosition ;
			return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition) ;
		}
		set {
			if(parentTransform == null) localPosition = value ;
			else {
				var p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) ;
				var s = parentTransform.lossyScale ;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z) ;
			}
		}
	}

	public Quaternion rotation {
		get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation ; }
		set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value ; }
	}

	internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale) ; } }

	public Vector3 localEulerAngles {
		get { return localRotation.eulerAngles ; }
		set { localRotation = Quaternion.Euler(value) ; }
	}

	// Setting the parent keeps the world position and rotation.
	public Transform parent {
		get { return parentTransform ; }
		set {
			var p = position ;
			var r = rotation ;
			Attach(value) ;
			position = p ;
			rotation = r ;
		}
	}

	internal void Attach(Transform to) {
		parentTransform?.children.Remove(this) ;
		parentTransform = to ;
		to?.children.Add(this) ;
	}

	internal Transform root { get { return parentTransform == null ? this : parentTransform.root ; } }

	public Vector3 forward { get { return rotation * Vector3.forward ; } }

	public Vector3 TransformDirection(Vector3 direction) { return rotation * direction ; }

	public void Rotate(Vector3 eulerAngles, Space relativeTo) {
		if(relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulerAngles) ;
		else rotation = Quaternion.Euler(eulerAngles) * rotation ;
	}

	public Transform FindChild(string name) { return children.Find(c => c.name == name && !c.destroyed) ; }

	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator() ; }
}
