    /*
     * Keeps its own rigidbody fixed until enough of the listed supporting bodies stop being
     * kinematic. Bomb makes the bodies it pushes non-kinematic. The object then drops and tumbles,
     * once.
     */
    using UnityEngine;
    using System.Collections.Generic;
    
    [System.Serializable]
    public class ObjectEndurance : MonoBehaviour {
        public int minObjects;
        
        public List<Rigidbody> objects;
        
        private bool stop;
        
        public ObjectEndurance() {
            this.minObjects = 3;
            this.objects = new List<Rigidbody>();
        }
        
        public virtual void FixedUpdate() {
            if(!this.stop) {
                int num = 0;
                // Destroyed bodies fail the Unity null test and are not counted.
                foreach(Rigidbody body in objects) {
                    if(body && body.isKinematic)
                        num ++;
                }
                // With minObjects 3 and five kinematic supports, knocking two loose leaves 3,
                // which releases the object.
                if(num <= this.minObjects) {
                    // stop makes the release happen once and ends the per-step counting.
                    this.stop = true;
                    this.rigidbody.isKinematic = false;
                    this.rigidbody.AddForce((-Vector3.up / 10f), ForceMode.Acceleration);
                    this.rigidbody.AddTorque(new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10)), ForceMode.Impulse);
                }
            }
        }
    }
