    /*
     * First-person controller. Each frame it turns mouse and joystick input into body yaw, pitch
     * of the "pov" child and weapon sway on its "fps" child, and sets walking velocity. It presses
     * buttons and opens ammo boxes under a short crosshair ray. A long ray picks which
     * TargetArea's cameras are on. Static fields publish input and aim state to other scripts:
     * ToggleButton checks okayToWork. Settings come from the PlayerPrefs keys written by
     * menu.Options.
     */
    using UnityEngine;

    [System.Serializable]
    public class PlayerControl : MonoBehaviour
    {
        /// <summary>
        /// Cleared by aiming and set again by moving. While false, sensitivity is forced to 1 and
        /// the crosshair and sway clamp are skipped.
        /// </summary>
        [System.NonSerializedAttribute()]
        public static bool walked = true;

        private float camPitch;

        private Vector3 walkVector;

        private Vector2 mouseVector;

        public Texture2D crosshair;

        private Transform pov;

        private Transform fps;

        public TargetArea[] targetAreas;

        private Vector3 idealFpsRotation;

        [System.NonSerializedAttribute()]
        public static bool walking;

        [System.NonSerializedAttribute()]
        public static bool aiming;

        [System.NonSerializedAttribute()]
        public static float recoilAdd;

        /// <summary>
        /// -1 means no TargetArea is active.
        /// </summary>
        private int cameraIndex = -1;

        [System.NonSerializedAttribute()]
        public static float xAxIn;

        [System.NonSerializedAttribute()]
        public static float yAxIn;

        [System.NonSerializedAttribute()]
        public static float zAxIn;

        [System.NonSerializedAttribute()]
        public static bool okayToWork;

        public Texture2D logo;

        private float sensitivity;

        private int invert;

        public virtual void Start()
        {
            // Needs a child named "pov" holding a child named "fps", or the later accesses fail.
            pov = this.transform.FindChild("pov");
            fps = pov.FindChild("fps");
            idealFpsRotation = Vector3.zero;
            // Parents the main camera to pov, so pitching pov pitches the view.
            Camera.main.transform.parent = pov;
            Camera.main.transform.localPosition = Vector3.zero;
            Camera.main.transform.localRotation = Quaternion.identity;
            StateManager.All(false);
        }

        public virtual void Update()
        {
            // Read every frame, so changes made in Options apply at once.
            sensitivity = PlayerPrefs.GetFloat("Sensitivity");
            invert = PlayerPrefs.GetInt("Invert");
            if(menu.inGame == false)
                menu.inGame = true;
            // Input only counts while StateManager reports every state as false, such as no menu
            // or dialog open.
            okayToWork = StateManager.IfAll(false);
            if(okayToWork) {
                // Joystick input is scaled to a third. invert is 1 or -1 and flips vertical look.
                yAxIn = (Input.GetAxis("Mouse Y") + (Input.GetAxisRaw("Joy Y") / 3f)) * invert;
                zAxIn = Input.GetAxis("Mouse X") + (Input.GetAxisRaw("Joy Z") / 3f);
                xAxIn = Input.GetAxis("Mouse X") + (Input.GetAxisRaw("Joy X") / 3f);
                Screen.lockCursor = true;
            }
            else {
                Screen.lockCursor = false;
                // Zeroed inputs stop all turning while the cursor is free.
                xAxIn = zAxIn = yAxIn = 0;
            }
            if(Input.GetButton("Fire2"))
                aiming = true;
            else
                aiming = false;
            // Holding "e" runs the game at 30% speed.
            if(Input.GetKey("e"))
                Time.timeScale = 0.3f;
            else
                Time.timeScale = 1f;
            walkVector = this.transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")));
            if(walkVector != Vector3.zero)
                walked = walking = true;
            else
                walking = false;
            // Moving cancels aiming.
            if(walking && aiming)
                aiming = false;
            // Horizontal speed is 5 units per second along the input direction. The current
            // vertical velocity is kept so gravity and falls still act.
            this.rigidbody.velocity = ((walkVector * 5f) + (Vector3.up * this.rigidbody.velocity.y));
            if(!aiming) {
                mouseVector = new Vector2(zAxIn, yAxIn);
                mouseVector.x = Mathf.Clamp(mouseVector.x, -1f, 1f);
                mouseVector.y = Mathf.Clamp(mouseVector.y, -1f, 1f);
                idealFpsRotation = (idealFpsRotation + new Vector3(mouseVector.y, -mouseVector.x, 0f));
                if(!walked)
                    sensitivity = 1;
                else if(okayToWork) {
                    RaycastHit crosshairHit;
                    // -257 is ~256, so both rays ignore layer 8 only.
                    int mask = -257;
                    if(Physics.Raycast(pov.position, Camera.main.transform.forward, out crosshairHit, 2f, mask)) {
                        // A toggle reacts to the press frame only, while a repeater is pressed on
                        // every held frame.
                        if(Input.GetButtonDown("Fire1") && crosshairHit.transform.gameObject.GetComponent(typeof(ToggleButton))) {
                            ToggleButton toggleButton = (ToggleButton)crosshairHit.transform.gameObject.GetComponent(typeof(ToggleButton));
                            toggleButton.Press();
                        }
                        if(Input.GetButton("Fire1") && crosshairHit.transform.gameObject.GetComponent(typeof(RepeaterButton))) {
                            RepeaterButton repeaterButton = (RepeaterButton)crosshairHit.transform.gameObject.GetComponent(typeof(RepeaterButton));
                            repeaterButton.Press();
                        }
                        if(crosshairHit.transform.gameObject.GetComponent(typeof(AmmoBox))) {
                            AmmoBox ammoBox = (AmmoBox)crosshairHit.transform.gameObject.GetComponent(typeof(AmmoBox));
                            // Refilling this every frame keeps the box opening while it is looked
                            // at. The box closes after the 0.5 s countdown runs out.
                            ammoBox.openTime = 0.5f;
                        }
                    }
                }
                this.transform.Rotate((Vector3.up * zAxIn) * sensitivity, Space.Self);
                camPitch -= yAxIn * sensitivity;
                if(walked) {
                    fps.localEulerAngles = idealFpsRotation;
                    Vector3 fpsAngles = fps.localEulerAngles;
                    // Limits each sway axis to 15 degrees either side, through ClampAngle's 0..360
                    // handling.
                    fpsAngles.x = ClampAngle(fps.localEulerAngles.x, 15f);
                    fps.localEulerAngles = fpsAngles;
                    fpsAngles = fps.localEulerAngles;
                    fpsAngles.y = ClampAngle(fps.localEulerAngles.y, 15f);
                    fps.localEulerAngles = fpsAngles;
                    fpsAngles = fps.localEulerAngles;
                    fpsAngles.z = ClampAngle(fps.localEulerAngles.z, 15f);
                    fps.localEulerAngles = fpsAngles;
                }
            }
            else {
                // Aiming clears walked and eases the sway back to rest at a rate of 5 per second.
                walked = false;
                fps.localRotation = Quaternion.Slerp(fps.localRotation, Quaternion.identity, Time.deltaTime * 5f);
            }
            idealFpsRotation = Vector3.Lerp(idealFpsRotation, Vector3.zero, Time.deltaTime * 5f);
            // Recoil pushes pitch upward. The clamp keeps the view within 70 degrees up or down.
            camPitch -= recoilAdd;
            camPitch = Mathf.Clamp(camPitch, -70f, 70f);
            Vector3 povAngles = pov.localEulerAngles;
            povAngles.x = camPitch;
            pov.localEulerAngles = povAngles;
            int layerMask = -257;
            RaycastHit hit;
            if(Physics.Raycast(pov.position, Camera.main.transform.forward, out hit, Mathf.Infinity, layerMask)) {
                // Objects on layer 10 must be named with an integer index into targetAreas.
                // Looking at anything else, or at nothing, turns every area off.
                if(hit.transform.gameObject.layer == 10)
                    SwitchToCamera(int.Parse(hit.transform.name));
                else
                    SwitchToCamera(-1);
            }
            else
                SwitchToCamera(-1);
            // Recoil fades at a rate of 15 per second of frame time.
            recoilAdd = Mathf.Lerp(recoilAdd, 0f, Time.deltaTime * 15f);
        }

        /// <summary>
        /// Maps 0..360 degrees to -180..180: 350 becomes -10, while 90 stays 90.
        /// </summary>
        public virtual float RemapAngle(float angle)
        {
            if(angle > 180)
                angle = (-1 * (360 - angle));
            return angle;
        }

        /// <summary>
        /// The old area is switched off before the new one is switched on. When the index repeats,
        /// as it does every frame, that area ends up enabled.
        /// </summary>
        public virtual void SwitchToCamera(int index)
        {
            if(this.cameraIndex >= 0)
                this.targetAreas[this.cameraIndex].Deactivate();
            if(index >= 0)
                this.targetAreas[index].Activate();
            this.cameraIndex = index;
        }

        /// <summary>
        /// Treats angles up to 180 as positive and the rest as negative. 30 clamps to 15, and 340
        /// (that is, -20) clamps to 345 (-15).
        /// </summary>
        public static float ClampAngle(float angle, float max)
        {
            if(angle <= 180)
                angle = Mathf.Clamp(angle, 0f, max);
            else
                angle = Mathf.Clamp(angle, (360 - max), 360f);
            return angle;
        }

        public virtual void OnGUI()
        {
            // The 8x8 crosshair is centred on screen and hidden while aiming or before the player
            // moves again.
            if(!aiming)
                if(walked) {
                    GUI.DrawTexture(new Rect((Screen.width / 2) - 4, (Screen.height / 2) - 4, 8, 8), this.crosshair, ScaleMode.StretchToFill);
                }
            GUI.DrawTexture(new Rect(20, 20, this.logo.width, this.logo.height), this.logo, ScaleMode.StretchToFill);
        }

        public virtual void LateUpdate()
        {
            // Escape flips "menu" unless a dialog is open. Runs after all Updates, so menu.Update
            // sees the change on the next frame.
            if(Input.GetKeyDown("escape") && !StateManager.Get("dialog")) {
                StateManager.Set("menu", !StateManager.Get("menu"));
            }
        }
    }
