/*
 * Fills the engine's level table with two builders and builds each scene as a tree of named
 * objects whose components are linked to one another through fields. Register has to run before
 * any level loads, because Engine.Load finds builders by id and only reports ids it lacks. Title
 * sets up only a camera and the menu. Range adds the menu, prefabs that scripts can copy, the
 * player with hands, gun and cameras, and the props to shoot or press. The helpers at the end
 * share the placement rules: Make sets a local position under an optional parent, and Solid turns
 * an angle and distance into a boxed spot at eye height.
 */
using UnityEngine;

// The two levels, built in code from the game's scripts: 0 the title menu, 1 the range. Art is
// blank placeholders of a size; sounds are named clips. Angles are the player's turn from its
// start, where it faces +z; every thing to shoot or press stands at eye height (y 1.4).
public static class Levels {

	public static void Register() {
		Engine.levels[0] = Title ;
		Engine.levels[1] = Range ;
	}

	static void Title() {
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>() ;
		MakeMenu() ;
	}

	static void Range() {
		new GameObject("StateManager").AddComponent<StateManager>().s = new[] { new ToggleState { name = "menu" }, new ToggleState { name = "dialog" } } ;
		MakeMenu() ;

		// Marked as prefabs, these run no scripts, get no physics and are hidden from Find until
		// copied. Children made under them, such as the flash and shootDir, drop out too, because
		// liveness is judged at the root.
		var decal = Prefab("Decal") ;
		decal.AddComponent<Decal>() ;
		var explosion = Prefab("Explosion") ;
		var shards = Prefab("Shards") ;
		var marker = Prefab("Marker") ;

		var pistol = Prefab("Pistol") ;
		var gun = pistol.AddComponent<Gun>() ;
		pistol.AddComponent<AudioSource>() ;
		var gunAnimation = pistol.AddComponent<Animation>() ;
		gunAnimation.AddClip("shoot", 0.2f) ;
		gunAnimation.AddClip("reload", 1) ;
		var flash = Make("muzzleFlash", 0, 0.05f, 0.35f, pistol.transform) ;
		flash.AddComponent<Renderer>().enabled = false ;
		gun.muzzleFlash = flash.transform ;
		gun.lightEffect = flash.AddComponent<Light>() ;
		gun.lightEffect.enabled = false ;
		gun.shootDir = Make("shootDir", 0, 0, 0.3f, pistol.transform).transform ;
		gun.shootSound = new AudioClip { name = "shot" } ;
		gun.decal = decal ;
		gun.ammoMonitor = Art("bullet", 20, 54) ;

		var player = Make("Player", 0, 1, 0) ;
		player.tag = "Player" ;
		player.layer = 8 ;
		player.AddComponent<Collider>() ;
		player.AddComponent<Rigidbody>() ;
		var control = player.AddComponent<PlayerControl>() ;
		control.crosshair = Art("crosshair", 8, 8) ;
		control.logo = Art("logo", 128, 64) ;
		// The scope camera starts disabled, 1 unit in front of the target, which stands at z 6 on
		// the straight-ahead line.
		var scope = Make("ScopeCamera", 0, 1.4f, 5).AddComponent<Camera>() ;
		scope.enabled = false ;
		// The nested collection initializer adds to the list TargetArea already holds, so
		// TargetArea must create targetCameras itself or this line throws a
		// NullReferenceException.
		control.targetAreas = new[] { new TargetArea { targetCameras = { scope } } } ;
		// The player stands at y 1 and pov adds 0.4, which puts the view at y 1.4, the height of
		// every target and button.
		var pov = Make("pov", 0, 0.4f, 0, player.transform) ;
		var fps = Make("fps", 0, 0, 0, pov.transform) ;
		var hands = Make("Hands", 0, 0, 0, fps.transform).AddComponent<Hands>() ;
		hands.aimTransform = Make("Aim", 0, -0.15f, 0.3f, fps.transform).transform ;
		hands.holsterTransform = Make("Holster", 0.2f, -0.4f, 0.2f, fps.transform).transform ;
		hands.holsterTransform.localRotation = Quaternion.Euler(new Vector3(30, 0, 0)) ;
		hands.handsBase = Make("HandsBase", 0, 0, 0, hands.transform).transform ;
		hands.hands = Make("HandsModel", 0, 0, 0, hands.handsBase).transform ;
		var handsAnimation = hands.hands.gameObject.AddComponent<Animation>() ;
		handsAnimation.AddClip("DE_DRAW", 0.5f) ;
		handsAnimation.AddClip("DE_SHOOT", 0.2f) ;
		handsAnimation.AddClip("DE_RELOAD", 2) ;
		// Hands.Run pitches the hands 15 degrees down; the gun's parent turns that back, so that
		// shots go where the view looks.
		hands.gunParent = Make("GunParent", 0, 0, 0, hands.hands).transform ;
		hands.gunParent.localRotation = Quaternion.Euler(new Vector3(-15, 0, 0)) ;
		hands.guns.Add(pistol) ;
		hands.gunCam = Make("GunCamera", 0, 0, 0, pov.transform).AddComponent<Camera>() ;
		hands.lungsFrame = Art("lungsFrame", 185, 147) ;
		hands.lungsFrameInactiv = Art("lungsFrameInactiv", 185, 147) ;
		hands.lungsBar = Art("lungsBar", 185, 147) ;
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>() ;

		// Ahead, 6 units off: the target, the bombs to its left, the crate and the shelf to its right.
		var target = Solid("Target", 0, 6, 2, 2, 0.2f) ;
		target.AddComponent<Health>() ;
		target.AddComponent<Rigidbody>().isKinematic = true ;
		// At -22.5 degrees and 6 units, Solid puts the first bomb near (-2.30, 1.4, 5.54); the
		// second, at -45, lands near (-4.24, 1.4, 4.24).
		MakeBomb("Bomb", -22.5f, explosion) ;
		MakeBomb("Bomb2", -45, explosion) ;
		var crate = Solid("Crate", 45, 6, 1, 1, 1) ;
		var crateHealth = crate.AddComponent<Health>() ;
		// The assignment runs right to left: current becomes 2, then max takes the same 2, so the
		// crate starts full.
		crateHealth.max = crateHealth.current = 2 ;
		crate.AddComponent<DestructibleObject>().shatter = shards ;
		var shelf = Make("Shelf", 6, 1, 0) ;
		shelf.transform.localScale = new Vector3(0.6f, 0.2f, 2.6f) ;
		shelf.AddComponent<Collider>() ;
		shelf.AddComponent<Rigidbody>().isKinematic = true ;
		var endurance = shelf.AddComponent<ObjectEndurance>() ;
		for(var i = 1; i <= 4; i++){
			// z is 0.6i - 1.5, giving -0.9, -0.3, 0.3 and 0.9. That makes four 0.6-wide plates
			// side by side from -1.2 to 1.2, within the shelf's 2.6 depth at x 6.
			var plate = Make("Plate" + i, 6, 1.4f, 0.6f * i - 1.5f) ;
			plate.transform.localScale = new Vector3(0.1f, 0.6f, 0.6f) ;
			plate.tag = "Detatchable" ;
			plate.AddComponent<Collider>() ;
			var body = plate.AddComponent<Rigidbody>() ;
			body.isKinematic = true ;
			endurance.objects.Add(body) ;
		}
		// The view crosses zone "0" on the way to the target.
		var zone = Make("0", 0, 1.4f, 3) ;
		zone.transform.localScale = new Vector3(1, 1, 0.1f) ;
		zone.layer = 10 ;
		zone.AddComponent<Collider>() ;

		// Behind, 1.5 units off, within reach of the crosshair.
		var move = MakeToggle("MoveButton", 112.5f) ;
		var spin = MakeToggle("SpinButton", 135) ;
		var pictureButton = MakeToggle("PictureButton", 157.5f) ;
		var light = MakeToggle("LightButton", 180) ;
		var front = MakeRepeater("FrontButton", -157.5f) ;
		var rear = MakeRepeater("RearButton", -135) ;
		var ammoBox = Solid("AmmoBox", -112.5f, 1.5f, 0.4f, 0.3f, 0.3f) ;
		ammoBox.AddComponent<AmmoBox>() ;
		ammoBox.AddComponent<Animator>() ;
		ammoBox.AddComponent<Animation>().AddClip("open", 1) ;

		// The moving target starts midway between PointA and PointB, 10 units behind the start;
		// the turntable stands 8 units behind.
		var mover = Make("MovingTarget", 0, 1.4f, -10).AddComponent<movingTargets>() ;
		mover.a = Make("PointA", -3, 1.4f, -10).transform ;
		mover.b = Make("PointB", 3, 1.4f, -10).transform ;
		mover.button = move ;
		Make("Turntable", 0, 0.5f, -8).AddComponent<Rotator>().button = spin ;

		// To the left (-90), the easel slides between its rear and front points.
		var easel = Make("Easel", -6, 1.4f, 0) ;
		easel.transform.localScale = new Vector3(0.1f, 2, 2) ;
		var picture = Make("Picture", 0, 0, 0, easel.transform) ;
		picture.AddComponent<Collider>() ;
		var shifter = picture.AddComponent<TextureShifter>() ;
		shifter.litMaterial = new Material { name = "lit" } ;
		shifter.unlitMaterial = new Material { name = "unlit" } ;
		picture.AddComponent<Renderer>().sharedMaterial = shifter.litMaterial ;
		shifter.button = pictureButton ;
		shifter.stateButton = light ;
		shifter.frontPoint = Make("Front", -4, 1.4f, 0).transform ;
		shifter.rearPoint = Make("Rear", -8, 1.4f, 0).transform ;
		shifter.frontRepeater = front ;
		shifter.rearRepeater = rear ;
		// Local offsets scale with the easel: -0.5 along x times the easel's 0.1 puts the backside
		// at world x -6.05, 0.05 further out than the picture.
		var backside = Make("Backside", -0.5f, 0, 0, easel.transform) ;
		backside.AddComponent<Renderer>().sharedMaterial = new Material { name = "back" } ;
		backside.AddComponent<PropertyMimic>().obj = picture ;
		new GameObject("Pointer").AddComponent<PointTrace>().obj = marker ;
	}

