    /*
     * Holds an integer hit-point value kept within min..max. Damage and Heal only move it in their
     * own direction, and callers such as Bomb watch for it reaching exactly zero.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class Health : MonoBehaviour {
        public int max;
        public int min;
        public int current;
        
        public bool crash = false;
        
        public int layer;
        
        public Health() {
            this.max = 100;
            this.current = 100;
            this.layer = 1;
        }
        
        /// <summary>
        /// Abs makes a negative amount still subtract. With current 5, Damage(10) gives -5, which
        /// clamps to min.
        /// </summary>
        public virtual void Damage(int amount) {
            this.current -= Mathf.Abs(amount);
            // Bomb and DestructibleObject test for exactly 0, which this clamp lands on when min
            // is left at its default of 0.
            this.current = Mathf.Clamp(this.current, min, max);
        }
        
        public virtual void Heal(int amount) {
            // With max 100 and current 95, Heal(20) gives 115, which clamps back to 100.
            this.current += Mathf.Abs(amount);
            this.current = Mathf.Clamp(this.current, min, max);
        }
    }
