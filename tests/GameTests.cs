/*
 * Drives the game's shop and round scenes frame by frame and checks what they show and what they
 * save in PlayerPrefs. Each test starts from the reset in the constructor, builds a scene through
 * Scenes, then advances time with frames, which calls Engine.RunFrame with a fixed step of 0.1 s
 * unless another is given. Tweens run for their "time" (1 s when not given) after their "delay",
 * so most tests run enough frames to outlast a tween before checking where it left an object.
 * Time.timeScale and PlayerPrefs are shared by every test, which is why they are reset before each
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene, time and PlayerPrefs are global.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test builds the game's scenes as the example does and runs them frame by frame.
public class GameTests {

	/// <summary>
	/// xUnit creates a new instance for each test, so this runs before every one: it goes back to
	/// level 0, clears every saved key and undoes the timeScale of 0 that the streak test leaves
	/// behind.
	/// </summary>
	public GameTests () {
		Application.LoadLevel (0);
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
	}

	/// <summary>
	/// Advances the game by count fixed steps; with the default 0.1 s, 25 frames cover 2.5 s, which
	/// is longer than a 1 s default tween.
	/// </summary>
	static void frames (int count, float seconds = 0.1f) {
		for (int i = 0; i < count; i++) Engine.RunFrame (seconds);
	}

	static GameObject find (string name) { return GameObject.Find (name); }

	static string text (string name) { return find (name).GetComponent<Text> ().text; }

	/// <summary>
	/// Compares within 0.01 units, because lerped and moved positions seldom land exactly on the
	/// expected value.
	/// </summary>
	static void near (Vector3 expected, Vector3 actual) {
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}

	/// <summary>
	/// Places a zombie from the prefab directly, bypassing the spawner, so the test decides where
	/// it stands.
	/// </summary>
	static GameObject zombieAt (GameController game, Vector3 position) {
		return (GameObject)GameObject.Instantiate (game.zombieLeanPrefab, position, Quaternion.identity);
	}

	// Weapon shop

	[Fact]
	public void shopFirstRunWritesLockTableAndShowsWeapon1 () {
		// The constructor cleared PlayerPrefs, so no lock table exists yet; the first frame must
		// write weapon1 unlocked and weapons 2 to 8 locked, and equip weapon 1.
		WeaponSelectionController shop = Scenes.buildShop ();
		frames (1);
		Assert.Equal ("unlocked", PlayerPrefs.GetString ("weapon1"));
		for (int i = 2; i <= 8; i++) Assert.Equal ("locked", PlayerPrefs.GetString ("weapon" + i));
		Assert.Equal (1, PlayerPrefs.GetInt (WeaponSelectionController.EQUIPED_WEAPON));
		Assert.Equal (new[] { "Colt M1892", "20%", "60%", "20%", "40%", "0$" },
			new[] { shop.gunNameText.text, shop.damageText.text, shop.accuracyText.text, shop.fireRateText.text, shop.rangeText.text, shop.costText.text });
		Assert.Same (shop.equippedImage, shop.equipButtonImg.sprite);
	}

	[Fact]
	public void shopBuysWithCashEqualToCostThenEquips () {
		// Exactly 500 is saved, the cost shown for weapon 2, to check that cash equal to the cost
		// is enough to buy.
		PlayerPrefs.SetInt ("playerCash", 500);
		WeaponSelectionController shop = Scenes.buildShop ();
		frames (1);
		shop.next ();
		// The camera slide lasts 1 s by default; 25 frames of 0.1 s let it finish, so the camera
		// should rest at x 65.
		frames (25);
		Assert.Equal (new[] { "Beretta M9", "30%", "500$" }, new[] { shop.gunNameText.text, shop.damageText.text, shop.costText.text });
		near (new Vector3 (65, 0, 0), shop.mainCamera.transform.position);
		Assert.Same (shop.buyImage, shop.equipButtonImg.sprite);
		// The first press buys: weapon 2 is unlocked and its 500 cost leaves 0 cash. A second
		// press then equips it.
		shop.equipWeapon ();
		Assert.Equal ("unlocked", PlayerPrefs.GetString ("weapon2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("playerCash"));
		frames (1);
		Assert.Equal ("499", shop.playerCashText.text);
		Assert.Same (shop.equipImage, shop.equipButtonImg.sprite);
		shop.equipWeapon ();
		Assert.Equal (2, PlayerPrefs.GetInt (WeaponSelectionController.EQUIPED_WEAPON));
		Assert.Same (shop.equippedImage, shop.equipButtonImg.sprite);
	}

	[Fact]
	public void shopBuysNothingWithTooLittleCash () {
		// One short of the 500 cost, so the press must change neither the lock nor the cash, and
		// the button keeps the buy sprite.
		PlayerPrefs.SetInt ("playerCash", 499);
		WeaponSelectionController shop = Scenes.buildShop ();
		frames (1);
		shop.next ();
		shop.equipWeapon ();
		Assert.Equal ("locked", PlayerPrefs.GetString ("weapon2"));
		Assert.Equal (499, PlayerPrefs.GetInt ("playerCash"));
		Assert.Same (shop.buyImage, shop.equipButtonImg.sprite);
	}

	[Fact]
	public void shopNavButtonsHideAtBothEnds () {
		WeaponSelectionController shop = Scenes.buildShop ();
		frames (1);
		Assert.False (shop.prevButtonGO.activeSelf);
		// Eight presses from weapon 1 go past the last of the eight weapons, so the list must stop
		// on the last one and hide next; eight presses back return to the first and hide prev.
		for (int i = 0; i < 8; i++) shop.next ();
		Assert.Equal ("UMP-45", shop.gunNameText.text);
		Assert.False (shop.nextButtonGO.activeSelf);
		Assert.True (shop.prevButtonGO.activeSelf);
		for (int i = 0; i < 8; i++) shop.prev ();
		Assert.Equal ("Colt M1892", shop.gunNameText.text);
		Assert.False (shop.prevButtonGO.activeSelf);
		Assert.True (shop.nextButtonGO.activeSelf);
	}

	[Fact]
	public void shopEscapeGoesBackAndPlayLoadsSelectedLevel () {
		// Starting in level 2, escape from the shop is expected to load level 1.
		Application.LoadLevel (2);
		Scenes.buildShop ();
		frames (1);
		Input.PressKey ("escape");
		frames (1);
		Assert.Equal (1, Application.loadedLevel);
		PlayerPrefs.SetInt (LevelSelectionController.SELECTED_LEVEL, 3);
		WeaponSelectionController shop = Scenes.buildShop ();
		frames (1);
		// One frame after play, the button is disabled, the loading panel shows and the skull has
		// started rotating away from z 0; the level saved in SELECTED_LEVEL loads on the next
		// frame.
		shop.play ();
		frames (1);
		Assert.False (shop.playButton.interactable);
		Assert.True (shop.loadingGO.activeSelf);
		Assert.NotEqual (0, shop.loadingSkullGO.transform.eulerAngles.z);
		frames (1);
		Assert.Equal (3, Application.loadedLevel);
	}

	// Round start and zombie waves

	[Fact]
	public void roundStartArmsPlayerParksPanelsAndSpawnsWaves () {
		// Weapon 3 is saved as equipped and must become the player's StartWeapon.
		PlayerPrefs.SetInt (WeaponSelectionController.EQUIPED_WEAPON, 3);
		GameController game = Scenes.buildGame ();
		// These frames are 0.5 s long: the first one spawns a zombie at one of three x positions;
		// after 5 s in all no second zombie exists, and by 6 s it does.
		frames (1, 0.5f);
		Assert.Equal (3, find ("Player").GetComponent<vp_FPWeaponHandler> ().StartWeapon);
		near (new Vector3 (640, 1440, 1), game.pauseGO.transform.position);
		Assert.False (game.pauseGO.activeSelf);
		Assert.False (game.gameOverGO.activeSelf);
		Assert.True (game.UIButtonsGO.activeSelf);
		Assert.Contains (find ("ZombieLean0").transform.position.x, new float[] { 5, -5, 0 });
		frames (9, 0.5f);
		Assert.Null (find ("ZombieLean1"));
		frames (2, 0.5f);
		Assert.NotNull (find ("ZombieLean1"));
		// Raising the generation speed must spawn the next zombie within one 0.1 s frame and leave
		// the speed at 4.
		game.increaseGenerationSpeed ();
		frames (1);
		Assert.NotNull (find ("ZombieLean2"));
		Assert.Equal (4, game.zombieGenerationSpeed);
	}

	[Fact]
	public void spawningStopsAtMaxZombiesInScene () {
		GameController game = Scenes.buildGame ();
		// The cap is set to 2 before any frame runs, and after ten 1 s frames exactly two
		// zombie-tagged objects must exist.
		game.maxZombiesInScene = 2;
		game.zombieGenerationSpeed = 1;
		frames (10, 1);
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("zombie").Length);
	}

	// Pause and resume

	[Fact]
	public void pauseSlidesPanelInAndResumeSlidesItOutThenHidesIt () {
		GameController game = Scenes.buildGame ();
		frames (1);
		// Pausing slides the panel to y 360 and hides the in-game buttons; resuming shows the
		// buttons again at once.
		game.onPause ();
		frames (25);
		near (new Vector3 (640, 360, 1), game.pauseGO.transform.position);
		Assert.False (game.UIButtonsGO.activeSelf);
		game.onResume ();
		Assert.True (game.UIButtonsGO.activeSelf);
		// After the slide out, the panel stays active at y 1440 and is hidden only within the next
		// ten frames.
		frames (25);
		near (new Vector3 (640, 1440, 1), game.pauseGO.transform.position);
		Assert.True (game.pauseGO.activeSelf);
		frames (10);
		Assert.False (game.pauseGO.activeSelf);
	}

	// Game over and results

	[Fact]
	public void gameOverSavesTheRoundOnceAndCountsUpResults () {
		// Saved before the round: 100 cash and 10 XP.
		PlayerPrefs.SetInt ("playerCash", 100);
		PlayerPrefs.SetInt (WeaponSelectionController.PLAYER_XP, 10);
		GameController game = Scenes.buildGame ();
		GameObject player = find ("Player");
		frames (1);
		player.GetComponent<XP> ().addXP (5);
		player.GetComponent<XP> ().zombieKilled ();
		player.SendMessage ("pickup", new PickupParams { pickupType = PickupType.Cash, amount = 7 });
		// Health 0 ends the round, and one frame later the save is done: XP is 10 + 5 = 15 and
		// cash is 112, which is 100 + 5 + 7.
		player.GetComponent<vp_FPPlayerDamageHandler> ().CurrentHealth = 0;
		frames (1);
		Assert.Equal (112, PlayerPrefs.GetInt ("playerCash"));
		Assert.Equal (15, PlayerPrefs.GetInt (WeaponSelectionController.PLAYER_XP));
		// The game-over panel is still hidden after 1.5 s more and is shown by 2.5 s.
		frames (15);
		Assert.False (game.gameOverGO.activeSelf);
		frames (10);
		Assert.True (game.gameOverGO.activeSelf);
		// After another 10 s the panel has slid in and the counters read 1 kill, 5 XP and 7 cash.
		// Cash is still 112, so the count-up does not save the round a second time.
		frames (100);
		near (new Vector3 (640, 360, 1), game.gameOverGO.transform.position);
		Assert.Equal (new[] { "1", "5", "7" }, new[] { game.zombiesKilledText.text, game.xpEarnedText.text, game.cashEarnedText.text });
		Assert.Matches ("^00 : 0[1-9]$", game.survivalTimeText.text);
		Assert.Equal (112, PlayerPrefs.GetInt ("playerCash"));
	}

	// Level buttons

	[Fact]
	public void levelButtonsLoadCurrentNextAndMenuLevels () {
		Application.LoadLevel (2);
		GameController game = Scenes.buildGame ();
		frames (1);
		// Restart reloads level 2 and clears the built scene, so Player is gone; next then loads
		// level 1, and menu loads level 0.
		game.onRestart ();
		Assert.Equal (2, Application.loadedLevel);
		Assert.Null (find ("Player"));
		game.onNext ();
		Assert.Equal (1, Application.loadedLevel);
		game.onMenu ();
		Assert.Equal (0, Application.loadedLevel);
	}

	// Health bar

	[Fact]
	public void healthBarFollowsPlayerHealth () {
		Scenes.buildGame ();
		frames (1);
		// Half a unit of damage must leave health at 0.75, and the bar must follow it in both
		// scale and position.
		find ("Player").GetComponent<vp_FPPlayerDamageHandler> ().Damage (0.5f);
		frames (1);
		// All asserted bar pairs fit position x = -259 + 48 * scale: 0.75 gives -223, 1.5 gives
		// -187 and 0 gives -259.
		Assert.Equal (0.75f, find ("HealthBar").transform.localScale.x, 3);
		Assert.Equal (-223f, find ("HealthBar").transform.localPosition.x, 3);
	}

	[Fact]
	public void healthAndStreakBarsClampAtTheirEnds () {
		Scenes.buildGame ();
		frames (1);
		// Health 2 and a 100 s streak are past the top of both bars, which stop at scale 1.5;
		// health -1 stops the health bar at 0.
		find ("Player").GetComponent<vp_FPPlayerDamageHandler> ().CurrentHealth = 2;
		find ("Player").GetComponent<XP> ().streakSeconds = 100;
		frames (1);
		foreach (string bar in new[] { "HealthBar", "StreakBar" }) {
			Assert.Equal (1.5f, find (bar).transform.localScale.x, 3);
			Assert.Equal (-187f, find (bar).transform.localPosition.x, 3);
		}
		find ("Player").GetComponent<vp_FPPlayerDamageHandler> ().CurrentHealth = -1;
		frames (1);
		Assert.Equal (0f, find ("HealthBar").transform.localScale.x, 3);
		Assert.Equal (-259f, find ("HealthBar").transform.localPosition.x, 3);
	}

	// Zombie attack

	[Fact]
	public void zombieAttacksThePlayerOncePerEntry () {
		GameController game = Scenes.buildGame ();
		GameObject player = find ("Player");
		vp_FPPlayerDamageHandler health = player.GetComponent<vp_FPPlayerDamageHandler> ();
		// 1.2 units behind the player puts the zombie within reach; three frames there give one
		// hit only, taking health from 1 to 0.75.
		GameObject zombie = zombieAt (game, player.transform.position - new Vector3 (0, 0, 1.2f));
		frames (3);
		Assert.Equal (0.75f, health.CurrentHealth, 3);
		// Moving the zombie away and back counts as a new entry, so it deals a second hit and
		// health drops to 0.5.
		zombie.transform.position = new Vector3 (0, 0, 10);
		frames (1);
		zombie.transform.position = player.transform.position - new Vector3 (0, 0, 1.2f);
		frames (1);
		Assert.Equal (0.5f, health.CurrentHealth, 3);
	}

	[Fact]
	public void deadZombieAndOtherTargetsTakeNoAttack () {
		GameController game = Scenes.buildGame ();
		GameObject player = find ("Player");
		// A zombie with 0 health must not attack. A live zombie next to a dummy that has its own
		// damage handler must leave the dummy untouched, so only the player is attacked.
		zombieAt (game, player.transform.position - new Vector3 (0, 0, 1.2f)).GetComponent<ZombieLean> ().health = 0;
		GameObject dummy = new GameObject ("Dummy");
		dummy.AddComponent<Collider> ();
		vp_FPPlayerDamageHandler dummyHealth = dummy.AddComponent<vp_FPPlayerDamageHandler> ();
		dummy.transform.position = new Vector3 (30, 0, 0);
		zombieAt (game, new Vector3 (30, 0, -1.2f));
		frames (2);
		Assert.Equal (1f, player.GetComponent<vp_FPPlayerDamageHandler> ().CurrentHealth);
		Assert.Equal (1f, dummyHealth.CurrentHealth);
	}

	// Noise alert

	[Fact]
	public void noiseAlertsOnlyZombiesWithin15Units () {
		GameController game = Scenes.buildGame ();
		// An alert from the origin reaches the zombie 10 units away, which starts walking, but not
		// the one 17 units away, beyond 15.
		ZombieLean nearZombie = zombieAt (game, new Vector3 (10, 0, 0)).GetComponent<ZombieLean> ();
		ZombieLean farZombie = zombieAt (game, new Vector3 (17, 0, 0)).GetComponent<ZombieLean> ();
		frames (1);
		find ("Player").GetComponent<ActivateZombies> ().alertZombies (Vector3.zero);
		Assert.Equal (CharacterState.Walk1, nearZombie.state);
		Assert.Equal (CharacterState.Idle, farZombie.state);
	}

	// XP, streak and cash

	[Fact]
	public void xpCountsKillsCashAndStreakForTheRound () {
		PlayerPrefs.SetInt ("playerCash", 100);
		Scenes.buildGame ();
		GameObject player = find ("Player");
		XP xp = player.GetComponent<XP> ();
		frames (1);
		// addXP(10) and one kill at once update the score, the label and the saved cash (110) and
		// set a 3 s streak. The 25 picked-up cash shows in Cash only after one frame, by which
		// time the streak has fallen to 2.85.
		xp.addXP (10);
		xp.zombieKilled ();
		player.SendMessage ("pickup", new PickupParams { pickupType = PickupType.Cash, amount = 25 });
		Assert.Equal (10, xp.getScore ());
		Assert.Equal ("10", text ("XPText"));
		Assert.Equal (110, PlayerPrefs.GetInt ("playerCash"));
		Assert.Equal (3f, xp.streakSeconds);
		frames (1);
		Assert.True (find ("XPText").transform.localScale.x > 1);
		Assert.Equal (2.85f, xp.streakSeconds, 3);
		Assert.Equal ("25", text ("Cash"));
		Assert.Equal (1, XP.zombiesKilled);
		// Static fields outlive a scene load, so starting a new round must set these counters back
		// to zero.
		Application.LoadLevel (0);
		Scenes.buildGame ();
		frames (1);
		Assert.Equal (new[] { 0, 0, 0 }, new[] { XP.xp, XP.zombiesKilled, XP.cashEarned });
	}

	[Fact]
	public void streakSetsMultiplierAtItsThresholdsAndHoldsItBelowFive () {
		Scenes.buildGame ();
		XP xp = find ("Player").GetComponent<XP> ();
		frames (1);
		// With timeScale 0 the streak stays still while each frame applies it. The table includes
		// a drop from 15 to 5 that keeps x2 and a drop from 26 to 0 that resets to x1.
		Time.timeScale = 0;
		foreach ((float streak, int multiplier, Sprite sprite) in new[] { (15f, 2, xp.x2), (5f, 2, xp.x2), (25f, 3, xp.x3), (26f, 4, xp.x4), (0f, 1, xp.x1), (20f, 3, xp.x3) }) {
			xp.streakSeconds = streak;
			frames (1);
			Assert.Equal (multiplier, XP.multiplier);
			Assert.Same (sprite, xp.multiplierImage.sprite);
		}
		Assert.Equal (0.75f, find ("StreakBar").transform.localScale.x, 3);
		Assert.Equal (-223f, find ("StreakBar").transform.localPosition.x, 3);
		// The last streak leaves x3 in place, so 10 XP counts as 30.
		xp.addXP (10);
		Assert.Equal (30, XP.xp);
	}

	// Grenades

	[Fact]
	public void grenadesArePickedUpMadeFrozenAndThrown () {
		Scenes.buildGame ();
		GameObject player = find ("Player");
		GrenadeThrow thrower = player.GetComponent<GrenadeThrow> ();
		frames (1);
		Assert.Equal ("2", text ("Grenades"));
		// The round starts with 2 grenades; picking up 3 makes 5, and making one uses one.
		player.SendMessage ("pickup", new PickupParams { pickupType = PickupType.Grenade, amount = 3 });
		Assert.Equal ("5", text ("Grenades"));
		thrower.createGrenade ();
		Assert.Equal ("4", text ("Grenades"));
		GameObject grenade = GameObject.FindGameObjectWithTag ("Grenade");
		near (player.transform.position, grenade.transform.position);
		Assert.True (grenade.rigidbody.constraints.HasFlag (RigidbodyConstraints.FreezePosition));
		// One 0.1 s frame after the throw, the grenade must be 30 units ahead along the player's
		// forward, which is 300 units per second.
		thrower.throwGrenade ();
		frames (1);
		near (player.transform.position + player.transform.forward * 300 * 0.1f, grenade.transform.position);
	}

	[Fact]
	public void withNoGrenadesLeftNoneIsMadeOrThrown () {
		Scenes.buildGame ();
		GrenadeThrow thrower = find ("Player").GetComponent<GrenadeThrow> ();
		frames (1);
		// Only 2 grenades are held, so the third call makes none; the throw then moves neither
		// grenade, and both stay at the player.
		for (int i = 0; i < 3; i++) thrower.createGrenade ();
		Assert.Equal ("0", text ("Grenades"));
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("Grenade").Length);
		thrower.throwGrenade ();
		frames (1);
		foreach (GameObject grenade in GameObject.FindGameObjectsWithTag ("Grenade"))
			near (find ("Player").transform.position, grenade.transform.position);
	}

	// Pickup removal

	[Fact]
	public void pickupRemoverDeactivatesOnlyPickups () {
		Scenes.buildGame ();
		frames (1);
		GameObject pickup = find ("CashPickup"), crate = new GameObject ("Crate");
		crate.AddComponent<Collider> ();
		// Both objects are placed on the remover, but only the pickup is deactivated; finding the
		// same object after reactivating it shows it was not destroyed.
		pickup.transform.position = crate.transform.position = find ("PickupRemover").transform.position;
		frames (1);
		Assert.False (pickup.activeSelf);
		Assert.True (crate.activeSelf);
		pickup.SetActive (true);
		Assert.Same (pickup, find ("CashPickup"));
	}

	// Aim and lob

	[Fact]
	public void clickLobsABombOntoTheMarkerEvenAfterTheMarkerMoves () {
		Scenes.buildGame ();
		AccurateLob lob = find ("Player").GetComponent<AccurateLob> ();
		// Aiming at (640, 360) puts the marker at (0, 1, 15). The click launches a bomb at that
		// spot; moving the mouse afterwards moves the marker but not the bomb, which lands there
		// 1.7 s after launch.
		Input.mousePosition = new Vector3 (640, 360, 0);
		frames (1);
		near (new Vector3 (0, 1, 15), lob.target.position);
		Input.PressMouseButton (0);
		frames (1);
		Input.mousePosition = new Vector3 (740, 360, 0);
		frames (7);
		Assert.True (lob.target.position.x > 1);
		Assert.True (find ("Bomb(Clone)").transform.position.y > 3);
		frames (10);
		near (new Vector3 (0, 1, 15), find ("Bomb(Clone)").transform.position);
	}

	[Fact]
	public void rayMissLeavesTheMarker () {
		Scenes.buildGame ();
		AccurateLob lob = find ("Player").GetComponent<AccurateLob> ();
		Input.mousePosition = new Vector3 (640, 360, 0);
		frames (1);
		// With the mouse moved to x 1280 the ray is expected to miss, and the marker keeps its
		// last spot.
		Input.mousePosition = new Vector3 (1280, 360, 0);
		frames (1);
		near (new Vector3 (0, 1, 15), lob.target.position);
	}

	// Label and panel tweens

	[Fact]
	public void tweensPopALabelBackAndSlideAPanelWithTimeStopped () {
		GameObject label = new GameObject ("Label");
		label.AddComponent<ResetText> ();
		frames (1);
		// The pop scales the label above 1 and brings it back to 1 within 0.4 s.
		AnimateGO.scaleByDouble (label);
		frames (1);
		Assert.True (label.transform.localScale.x > 1);
		frames (3);
		near (Vector3.one, label.transform.localScale);
		GameObject panel = new GameObject ("Panel");
		// With timeScale 0 the slide still finishes, so it has to run on unscaled time; 25 frames
		// cover 2.5 s.
		Time.timeScale = 0;
		AnimateGO.moveToMiddleOfScreen (panel);
		frames (25);
		near (new Vector3 (640, 360, 0), panel.transform.position);
	}
}
