    /*
     * Groups cameras that are switched on and off together; PlayerControl.SwitchToCamera picks
     * which group is active. An empty list makes both calls do nothing.
     */
    using UnityEngine;
    using System.Collections.Generic;
    
    [System.Serializable]
    public class TargetArea {
        public List<Camera> targetCameras;
        
        public TargetArea() {
            this.targetCameras = new List<Camera>();
        }
        
        public virtual void Activate() {
            for (int i = 0; i < this.targetCameras.Count; i++) {
                this.targetCameras[i].enabled = true;
            }
        }
        
        public virtual void Deactivate() {
            for (int i = 0; i < this.targetCameras.Count; i++) {
                this.targetCameras[i].enabled = false;
            }
        }
    }