	static void MakeMenu() {
		var m = new GameObject("Menu").AddComponent<menu>() ;
		m.bg = Art("bg", 1280, 720) ;
		m.bgInGame = Art("bgInGame", 1280, 720) ;
		m.docs = Art("docs", 500, 1916) ;
		m.pistol = Art("pistol", 676, 416) ;
		m.title = Art("title", 545, 200) ;
		m.menuContainer = Art("menuContainer", 600, 460) ;
		m.gSKin = new GUISkin { name = "skin" } ;
		// Register adds a builder only for id 1, so loading id 2 prints that the level cannot be
		// loaded.
		m.levels = new[] {
			new LevelSelect { name = "Range", id = 1, image = Art("thumbnail1", 275, 225), selectOverlay = Art("overlay", 275, 225) },
			new LevelSelect { name = "Not built", id = 2, image = Art("thumbnail2", 275, 225), selectOverlay = Art("overlay", 275, 225) }
		} ;
	}

	/// <summary>
	/// Every bomb shares the explosion prefab but gets its own Health, with max and current both 1,
	/// and its own sound clip.
	/// </summary>
	static void MakeBomb(string name, float angle, GameObject explosion) {
		var bomb = Solid(name, angle, 6, 0.6f, 0.6f, 0.6f) ;
		bomb.AddComponent<Rigidbody>().isKinematic = true ;
		var health = bomb.AddComponent<Health>() ;
		health.max = health.current = 1 ;
		var script = bomb.AddComponent<Bomb>() ;
		script.explosion = explosion ;
		script.sound = new AudioClip { name = "explosion" } ;
	}

