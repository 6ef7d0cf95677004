    /*
     * Drives an "open" animation by hand. openTime is a countdown that other code keeps refilling,
     * and openWeight eases toward fully open while openTime is above zero and back toward closed
     * once it runs out.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class AmmoBox : MonoBehaviour {
        public float openTime;
        
        public float openWeight;
        
        private Animator animator;
        
        public virtual void Start() {
            this.animator = (Animator)this.gameObject.GetComponent(typeof(Animator));
        }
        
        /// <summary>
        /// openWeight moves at most 1 per second. Starting from closed, the box is fully open after
        /// one second of continuous refills and fully closed again one second after they stop.
        /// </summary>
        public virtual void Update() {
            if(openTime > 0)
                openWeight = Mathf.MoveTowards(openWeight, 1f, Time.deltaTime);
            else
                openWeight = Mathf.MoveTowards(openWeight, 0f, Time.deltaTime);
            this.animation["open"].normalizedTime = openWeight;
            // openTime falls by elapsed time each frame. After a refill to 0.5 the box keeps
            // opening for half a second.
            openTime = Mathf.MoveTowards(openTime, 0f, Time.deltaTime);
        }
    }
