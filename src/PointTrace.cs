    /*
     * Spawns a copy of obj at start and moves it each frame to wherever the mouse ray from the
     * main camera hits a collider. On a miss it stays where it last was.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class PointTrace : MonoBehaviour {
        public GameObject obj;
        
        private Transform marker;
        
        public virtual void Start() {
            this.marker = ((GameObject)Instantiate(this.obj, this.transform.position, Quaternion.identity)).transform;
        }
        
        public virtual void Update() {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f));
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                this.marker.position = hit.point;
            }
        }
    }
