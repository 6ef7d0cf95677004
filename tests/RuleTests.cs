/*
 * Checks single rules that the features rest on, some on bare components and static helpers and
 * others through a loaded level and typed commands. The level-based tests reset through Game.Load,
 * while the StateManager test clears the state list itself.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, and their branches and error paths.
public class RuleTests {

	[Fact]
	public void HealthTakesTheAbsoluteValueAndStaysWithinMinAndMax() {
		// Health starts at 100. Damage(-30) counts as 30 and gives 70, Heal(-10) counts as 10 and
		// gives 80, Heal(50) stops at the max of 100, and Damage(500) stops at the min of 20.
		var health = new GameObject("Health").AddComponent<Health>() ;
		health.min = 20 ;
		health.Damage(-30) ;
		Assert.Equal(70, health.current) ;
		health.Heal(-10) ;
		Assert.Equal(80, health.current) ;
		health.Heal(50) ;
		Assert.Equal(100, health.current) ;
		health.Damage(500) ;
		Assert.Equal(20, health.current) ;
	}

	[Fact]
	public void StateManagerSetsGetsAndComparesEveryState() {
		StateManager.states.Clear() ;
		// With no states, IfAll holds for either value.
		Assert.True(StateManager.IfAll(true)) ;
		Assert.True(StateManager.IfAll(false)) ;
		// Two entries share the name "menu". Get is true because one of them is true, and Set
		// changes both, so IfAll(false) holds afterwards.
		StateManager.states.AddRange(new[] { new ToggleState { name = "menu" }, new ToggleState { name = "dialog" }, new ToggleState { name = "menu", state = true } }) ;
		Assert.True(StateManager.Get("menu")) ;
		Assert.False(StateManager.Get("unknown")) ;
		Assert.False(StateManager.IfAll(false)) ;
		StateManager.Set("menu", false) ;
		Assert.True(StateManager.IfAll(false)) ;
		StateManager.All(true) ;
		// Setting an unknown name leaves every state as it was.
		StateManager.Set("unknown", false) ;
		Assert.True(StateManager.IfAll(true)) ;
	}

	[Fact]
	public void ClampAngleCountsAnglesPast180AsNegative() {
		Assert.Equal(15, PlayerControl.ClampAngle(40, 15)) ;
		Assert.Equal(10, PlayerControl.ClampAngle(10, 15)) ;
		// 300 counts as -60, is clamped to -15 and comes back as 345. 350 is -10, inside the
		// limit, so it is kept.
		Assert.Equal(345, PlayerControl.ClampAngle(300, 15)) ;
		Assert.Equal(350, PlayerControl.ClampAngle(350, 15)) ;
	}

	[Fact]
	public void ToggleButtonIgnoresPressesBeyondReachAndRightAfterAMenuCloses() {
		Game.Load(1) ;
		var button = Game.Get<ToggleButton>("MoveButton") ;
		// Backing off 12 frames puts the button out of reach. A press right after the menu closes
		// is also ignored, while one 6 frames later works.
		Game.Play(Game.Turn(112.5f) + "axis Vertical -1; wait 12; axis Vertical 0; press Fire1; wait 20") ;
		Assert.False(button.state) ;
		Game.Play("axis Vertical 1; wait 12; axis Vertical 0; press escape; press escape; press Fire1; wait 20") ;
		Assert.False(button.state) ;
		Game.Play("wait 6; press Fire1; wait 20") ;
		Assert.True(button.state) ;
	}

	[Fact]
	public void EmptyLungsBlockShotsUntilRefilled() {
		Game.Load(1) ;
		// 910 frames outlast the 900 that a full lung lasts at 1/15 per 60 frames. 60 frames of
		// refill are not enough to shoot, but 130 are.
		Assert.DoesNotContain("sound", Game.Play("hold Fire2; hold Jump; wait 910; press Fire1")) ;
		Assert.DoesNotContain("sound", Game.Play("release Jump; wait 60; press Fire1")) ;
		Assert.Contains("sound shot", Game.Play("wait 70; press Fire1")) ;
	}

	[Fact]
	public void BombLeavesThePlayersBodyAlone() {
		Game.Load(1) ;
		Game.Play("wait") ;
		var player = GameObject.Find("Player").transform ;
		// The player is placed near the bomb, and the blast must leave its Transform alive and
		// unmoved.
		player.position = new Vector3(-2.3f, 1, 3.5f) ;
		Game.Get<Health>("Bomb").Damage(1) ;
		Assert.Contains("sound explosion", Game.Play("wait 3")) ;
		Assert.True(player) ;
		Assert.Equal(new Vector3(-2.3f, 1, 3.5f), player.position) ;
	}

	[Fact]
	public void PicturePanelSkipsOtherFilesAndSaysWhenThereAreNoPictures() {
		// The images folder holds only notes.txt, so the panel reports no images, and its OK
		// button closes the dialog.
		var folder = Path.Combine(Path.GetTempPath(), "range-tests-no-pictures") ;
		Directory.CreateDirectory(Path.Combine(folder, "images")) ;
		File.WriteAllText(Path.Combine(folder, "images", "notes.txt"), "") ;
		Game.Load(1, folder + "/Data") ;
		Game.Play(Game.Turn(157.5f) + "press Fire1; wait 20") ;
		Assert.True(Game.Drawn("Label \"There are no images in the")) ;
		Assert.True(Game.Drawn("Button \"OK\"")) ;
		Game.Play("click 470 390") ;
		Assert.False(StateManager.Get("dialog")) ;
	}
}
