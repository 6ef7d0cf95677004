// Stand-in for the Unity engine: box colliders, rays, overlap and plain rigid bodies (no gravity, no collisions).
using System.Linq;

namespace UnityEngine;

// An axis-aligned box centred on its transform's position, sized by its world scale.
public class Collider : Component {

	internal Vector3 min { get { return transform.position - Half() ; } }

	internal Vector3 max { get { return transform.position + Half() ; } }

	Vector3 Half() {
		var s = transform.lossyScale ;
		return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) / 2 ;
	}
}

public struct RaycastHit {

	public Vector3 point, normal ;
	public float distance ;
	public Transform transform ;
}

public enum ForceMode { Impulse, Acceleration }

// Mass 1: an impulse changes the velocity by the force; an acceleration by the force times deltaTime.
public class Rigidbody : Component {

	public bool isKinematic ;
	public Vector3 velocity, angularVelocity ;

	public void AddForce(Vector3 force, ForceMode mode) {
		if(!isKinematic) velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime ;
	}

	public void AddTorque(Vector3 torque, ForceMode mode) {
		if(!isKinematic) angularVelocity += mode == ForceMode.Impulse ? torque : torque * Time.deltaTime ;
	}

	public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
		AddForce(force, mode) ;
		AddTorque(Vector3.Cross(position - transform.position, force), mode) ;
	}
}

public static class Physics {

	// The nearest hit within the distance among live colliders whose layer is in the mask; a ray
	// that starts inside a box does not hit it.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
		hitInfo = default ;
		var d = direction.normalized ;
		float best = maxDistance ;
		foreach(var c in Engine.Live<Collider>()){
			if((layerMask & 1 << c.gameObject.layer) == 0) continue ;
			Vector3 min = c.min, max = c.max ;
			float near = float.NegativeInfinity, far = float.PositiveInfinity ;
			int axis = 0 ;
			for(var i = 0; i < 3; i++){
				if(Mathf.Abs(d[i]) < 1e-7f){
					if(origin[i] < min[i] || origin[i] > max[i]) far = -1 ;
					continue ;
				}
				float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i] ;
				if(t1 > t2) (t1, t2) = (t2, t1) ;
				if(t1 > near){ near = t1 ; axis = i ; }
				far = System.Math.Min(far, t2) ;
			}
			if(near > far || near <= 0 || near > best) continue ;
			best = near ;
			var normal = Vector3.zero ;
			normal[axis] = d[axis] > 0 ? -1 : 1 ;
			hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, transform = c.transform } ;
		}
		return hitInfo.transform != null ;
	}

	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
		return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, -1) ;
	}

	// Every live collider with a point within the radius of the position.
	public static Collider[] OverlapSphere(Vector3 position, float radius) {
		return Engine.Live<Collider>().Where(c => {
			Vector3 min = c.min, max = c.max ;
			var nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z)) ;
			return Vector3.Distance(nearest, position) <= radius ;
		}).ToArray() ;
	}
}
