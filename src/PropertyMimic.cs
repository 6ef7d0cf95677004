    /*
     * Makes this object copy another object's renderer visibility, main texture and local scale.
     * It copies once in Start so the first frame already matches, then again on every Update.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class PropertyMimic : MonoBehaviour {
        public GameObject obj;
        
        public virtual void Start() {
            this.Mimic();
        }
        
        public virtual void Update() {
            this.Mimic();
        }
        
        public virtual void Mimic() {
            this.gameObject.renderer.enabled = this.obj.renderer.enabled;
            this.gameObject.renderer.material.mainTexture = this.obj.renderer.material.mainTexture;
            this.transform.localScale = this.obj.transform.localScale;
        }
    }