	static ToggleButton MakeToggle(string name, float angle) {
		var o = Solid(name, angle, 1.5f, 0.3f, 0.3f, 0.3f) ;
		var button = o.AddComponent<ToggleButton>() ;
		button.rndr = o.AddComponent<Renderer>() ;
		button.onMaterial = new Material { name = "on" } ;
		button.offMaterial = new Material { name = "off" } ;
		// When the 0.25 s clip reaches its end, Animation sends StateChange to each component on
		// the button's object.
		o.AddComponent<Animation>().AddClip("Press_new", 0.25f, "StateChange") ;
		return button ;
	}

	static RepeaterButton MakeRepeater(string name, float angle) {
		var o = Solid(name, angle, 1.5f, 0.3f, 0.3f, 0.3f) ;
		var button = o.AddComponent<RepeaterButton>() ;
		button.rndr = o.AddComponent<Renderer>() ;
		button.onMaterial = new Material { name = "on" } ;
		button.offMaterial = new Material { name = "off" } ;
		var clips = o.AddComponent<Animation>() ;
		clips.AddClip("ButtonDown", 0.1f) ;
		clips.AddClip("ButtonUp", 0.1f) ;
		return button ;
	}

	// A box with a collider at eye height, the given turn and distance from the player's start.
	static GameObject Solid(string name, float angle, float distance, float width, float height, float depth) {
		// Sin drives x and cos drives z, so 0 degrees points along +z and 90 along +x; the crate,
		// at 45 degrees and 6 units, lands near (4.24, 1.4, 4.24).
		float a = angle * Mathf.Deg2Rad ;
		var o = Make(name, distance * System.MathF.Sin(a), 1.4f, distance * System.MathF.Cos(a)) ;
		o.transform.localScale = new Vector3(width, height, depth) ;
		o.AddComponent<Collider>() ;
		return o ;
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null) {
		var o = new GameObject(name) ;
		// The parent is set before the position, so x, y and z end up local to it; the world
		// position the parent setter keeps is then overwritten.
		o.transform.parent = parent ;
		o.transform.localPosition = new Vector3(x, y, z) ;
		return o ;
	}

	static GameObject Prefab(string name) {
		var o = new GameObject(name) ;
		o.prefab = true ;
		return o ;
	}

	static Texture2D Art(string name, int width, int height) { return new Texture2D(width, height) { name = name } ; }
}
