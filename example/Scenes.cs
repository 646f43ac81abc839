/*
 * Builds the shop scene and the game scene as plain GameObjects carrying the game's components,
 * and sets their public fields as the editor would. buildShop only wires UI objects and sprites to
 * the shop. buildGame first places the prefabs under an inactive holder, then adds the player with
 * its UI, a wall, spawn points, a pickup remover and a pickup, and last the GameController, which
 * gets the zombie prefab and the result labels. Every object a builder creates joins whatever
 * scene is current, and its components first run Awake and Start in the next frame. The child,
 * label, bar and spawnPoint helpers make the repeated kinds of object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity would load, built in code from the game's own scripts with their fields
/// set as the editor would set them.
/// </summary>
public static class Scenes {

	/// <summary>
	/// No object here is inactive, so every component, the shop included, starts in the first
	/// frame. Labels get no parent and stay at the root.
	/// </summary>
	public static WeaponSelectionController buildShop () {
		WeaponSelectionController shop = new GameObject ("WeaponSelection").AddComponent<WeaponSelectionController> ();
		shop.mainCamera = new GameObject ("Main Camera");
		shop.equipButtonImg = new GameObject ("EquipButton").AddComponent<Image> ();
		// Only the name is set, so a print of the button's sprite shows which of the three the
		// shop chose.
		shop.equipImage = new Sprite { name = "equip" };
		shop.equippedImage = new Sprite { name = "equipped" };
		shop.buyImage = new Sprite { name = "buy" };
		shop.nextButtonGO = new GameObject ("NextButton");
		shop.prevButtonGO = new GameObject ("PrevButton");
		shop.gunNameText = label ("GunName", null);
		shop.damageText = label ("Damage", null);
		shop.accuracyText = label ("Accuracy", null);
		shop.fireRateText = label ("FireRate", null);
		shop.rangeText = label ("Range", null);
		shop.costText = label ("Cost", null);
		shop.playerCashText = label ("PlayerCash", null);
		shop.loadingGO = new GameObject ("Loading");
		// The skull is a child of Loading, so hiding Loading also takes the skull out of play,
		// because activeInHierarchy checks each parent.
		shop.loadingSkullGO = child ("LoadingSkull", shop.loadingGO);
		shop.playButton = new GameObject ("PlayButton").AddComponent<Button> ();
		return shop;
	}

	public static GameController buildGame () {
		// Prefabs wait under an inactive holder, out of play, as assets do in Unity.
		GameObject prefabs = new GameObject ("Prefabs");
		// Objects under an inactive holder are not active in hierarchy. The stub therefore gives
		// their components no Awake, Start or Update, no triggers and no raycast hits, and Find
		// skips them. Instantiate copies keep their own activeSelf of true and have no parent, so
		// the copies are live.
		prefabs.SetActive (false);
		GameObject zombie = child ("ZombieLean", prefabs);
		zombie.tag = "zombie";
		zombie.AddComponent<ZombieLean> ().attackingPower = 0.25f;
		zombie.AddComponent<Collider> ();
		// The attack trigger is a child, so each zombie copy gets its own trigger with it.
		GameObject attack = child ("AttackTrigger", zombie);
		// The trigger sits 1.2 ahead of the zombie on z. With both radii at 0.5, it touches a
		// collider whose centre is within 1 unit of that point.
		attack.transform.localPosition = new Vector3 (0, 0, 1.2f);
		// The trigger flag is set on this collider, which lets the stub send OnTriggerEnter for
		// its pairs even when the other collider is not a trigger.
		attack.AddComponent<Collider> ().isTrigger = true;
		attack.AddComponent<ZombieAttack> ();
		GameObject grenade = child ("Grenade", prefabs);
		grenade.tag = "Grenade";
		grenade.AddComponent<Rigidbody> ();
		GameObject bomb = child ("Bomb", prefabs);
		// The holder stays at the origin, so the bomb prefab's world position is (0,1,0), and an
		// Instantiate without a position starts copies there.
		bomb.transform.localPosition = new Vector3 (0, 1, 0);
		bomb.AddComponent<Bomb> ();

		GameObject ui = new GameObject ("RootUI");
		GameObject player = new GameObject ("Player");
		player.tag = "Player";
		// The camera below is placed at this same point, (0,1,0).
		player.transform.position = new Vector3 (0, 1, 0);
		player.AddComponent<Collider> ();
		player.AddComponent<vp_FPPlayerDamageHandler> ();
		player.AddComponent<vp_FPWeaponHandler> ();
		player.AddComponent<ActivateZombies> ();
		// Each bar starts at scale 1.5 x and x -187 under RootUI.
		player.AddComponent<HealthBar> ().healthBarRect = bar ("HealthBar", ui);
		XP xp = player.AddComponent<XP> ();
		xp.xpTextGO = label ("XPText", ui).gameObject;
		// Both labels that are popped get ResetText, which restores the scale they had at Start.
		xp.xpTextGO.AddComponent<ResetText> ();
		xp.totalCashGO = label ("TotalCash", ui).gameObject;
		xp.cashText = label ("Cash", ui);
		xp.multiplierImage = child ("Multiplier", ui).AddComponent<Image> ();
		xp.x1 = new Sprite { name = "x1" };
		xp.x2 = new Sprite { name = "x2" };
		xp.x3 = new Sprite { name = "x3" };
		xp.x4 = new Sprite { name = "x4" };
		xp.streakBar = bar ("StreakBar", ui).gameObject;
		GrenadeThrow thrower = player.AddComponent<GrenadeThrow> ();
		thrower.grenadePref = grenade;
		thrower.grenadeText = label ("Grenades", ui);
		thrower.grenadeText.gameObject.AddComponent<ResetText> ();
		AccurateLob lob = player.AddComponent<AccurateLob> ();
		// Target is a root object, so moving the player does not move it.
		lob.target = new GameObject ("Target").transform;
		lob.bomb = bomb;
		// Setting the parent keeps the new object's world position of (0,0,0), so its local
		// position becomes (0,-1,0) under the player.
		GameObject camera = child ("Main Camera", player);
		camera.tag = "MainCamera";
		// Setting localPosition to zero is what brings the camera onto the player at (0,1,0).
		// Camera.main finds it through the MainCamera tag.
		camera.transform.localPosition = Vector3.zero;
		camera.AddComponent<Camera> ();

		GameObject wall = new GameObject ("Wall");
		wall.transform.position = new Vector3 (0, 1, 20);
		// A ray along +z from (0,1,0) enters this radius-5 sphere at z 15 (20 minus 5).
		wall.AddComponent<Collider> ().radius = 5;
		// Spawn points carry only a tag and a position, with no components.
		spawnPoint (new Vector3 (5, 0, 5));
		spawnPoint (new Vector3 (-5, 0, 5));
		spawnPoint (new Vector3 (0, 0, 40));
		GameObject remover = new GameObject ("PickupRemover");
		// At (0,0,-20) the remover is far from everything else. Its collider is a trigger so that
		// whatever overlaps it gets OnTriggerEnter.
		remover.transform.position = new Vector3 (0, 0, -20);
		remover.AddComponent<Collider> ().isTrigger = true;
		remover.AddComponent<RemovePickups> ();
		GameObject pickup = new GameObject ("CashPickup");
		pickup.tag = "Pickup";
		// The pickup is 10 units from the remover, well outside the 1-unit sum of their radii,
		// until something moves it in.
		pickup.transform.position = new Vector3 (0, 0, -30);
		pickup.AddComponent<Collider> ();

		// GameController is added last, once everything it is given already exists.
		GameController game = new GameObject ("GameController").AddComponent<GameController> ();
		game.zombieGenerationSpeed = 5;
		game.zombieLeanPrefab = zombie;
		game.pauseGO = child ("PausePanel", ui);
		game.gameOverGO = child ("GameOverPanel", ui);
		game.UIButtonsGO = child ("UIButtons", ui);
		// The result labels are children of the game-over panel, so their world positions follow
		// the panel's.
		game.zombiesKilledText = label ("ZombiesKilled", game.gameOverGO);
		game.xpEarnedText = label ("XPEarned", game.gameOverGO);
		game.survivalTimeText = label ("SurvivalTime", game.gameOverGO);
		game.cashEarnedText = label ("CashEarned", game.gameOverGO);
		return game;
	}

	/// <summary>
	/// Setting the parent keeps the new object's world position at the origin. Its local position
	/// therefore becomes the negative of the parent's position.
	/// </summary>
	static GameObject child (string name, GameObject parent) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// A null parent leaves the label at the root with no parent set.
	/// </summary>
	static Text label (string name, GameObject parent) {
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<Text> ();
	}

	// A bar at full width: scale 1.5, its right end at x -187.
	static RectTransform bar (string name, GameObject parent) {
		// Adding a RectTransform replaces the default Transform the GameObject was created with.
		RectTransform rect = new GameObject (name).AddComponent<RectTransform> ();
		// Setting the parent first means the local position set below is measured from RootUI.
		rect.parent = parent.transform;
		rect.localScale = new Vector3 (1.5f, 1, 1);
		rect.localPosition = new Vector3 (-187, 0, 0);
		return rect;
	}

	/// <summary>
	/// Nothing but the tag and the position marks a spawn point.
	/// </summary>
	static void spawnPoint (Vector3 position) {
		GameObject point = new GameObject ("SpawnPoint");
		point.tag = "SpawnPoint";
		point.transform.position = position;
	}
}
