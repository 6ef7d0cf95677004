    /*
     * Draws the main menu and the in-game pause menu on a fixed 1280x720 canvas. menustate chooses
     * the main, level-select, options or instructions page. The static state flag says whether
     * anything is drawn. Once in game, that flag follows the "menu" entry in StateManager. Options
     * writes sensitivity and invert settings to PlayerPrefs, and PlayerControl reads them back
     * every frame.
     */
    using UnityEngine;
    
    [System.Serializable]
    public class menu : MonoBehaviour {
        public Texture2D bg;
        
        public Texture2D docs;
        
        public Texture2D bgInGame;
        
        public Texture2D pistol;
        
        public Texture2D title;
        
        public Texture2D menuContainer;
        
        public GUISkin gSKin;
        
        /// <summary>
        /// Static, so the value survives scene loads. PlayerControl sets it to true.
        /// </summary>
        [System.NonSerializedAttribute()]
        public static bool inGame = false;
        
        private float scaleFactor;
        
        private int menustate;
        
        private int levelSelect;
        
        public LevelSelect[] levels;
        
        private Vector2 scrollPosition;
        
        [System.NonSerializedAttribute()]
        public static bool state = true;
        
        private float sensitivity;
        
        private int invertY;
        
        private bool invertbool;
        
        /// <summary>
        /// invertY starts at 1 (not inverted) until Start reads the saved setting.
        /// </summary>
        public menu() {
            this.scrollPosition = Vector2.zero;
            this.invertY = 1;
        }
        
        public virtual void Start() {
            this.scaleFactor = Screen.height * 1f / 720f;
            // A menu created after play has begun starts hidden rather than open.
            if(inGame)
                state = false;
            // Writes defaults only when no sensitivity has ever been saved, so the Get calls below
            // always find values.
            if(!PlayerPrefs.HasKey("Sensitivity")) {
                PlayerPrefs.SetFloat("Sensitivity", 2.5f);
                PlayerPrefs.SetInt("Invert", 1);
            }
            this.sensitivity = PlayerPrefs.GetFloat("Sensitivity");
            invertY = PlayerPrefs.GetInt("Invert");
            // The saved value is 1 or -1. Only -1 ticks the invert toggle.
            invertbool = invertY < 0;
        }
        
        public virtual void Update() {
            if(inGame) {
                this.bg = bgInGame;
                // Hands visibility to StateManager, which PlayerControl.LateUpdate toggles when
                // escape is pressed.
                state = StateManager.Get("menu");
            }
        }
        
        public virtual void OnGUI() {
            if(state) {
                GUI.skin = gSKin;
                // Scales the 1280x720 layout to the real screen. On 1920x1080 both axes scale by
                // 1.5, so every Rect below is in canvas pixels.
                GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1280f, Screen.height / 720f, 1f));
                GUI.DrawTexture(new Rect(0, 0, 1280, 720), this.bg, ScaleMode.StretchToFill);
                GUI.DrawTexture(new Rect(604, 304, 676, 416), this.pistol, ScaleMode.StretchToFill);
                if(this.menustate == 0) {
                    this.MainMenu();
                } else if(this.menustate == 1) {
                    this.Play();
                } else if(this.menustate == 2) {
                    this.Options();
                } else if(this.menustate == 3) {
                    this.Instructions();
                }
            }
        }
        
        public virtual void MainMenu() {
            // multi runs between 0 and 1 with time.
            float multi = (Mathf.Sin(Time.time) + 1) / 2;
            if(multi >= 0)
                if(this.title)
                    GUI.DrawTexture(new Rect((490 - (54 * multi / 2)), (40 - (20 * multi / 2)), (545 + (54 * multi)), (200 + (20 * multi))), this.title, ScaleMode.StretchToFill);
            if(GUI.Button(new Rect(150, 168, 338, 64), "Play")) {
                this.menustate = 1;
            }
            if(GUI.Button(new Rect(150, 247, 338, 64), "Options")) {
                this.menustate = 2;
            }
            if(GUI.Button(new Rect(150, 327, 338, 64), "Instructions")) {
                this.menustate = 3;
            }
            if(GUI.Button(new Rect(150, 406, 338, 64), "Quit")) {
                Application.Quit();
            }
        }
        
        public virtual void Options() {
            GUI.BeginGroup(new Rect(340, 145, 600, 460));
            GUI.DrawTexture(new Rect(0, 0, 600, 460), this.menuContainer, ScaleMode.StretchToFill);
            GUI.Label(new Rect(20, 50, 100, 20), "Sensitivity:");
            // The slider limits sensitivity to the range 1 to 4.
            sensitivity = GUI.HorizontalSlider(new Rect(20, 70, 160, 15), sensitivity, 1f, 4f);
            GUI.Label(new Rect(20, 90, 100, 20), "Invert Y-axis:");
            invertbool = GUI.Toggle(new Rect(100, 90, 100, 20), invertbool, string.Empty);
            GUI.Label(new Rect(20, 120, 100, 20), "Graphics:");
            GUI.Label(new Rect(20, 140, 100, 20), QualitySettings.names[QualitySettings.GetQualityLevel()]);
            if(GUI.Button(new Rect(90, 130, 20, 20), "-")) {
                // Passing true also applies the changes that are expensive to make.
                QualitySettings.DecreaseLevel(true);
            }
            if(GUI.Button(new Rect(120, 130, 20, 20), "+")) {
                QualitySettings.IncreaseLevel(true);
            }
            // Saved on every GUI pass, so PlayerControl sees a change on its next Update.
            PlayerPrefs.SetFloat("Sensitivity", sensitivity);
            // A checked toggle gives -1 (inverted), unchecked gives 1.
            PlayerPrefs.SetInt("Invert", invertbool ? -1 : 1);
            GUI.EndGroup();
            if(GUI.Button(new Rect(340, 620, 338, 64), "Back")) {
                this.menustate = 0;
            }
        }
        
        public virtual void Instructions() {
            GUI.BeginGroup(new Rect(340, 145, 600, 460));
            GUI.DrawTexture(new Rect(0, 0, 600, 460), this.menuContainer, ScaleMode.StretchToFill);
            // Shows a 430-pixel-tall window onto the 1916-pixel-tall instructions image.
            this.scrollPosition = GUI.BeginScrollView(new Rect(0, 15, 590, 430), this.scrollPosition, new Rect(0, 0, 450, 1916));
            GUI.DrawTexture(new Rect(50, 0, 500, 1916), this.docs, ScaleMode.StretchToFill);
            GUI.EndScrollView();
            GUI.EndGroup();
            if(GUI.Button(new Rect(340, 620, 338, 64), "Back")) {
                this.menustate = 0;
            }
        }
        
        public virtual void Play() {
            if(GUI.Button(new Rect(150, 406, 338, 64), "Back")) {
                this.menustate = 0;
            }
            // Tiles are 275 wide and placed 283 apart, leaving an 8-pixel gap. Tile 2 starts at x
            // = 716.
            for (int i = 0; i < this.levels.Length; i++) {
                this.levels[i].Render((283 * i) + 150, 166, 275, 225, (this.levelSelect == i));
                // A click inside a tile selects it. levelSelect starts at 0, so the first level is
                // chosen until another is clicked.
                if(new Rect((283 * i) + 150, 166, 275, 225).Contains(Event.current.mousePosition) && Input.GetMouseButtonDown(0))
                    this.levelSelect = i;
            }
            if(GUI.Button(new Rect(498, 406, 338, 64), "Play")) {
                // Loads the scene whose build index is stored in the selected entry.
                Application.LoadLevel(levels[levelSelect].id);
            }
        }
    }
