    /*
     * Press-and-hold button. Each Press keeps it down for 0.05 s, so pressing on every held frame,
     * as PlayerControl does, keeps it down until about 0.05 s after release.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class RepeaterButton : MonoBehaviour {
        public bool state;
        
        private bool lastState;
        
        public Material onMaterial;
        
        public Material offMaterial;
        
        public Renderer rndr;
        
        private float timer;
        
        public virtual void Update() {
            if(this.state && this.timer < Time.time)
                this.state = false;
            // lastState makes each animation play only when the state changes, not on every frame.
            if(this.lastState != this.state) {
                this.lastState = this.state;
                this.animation.Stop();
                if(this.state)
                    this.animation.Play("ButtonDown");
                else
                    this.animation.Play("ButtonUp");
            }
        }
        
        public virtual void Press() {
            this.state = true;
            this.timer = (Time.time + 0.05f);
        }
    }
