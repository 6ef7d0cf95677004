    /*
     * Once its Health falls to zero, turns its object into an explosion: it knocks away or
     * destroys nearby rigidbodies, damages every nearby Health, spawns an effect and a sound, and
     * removes itself. The exploded flag makes sure this happens only once.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class Bomb : MonoBehaviour {
        public GameObject explosion;
        
        public AudioClip sound;
        
        private Health health;
        
        private bool exploded = false;
        
        public virtual void Start() {
            this.health = (Health)this.gameObject.GetComponent(typeof(Health));
        }
        
        public virtual void Update() {
            if(this.health.current == 0 && !this.exploded) {
                this.exploded = true;
                // Covers every collider within 5 units of the bomb.
                Collider[] colliders = Physics.OverlapSphere(this.transform.position, 5f);
                foreach( Collider col in colliders ) {
                    // The else belongs to the inner Random test. Tagged "Player" objects and
                    // bodies without a rigidbody are never destroyed or pushed.
                    if(col.rigidbody && col.tag != "Player")
                        if(Random.Range(1, 3) == 1)
                            Destroy(col.gameObject);
                        else {
                            col.rigidbody.isKinematic = false;
                            // The impulse shrinks linearly with distance: 100 at the centre, 60 at
                            // 2 units, 0 at the 5-unit edge.
                            col.rigidbody.AddForce(Vector3.Normalize((col.transform.position - this.transform.position)) * (100 - (Vector3.Distance(this.transform.position, col.transform.position) * 20)), ForceMode.Impulse);
                            // The spin follows the same falloff at a fifth of the strength: 20 at
                            // the centre, 12 at 2 units, 0 at 5.
                            col.rigidbody.AddTorque(Vector3.Normalize((col.transform.position - this.transform.position)) * (20 - (Vector3.Distance(this.transform.position, col.transform.position) * 4)), ForceMode.Impulse);
                        }
                    // This damage test sits outside the rigidbody branch, so any Health in range
                    // loses 10, players included.
                    if(col.gameObject.GetComponent(typeof(Health)))
                        ((Health)col.gameObject.GetComponent(typeof(Health))).Damage(10);
                }
                Instantiate(this.explosion, this.transform.position, Quaternion.identity);
                AudioSource.PlayClipAtPoint(this.sound, this.transform.position, 1f);
                Destroy(this.gameObject);
            }
        }
    }
