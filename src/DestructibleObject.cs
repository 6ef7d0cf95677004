    /*
     * Swaps the object for its shattered replacement, at the same position and rotation, on the
     * first frame its Health reads exactly zero.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class DestructibleObject : MonoBehaviour {
        public GameObject shatter;
        
        private Health health;
        
        public virtual void Start() {
            this.health = (Health)this.gameObject.GetComponent(typeof(Health));
        }
        
        public virtual void Update() {
            if(this.health.current == 0) {
                Instantiate(shatter, this.transform.position, this.transform.rotation);
                Destroy(this.gameObject);
            }
        }
    }
