    /*
     * Describes one selectable level: its name, the scene index to load, and a thumbnail with a
     * highlight overlay.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class LevelSelect {
        public string name;
        public int id;
        public Texture2D image;
        
        public Texture2D selectOverlay;
        
        /// <summary>
        /// Draws the thumbnail, and the overlay on top of it when state is true. It returns -1 in
        /// every case.
        /// </summary>
        public virtual int Render(float x, float y, float w, float h, bool state) {
            Rect rect = new Rect(x, y, w, h);
            GUI.DrawTexture(rect, image);
            if(state)
                GUI.DrawTexture(rect, selectOverlay);
            return -1;
        }
    }
