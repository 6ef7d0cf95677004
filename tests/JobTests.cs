/*
 * Drives whole game features through Game.Load and Game.Play, and asserts on printed sound lines,
 * drawn screen lines, component fields and transforms. Each test starts with Game.Load, which
 * resets the shared static state it lists, because the engine, input and preferences are static
 * and tests run one at a time. Turns go through Game.Turn, which holds Mouse X for the degrees
 * divided by the sensitivity, rounded to frames. At 2.5 a 90-degree turn is 36 frames and a
 * 112.5-degree turn is 45.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, each through the levels of example/ and the typed commands.
public class JobTests {

	[Fact]
	public void TitleMenuShowsItsPagesAndQuits() {
		Game.Load(0) ;
		Game.Play("wait") ;
		// The menu is judged only by drawn lines, so each call is matched by its prefix, and a
		// failing prefix becomes the assertion message.
		foreach(var call in new[] { "DrawTexture bg ", "DrawTexture pistol ", "Button \"Play\"", "Button \"Options\"", "Button \"Instructions\"", "Button \"Quit\"" }) Assert.True(Game.Drawn(call), call) ;
		var title = Engine.screen.Find(line => line.StartsWith("DrawTexture title ")) ;
		// After 30 frames the title line must differ, so the title's picture or placement changes
		// over time.
		Game.Play("wait 30") ;
		Assert.NotEqual(title, Engine.screen.Find(line => line.StartsWith("DrawTexture title "))) ;
		Game.Play("click 319 200; wait") ;
		Assert.True(Game.Drawn("DrawTexture thumbnail1 ")) ;
		Game.Play("click 319 438; click 319 279; wait") ;
		Assert.True(Game.Drawn("Label \"Sensitivity:\"")) ;
		Game.Play("click 509 652; click 319 359; wait") ;
		Assert.True(Game.Drawn("DrawTexture docs ")) ;
		Game.Play("click 509 652; wait") ;
		Assert.True(Game.Drawn("Button \"Quit\"")) ;
		// Quitting goes through Application.Quit, which prints "quit" and sets Engine.quit; the
		// trimmed output and the flag each confirm it.
		Assert.Equal("quit", Game.Play("click 319 438; wait").Trim()) ;
		Assert.True(Engine.quit) ;
	}

	[Fact]
	public void LevelSelectMovesTheOverlayAndLoadsTheRange() {
		Game.Load(0) ;
		// Choosing another thumbnail moves the overlay, and Play then loads level 1 with its
		// Target.
		Game.Play("click 319 200; click 570 278; wait") ;
		Assert.True(Game.Drawn("DrawTexture overlay (433, 166, 275, 225)")) ;
		Assert.Contains("level 1 loaded", Game.Play("click 287 278; click 667 438; wait")) ;
		Assert.NotNull(GameObject.Find("Target")) ;
	}

	[Fact]
	public void OptionsSetSensitivityInvertAndQualityForTheRange() {
		Game.Load(0) ;
		// The first click sets sensitivity to 3.25 and the second sets Invert to -1; another click
		// on the same spot gives 1.
		Game.Play("wait; click 319 279; click 480 222; click 450 245") ;
		Assert.Equal(3.25f, PlayerPrefs.GetFloat("Sensitivity"), 3) ;
		Assert.Equal(-1, PlayerPrefs.GetInt("Invert")) ;
		Game.Play("click 450 245") ;
		Assert.Equal(1, PlayerPrefs.GetInt("Invert")) ;
		// Quality then goes up one step to High and down two to Low; QualitySettings clamps at
		// both ends.
		Game.Play("click 450 245; click 470 285; wait") ;
		Assert.True(Game.Drawn("Label \"High\"")) ;
		Game.Play("click 440 285; click 440 285; wait") ;
		Assert.True(Game.Drawn("Label \"Low\"")) ;
		Game.Play("click 509 652; click 319 200; click 667 438; wait 2; axis Mouse X 1; wait 8; axis Mouse X 0; axis Mouse Y 1; wait 4; axis Mouse Y 0") ;
		// At 3.25, 8 frames of Mouse X give 8 × 3.25 = 26 degrees of yaw and 4 frames of Mouse Y
		// give 13 of pitch. Here a positive Mouse Y gives a positive pitch; in
		// PlayerWalksWhereItFacesAndLooksWithinLimits it gives a negative one.
		Assert.Equal(26, GameObject.Find("Player").transform.rotation.eulerAngles.y, 2) ;
		Assert.Equal(13, GameObject.Find("pov").transform.localEulerAngles.x, 2) ;
	}

	[Fact]
	public void InstructionsScrollWithinTheDocs() {
		Game.Load(0) ;
		Game.Play("click 319 359; point 600 400; scroll 100; wait") ;
		// Scrolling 100 puts the top of the 1916-pixel docs at 60. A huge scroll stops the top at
		// -1326, which leaves the bottom at 590.
		Assert.True(Game.Drawn("DrawTexture docs (390, 60, 500, 1916)")) ;
		Game.Play("scroll 5000") ;
		Assert.True(Game.Drawn("DrawTexture docs (390, -1326, 500, 1916)")) ;
		Game.Play("click 509 652; wait") ;
		Assert.True(Game.Drawn("Button \"Instructions\"")) ;
	}

	[Fact]
	public void EscapeShowsTheMenuInGameAndStopsTurningAndShooting() {
		Game.Load(1) ;
		// Aiming and then Escape opens the in-game menu. While it is up, a 90-degree turn and a
		// shot must neither rotate the player nor print a sound.
		Game.Play("press Fire2; wait 30; press escape; wait") ;
		Assert.True(StateManager.Get("menu")) ;
		Assert.True(Game.Drawn("Button \"Play\"")) ;
		Assert.DoesNotContain("sound", Game.Play(Game.Turn(90) + "press Fire1")) ;
		Assert.Equal(0, GameObject.Find("Player").transform.rotation.eulerAngles.y) ;
		Game.Play("press escape; wait") ;
		Assert.False(StateManager.Get("menu")) ;
		Assert.False(Game.Drawn("Button \"Play\"")) ;
		Assert.Contains("sound shot", Game.Play("press Fire1")) ;
		// Playing from the in-game menu reloads level 1, and the state list must still hold two
		// entries rather than a copy per load.
		Game.Play("press escape; wait; click 319 200; click 667 438; wait") ;
		Assert.Equal(2, StateManager.states.Count) ;
	}

	[Fact]
	public void PlayerWalksWhereItFacesAndLooksWithinLimits() {
		Game.Load(1) ;
		// 60 frames of forward movement cover 5 units along z, so the 12 frames of strafing after
		// the turn cover 1 unit. Facing +x, strafing left goes toward +z.
		Game.Play("wait; axis Vertical 1; wait 60; axis Vertical 0; wait") ;
		var player = GameObject.Find("Player").transform ;
		Assert.Equal(5, player.position.z, 2) ;
		Game.Play(Game.Turn(90) + "axis Horizontal -1; wait 12; axis Horizontal 0; wait") ;
		Assert.Equal(6, player.position.z, 2) ;
		Game.Play("axis Mouse Y 1; wait 40; axis Mouse Y 0") ;
		// 40 frames at 2.5 would pitch 100 degrees, but the look is held at 70, so the angle reads
		// 290, which is -70. 80 frames the other way end at +70.
		Assert.Equal(290, GameObject.Find("pov").transform.localEulerAngles.x, 2) ;
		Game.Play("axis Mouse Y -1; wait 80; axis Mouse Y 0") ;
		Assert.Equal(70, GameObject.Find("pov").transform.localEulerAngles.x, 2) ;
		// Holding e slows time to 0.3, and releasing it restores 1.
		Game.Play("hold e; wait") ;
		Assert.Equal(0.3f, Time.timeScale) ;
		Game.Play("release e; wait") ;
		Assert.Equal(1, Time.timeScale) ;
		Assert.True(Game.Drawn("DrawTexture crosshair ")) ;
		Assert.True(Game.Drawn("DrawTexture logo ")) ;
	}

	[Fact]
	public void AimedShotHitsTheTargetAndLeavesADecalFor40Seconds() {
		Game.Load(1) ;
		// One shot after 60 frames of aiming leaves 11 of 12 rounds, one bullet icon per round,
		// and the target at 99 health.
		Assert.Contains("sound shot at", Game.Play("press Fire2; wait 60; press Fire1")) ;
		var gun = Game.Get<Gun>("Pistol(Clone)") ;
		Assert.Equal(11, gun.ammo) ;
		Assert.True(gun.muzzleFlash.renderer.enabled) ;
		Assert.True(gun.lightEffect.enabled) ;
		Assert.Equal(11, Engine.screen.Count(line => line.StartsWith("DrawTexture bullet "))) ;
		var target = GameObject.Find("Target").transform ;
		Assert.Equal(99, target.GetComponent<Health>().current) ;
		// Walking must not spend ammo.
		Game.Play("axis Vertical 1; wait 10; axis Vertical 0") ;
		Assert.Equal(11, gun.ammo) ;
		// The decal is still there 10 + 2380 frames after the shot and gone 20 frames later. These
		// checks bracket the 2400 frames that the test name gives as 40 seconds.
		Game.Play("wait 2380") ;
		Assert.NotNull(target.FindChild("Decal(Clone)")) ;
		Game.Play("wait 20") ;
		Assert.Null(target.FindChild("Decal(Clone)")) ;
	}

	[Fact]
	public void TwelfthShotReloadsAndBlocksShotsAndAimUntilItEnds() {
		Game.Load(1) ;
		// Twelve shots 15 frames apart empty the gun, and the twelfth starts the reload animation.
		Game.Play("press Fire2; wait 60;" + string.Concat(Enumerable.Repeat("press Fire1; wait 15;", 12))) ;
		var gun = Game.Get<Gun>("Pistol(Clone)") ;
		Assert.Equal(0, gun.ammo) ;
		Assert.True(gun.reloading) ;
		Assert.Equal("DE_RELOAD", Game.Get<Animation>("HandsModel").clip) ;
		// During the reload, holding Fire2 does not aim and Fire1 plays no sound; 120 frames later
		// the gun is full again.
		Assert.DoesNotContain("sound", Game.Play("hold Fire2; wait; press Fire1")) ;
		Assert.False(PlayerControl.aiming) ;
		Game.Play("release Fire2; wait 120") ;
		Assert.Equal(12, gun.ammo) ;
		Assert.False(gun.reloading) ;
	}

	[Fact]
	public void HoldingBreathDrainsAirAndSteadiesTheSway() {
		Game.Load(1) ;
		// Holding breath for 60 frames while aiming costs 1/15 of the air and removes the sway
		// entirely.
		Game.Play("hold Fire2; wait 30; hold Jump; wait 60") ;
		var hands = Game.Get<Hands>("Hands") ;
		Assert.Equal(1 - 1 / 15f, (float)Game.Field(hands, "air"), 3) ;
		Assert.Equal(0, (float)Game.Field(hands, "wigglePercent"), 3) ;
		Assert.True(Game.Drawn("DrawTexture lungsFrame ")) ;
		Assert.True(Game.Drawn("DrawTexture lungsBar ")) ;
		Game.Play("release Jump; press Fire1") ;
		// The expected value is the earlier air less 0.1 for the shot, plus 1/120 for the one
		// frame of refill after Jump is let go.
		Assert.Equal(1 - 1 / 15f - 0.1f + 1 / 120f, (float)Game.Field(hands, "air"), 3) ;
		// After aiming stops, the lung gauge is gone within 300 frames.
		Game.Play("release Fire2; wait 300") ;
		Assert.False(Game.Drawn("DrawTexture lungsFrame ")) ;
	}

	[Fact]
	public void DamageSetsOffBombsShattersTheCrateAndReleasesTheShelf() {
		Game.Load(1) ;
		// Turn(-22.5) is 9 frames. One shot sets off both bombs, which lie 6 units out along -22.5
		// and -45 degrees; both print their blast and are removed. The target is either destroyed
		// or left at 80 health and no longer kinematic.
		var said = Game.Play(Game.Turn(-22.5f) + "wait 30; press Fire2; wait 60; press Fire1; wait 2") ;
		Assert.Contains("sound explosion at (-2.30, 1.40, 5.54)", said) ;
		Assert.Contains("sound explosion at (-4.24, 1.40, 4.24)", said) ;
		Assert.Null(GameObject.Find("Bomb")) ;
		Assert.Null(GameObject.Find("Bomb2")) ;
		Assert.NotNull(GameObject.Find("Explosion(Clone)")) ;
		var target = GameObject.Find("Target") ;
		Assert.True(target == null || target.GetComponent<Health>().current == 80 && !target.rigidbody.isKinematic) ;

		// Each part reloads the level so that its aim starts from the spawn view.
		Game.Load(1) ;
		// The second shot, 15 frames after the first, breaks the crate; its shards lie 6 units out
		// along 45 degrees.
		Game.Play(Game.Turn(45) + "wait 30; press Fire2; wait 60; press Fire1; wait 15; press Fire1; wait 2") ;
		Assert.Null(GameObject.Find("Crate")) ;
		Assert.Equal("(4.24, 1.40, 4.24)", GameObject.Find("Shards(Clone)").transform.position.ToString()) ;

		Game.Load(1) ;
		Game.Play(Game.Turn(90) + "wait 30; press Fire2; wait 60; press Fire1; wait 2") ;
		// Exactly one plate comes loose, and it is pushed toward +x, the way the player faces
		// after the turn.
		var knocked = Enumerable.Range(1, 4).Select(i => Game.Get<Rigidbody>("Plate" + i)).Where(plate => !plate.isKinematic).ToList() ;
		Assert.Single(knocked) ;
		Assert.True(knocked[0].velocity.x > 0) ;
		var shelf = Game.Get<Rigidbody>("Shelf") ;
		Assert.False(shelf.isKinematic) ;
		var spin = shelf.angularVelocity ;
		// Rigidbody changes angularVelocity only through AddTorque, so an unchanged spin over 10
		// frames shows that no further torque reached the shelf.
		Game.Play("wait 10") ;
		Assert.Equal(spin, shelf.angularVelocity) ;
	}

	[Fact]
	public void ButtonsAnswerTheCrosshair() {
		Game.Load(1) ;
		// The shot plays the toggle's press animation, but the state flips only after the 20-frame
		// wait, along with its "on" material.
		Game.Play(Game.Turn(112.5f) + "press Fire1") ;
		var toggle = Game.Get<ToggleButton>("MoveButton") ;
		Assert.Equal("Press_new", toggle.animation.clip) ;
		Assert.False(toggle.state) ;
		Game.Play("wait 20") ;
		Assert.True(toggle.state) ;
		Assert.Equal("on", toggle.rndr.sharedMaterial.name) ;
		// Looking at the ammo box for 30 frames opens it past 0.4, and the open weight sets the
		// animation's normalized time.
		Game.Play(Game.Turn(-225) + "wait 30") ;
		var box = Game.Get<AmmoBox>("AmmoBox") ;
		Assert.True(box.openWeight > 0.4f) ;
		Assert.Equal(box.openWeight, box.animation["open"].normalizedTime, 3) ;
		// The repeater stays on while Fire1 is held and for 2 frames after release, and it is off
		// by 4. After 60 frames looking away, the box has closed below 0.4.
		Game.Play(Game.Turn(-45) + "hold Fire1; wait 30") ;
		var repeater = Game.Get<RepeaterButton>("FrontButton") ;
		Assert.True(repeater.state) ;
		Game.Play("release Fire1; wait 2") ;
		Assert.True(repeater.state) ;
		Game.Play("wait 2") ;
		Assert.False(repeater.state) ;
		Game.Play("wait 60") ;
		Assert.True(box.openWeight < 0.4f) ;
	}

	[Fact]
	public void MachinesRunWhileTheirButtonsAreOn() {
		Game.Load(1) ;
		// While its button is on, the mover's weight rises 1/8 over 60 frames and the target
		// shifts within ±3 on x.
		Game.Play(Game.Turn(112.5f) + "press Fire1; wait 20") ;
		var mover = Game.Get<movingTargets>("MovingTarget") ;
		float weight = mover.weight ;
		Game.Play("wait 60") ;
		Assert.Equal(weight + 1 / 8f, mover.weight, 2) ;
		Assert.NotEqual(0, mover.transform.position.x) ;
		Assert.InRange(mover.transform.position.x, -3, 3) ;
		var turntable = GameObject.Find("Turntable").transform ;
		// The turntable button keeps the turntable's yaw growing.
		Game.Play(Game.Turn(22.5f) + "press Fire1; wait 20") ;
		float turned = turntable.rotation.eulerAngles.y ;
		Game.Play("wait 60") ;
		Assert.True(turntable.rotation.eulerAngles.y > turned) ;
		// Pressing the move button again turns it off, and the weight falls 1/12 in 10 frames.
		Game.Play(Game.Turn(-22.5f) + "press Fire1; wait 20") ;
		weight = mover.weight ;
		Game.Play("wait 10") ;
		Assert.Equal(weight - 1 / 12f, mover.weight, 2) ;
	}

	[Fact]
	public void PicturePanelShowsThePicturesAndPutsTheChosenOneOnThePicture() {
		// The images folder sits beside Data, not inside it, and the panel must find tall.bmp
		// there while leaving out notes.txt.
		var folder = Path.Combine(Path.GetTempPath(), "range-tests-pictures") ;
		Directory.CreateDirectory(Path.Combine(folder, "images")) ;
		Game.Picture(Path.Combine(folder, "images", "tall.bmp"), 60, 80) ;
		File.WriteAllText(Path.Combine(folder, "images", "notes.txt"), "") ;
		Game.Load(1, folder + "/Data") ;
		// The aimed shot leaves a decal on the picture.
		Game.Play(Game.Turn(-90) + "wait 30; press Fire2; wait 60; press Fire1; axis Vertical 1; wait; axis Vertical 0; wait") ;
		var picture = GameObject.Find("Picture").transform ;
		Assert.NotNull(picture.FindChild("Decal(Clone)")) ;
		// A shot at the panel button opens the dialog with a 50 by 50 thumbnail of tall.bmp.
		Game.Play(Game.Turn(-112.5f) + "press Fire1; wait 20") ;
		Assert.True(StateManager.Get("dialog")) ;
		Assert.True(Game.Drawn("DrawTexture tall.bmp (475, 260, 50, 50)")) ;
		Assert.DoesNotContain(Engine.screen, line => line.Contains("notes")) ;
		// Escape closes the dialog without opening the menu.
		Game.Play("press escape; wait") ;
		Assert.False(StateManager.Get("dialog")) ;
		Assert.False(StateManager.Get("menu")) ;
		// After 10 frames a new press reopens the dialog. Choosing the thumbnail puts tall.bmp on
		// the picture, sets its width to 60/80 = 0.75 and removes the decal.
		Game.Play("wait 10; press Fire1; wait 20; click 500 285; wait") ;
		Assert.False(StateManager.Get("dialog")) ;
		Assert.Equal("tall.bmp", picture.GetComponent<TextureShifter>().texture.name) ;
		Assert.Equal(new Vector3(0.75f, 1, 1), picture.localScale) ;
		Assert.Null(picture.FindChild("Decal(Clone)")) ;
		// The next button switches the picture to the unlit material.
		Game.Play(Game.Turn(22.5f) + "press Fire1; wait 20") ;
		Assert.Equal("unlit", picture.renderer.sharedMaterial.name) ;
		// Holding each of the next two buttons for 27 frames moves the picture's parent first to x
		// = -5, then to x = -6.
		Game.Play(Game.Turn(22.5f) + "hold Fire1; wait 27; release Fire1; wait 5") ;
		Assert.Equal(-5, picture.parent.position.x, 1) ;
		Game.Play(Game.Turn(22.5f) + "hold Fire1; wait 27; release Fire1; wait 5") ;
		Assert.Equal(-6, picture.parent.position.x, 1) ;
	}

	[Fact]
	public void LookingThroughTheZoneTurnsTheScopeCameraOn() {
		Game.Load(1) ;
		// The scope camera is on at the start view and off after a 90-degree turn.
		Game.Play("wait 2") ;
		var scope = Game.Get<Camera>("ScopeCamera") ;
		Assert.True(scope.enabled) ;
		Game.Play(Game.Turn(90) + "wait") ;
		Assert.False(scope.enabled) ;
	}

	[Fact]
	public void MarkerFollowsTheMouseAndBacksideMimicsThePicture() {
		Game.Load(1) ;
		// (640, 360) is the centre of the 1280 by 720 Screen.
		Game.Play("point 640 360; wait 2") ;
		Assert.Equal("(0.00, 1.40, 2.95)", GameObject.Find("Marker(Clone)").transform.position.ToString()) ;
		var picture = GameObject.Find("Picture") ;
		// The picture's texture and scale are changed directly, and two frames later the backside
		// must show the same texture and scale.
		picture.renderer.material.mainTexture = new Texture2D(4, 2) { name = "wide" } ;
		picture.transform.localScale = new Vector3(1, 1, 0.5f) ;
		Game.Play("wait 2") ;
		var backside = GameObject.Find("Backside") ;
		Assert.True(backside.renderer.enabled) ;
		Assert.Equal("wide", backside.renderer.material.mainTexture.name) ;
		Assert.Equal(picture.transform.localScale, backside.transform.localScale) ;
	}
}
