    /*
     * Button whose on/off material follows its state. Press only plays the press animation, and
     * StateChange flips the state and swaps the material.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class ToggleButton : MonoBehaviour {
        public bool state;
        
        public Material onMaterial;
        
        public Material offMaterial;
        
        public Renderer rndr;
        
        private float timer;
        
        public virtual void Start() {
            this.rndr.material = (this.state ? this.onMaterial : this.offMaterial);
        }
        
        public virtual void Update() {
            // While player input is blocked, the timer keeps moving 0.1 s ahead, so presses within
            // 0.1 s of control returning are ignored.
            if(!PlayerControl.okayToWork)
                this.timer = (Time.time + 0.1f);
        }
        
        public virtual void StateChange() {
            this.state = !this.state;
            this.rndr.material = (this.state ? this.onMaterial : this.offMaterial);
        }
        
        public virtual void Press() {
            if(this.timer < Time.time) {
                this.animation.Stop();
                this.animation.Play("Press_new");
            }
        }
    }
