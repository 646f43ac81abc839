/*
 * Runs the game's two scenes in the stub engine and prints what each step leaves in the objects.
 * It seeds saved cash and XP, builds the shop, browses, buys and equips a weapon, then presses
 * play and steps frames until the engine's delayed load has emptied the scene and set
 * Application.loadedLevel. It then builds the game scene and drives the player through a grenade
 * pickup and throw, cash and XP, a noise alert, a mouse-aimed lob, a pickup reaching the remover
 * trigger and repeated zombie attacks until health runs out. Frames follow each scripted step so
 * that Awake, Start, Update, invokes and coroutines get to run.
 */
using System.Linq;
using UnityEngine;
using static UnityEngine.MonoBehaviour;

// The start: the host's part that Unity would do. It builds each scene in code from the game's
// own scripts, plays it frame by frame, and prints what each step shows, read from the objects.

void frames (int count) {
	// Each frame advances Time.time by 0.1 s times Time.timeScale, so frames(20) is 2 s of game
	// time and frames(600) a minute.
	for (int i = 0; i < count; i++) Engine.RunFrame (0.1f);
}

// Saved cash and XP as an earlier round would leave them.
PlayerPrefs.SetInt (WeaponSelectionController.PLAYER_CASH, 1200);
PlayerPrefs.SetInt (WeaponSelectionController.PLAYER_XP, 300);

// buildShop only creates objects and sets fields. The shop's Awake and Start run in the frames(1)
// below, after the saved cash and XP are already in place.
WeaponSelectionController shop = Scenes.buildShop ();
frames (1);
print ("== shop: " + shop.gunNameText.text + " " + shop.costText.text + ", cash " + shop.playerCashText.text + ", button " + shop.equipButtonImg.sprite.name + ", prev shown " + shop.prevButtonGO.activeSelf);
shop.next ();
// Twenty frames give 2 s of game time for whatever the shop does over time before the camera
// position is read.
frames (20);
print ("== browsed to " + shop.gunNameText.text + ": damage " + shop.damageText.text + ", accuracy " + shop.accuracyText.text + ", fire rate " + shop.fireRateText.text + ", range " + shop.rangeText.text + ", cost " + shop.costText.text + ", button " + shop.equipButtonImg.sprite.name + ", camera at " + shop.mainCamera.transform.position);
shop.equipWeapon ();
frames (1);
print ("== bought: weapon2 " + PlayerPrefs.GetString ("weapon2") + ", saved cash " + PlayerPrefs.GetInt (WeaponSelectionController.PLAYER_CASH) + ", shown cash " + shop.playerCashText.text + ", button " + shop.equipButtonImg.sprite.name);
// Six hundred frames are 60 s of game time before the shown cash is read again.
frames (600);
print ("== shown cash counted down to " + shop.playerCashText.text);
// This is called again on the same weapon, after the purchase above.
shop.equipWeapon ();
print ("== equipped weapon " + PlayerPrefs.GetInt (WeaponSelectionController.EQUIPED_WEAPON) + ", button " + shop.equipButtonImg.sprite.name);
// The level screen saves the chosen level.
PlayerPrefs.SetInt (LevelSelectionController.SELECTED_LEVEL, 1);
// SELECTED_LEVEL is saved first, because the loop below waits for Application.loadedLevel to equal
// it.
shop.play ();
// In the stub, Application.LoadLevelAsync only records the request. The load happens at the end of
// the following frame, clearing every object and setting Application.loadedLevel, so the loop
// below steps one frame at a time until that value matches.
frames (1);
print ("== play: button interactable " + shop.playButton.interactable + ", loading shown " + shop.loadingGO.activeSelf + ", skull at " + shop.loadingSkullGO.transform.eulerAngles);
while (Application.loadedLevel != PlayerPrefs.GetInt (LevelSelectionController.SELECTED_LEVEL)) frames (1);
print ("== loaded level " + Application.loadedLevel);

// The load emptied the scene, so the game scene is built from scratch, and Find no longer sees any
// shop object.
GameController game = Scenes.buildGame ();
GameObject player = GameObject.Find ("Player");
GrenadeThrow thrower = player.GetComponent<GrenadeThrow> ();
XP xp = player.GetComponent<XP> ();
// Sixty frames are 6 s of game time before the zombies are listed.
frames (60);
print ("== round: start weapon " + player.GetComponent<vp_FPWeaponHandler> ().StartWeapon + ", pause panel shown " + game.pauseGO.activeSelf + ", buttons shown " + game.UIButtonsGO.activeSelf);
// The prefab zombie sits under the inactive Prefabs holder, so only zombies in play are listed.
foreach (GameObject zombie in GameObject.FindGameObjectsWithTag ("zombie"))
	print ("   " + zombie.name + " at " + zombie.transform.position);

// The message reaches each component on Player that has a pickup method taking PickupParams or
// nothing. If none has one, the stub prints that it has no receiver.
player.SendMessage ("pickup", new PickupParams { pickupType = PickupType.Grenade, amount = 1 });
frames (1);
print ("== grenade pickup: grenades " + thrower.grenadeText.text + ", label scale " + thrower.grenadeText.transform.localScale);
// Three more frames, 0.3 s, pass before the label's scale is read again.
frames (3);
print ("   label scale after the pop " + thrower.grenadeText.transform.localScale);
// Creating comes before throwing, both called directly without any input.
thrower.createGrenade ();
thrower.throwGrenade ();
frames (1);
// The Grenade prefab is inactive, so the tag search finds the thrown copy.
print ("== thrown: grenades " + thrower.grenadeText.text + ", grenade at " + GameObject.FindGameObjectWithTag ("Grenade").transform.position);

player.SendMessage ("pickup", new PickupParams { pickupType = PickupType.Cash, amount = 50 });
// XP is added and a kill counted directly rather than through a zombie's death.
xp.addXP (10);
xp.zombieKilled ();
frames (1);
print ("== cash pickup and a kill: cash earned " + xp.cashText.text + ", XP " + xp.xpTextGO.GetComponent<UnityEngine.UI.Text> ().text + ", streak " + xp.streakSeconds + ", saved cash " + PlayerPrefs.GetInt (WeaponSelectionController.PLAYER_CASH) + ", kills " + XP.zombiesKilled + ", score " + xp.getScore ());

// The noise is placed at the player's own position, and each zombie's state then shows whether it
// reacted.
player.GetComponent<ActivateZombies> ().alertZombies (player.transform.position);
print ("== noise at the player:");
foreach (GameObject zombie in GameObject.FindGameObjectsWithTag ("zombie"))
	print ("   " + zombie.name + " " + Vector3.Distance (zombie.transform.position, player.transform.position).ToString ("F1") + " away: " + zombie.GetComponent<ZombieLean> ().state);

AccurateLob lob = player.GetComponent<AccurateLob> ();
// At the screen centre, the stub's Camera.ScreenPointToRay gives a ray straight along +z from the
// camera at the player's (0,1,0). Past any nearer collider, the first sphere it enters is the wall
// of radius 5 at (0,1,20), at the point (0,1,15).
Input.mousePosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
frames (1);
Vector3 aim = lob.target.position;
// The press shows as GetMouseButtonDown only in the next frame.
Input.PressMouseButton (0);
frames (1);
// 100 pixels right of centre, the ray direction before normalising is (100, 0, 720), pointing
// right of the first aim.
Input.mousePosition = new Vector3 (Screen.width / 2 + 100, Screen.height / 2, 0);
// Twenty frames are 2 s, longer than a Bomb's default flightTime of 1.5 s, so a bomb launched by
// the press has reached its targetPosition.
frames (20);
// Instantiate names each copy after its source with "(Clone)" added.
print ("== lob: aimed at " + aim + ", marker now at " + lob.target.position + ", bomb landed at " + GameObject.Find ("Bomb(Clone)").transform.position);

GameObject pickup = GameObject.Find ("CashPickup");
// Both colliders have radius 0.5 and now share a position, and the remover's collider is a
// trigger, so the next frame sends OnTriggerEnter to both objects.
pickup.transform.position = GameObject.Find ("PickupRemover").transform.position;
frames (1);
print ("== pickup in the removal trigger: active " + pickup.activeSelf);

GameObject attacker = GameObject.Find ("ZombieLean0");
vp_FPPlayerDamageHandler health = player.GetComponent<vp_FPPlayerDamageHandler> ();
// Each pass takes two frames. The loop stops once the stub's CurrentHealth, which starts at 1,
// drops to 0 or below.
while (health.CurrentHealth > 0) {
	// Standing 1.2 behind the player on z puts a child at local (0,0,1.2), where the prefab's
	// AttackTrigger sits, exactly on the player.
	attacker.transform.position = player.transform.position - new Vector3 (0, 0, 1.2f);
	frames (1);
	// Moving away ends the overlap, so the next approach is a fresh OnTriggerEnter. The stub sends
	// enter only for a pair that was not touching in the previous frame.
	attacker.transform.position = new Vector3 (0, 0, 10);
	frames (1);
	print ("== " + attacker.name + " attacks: health " + health.CurrentHealth + ", bar scale " + GameObject.Find ("HealthBar").transform.localScale.x);
}
print ("== game over: saved cash " + PlayerPrefs.GetInt (WeaponSelectionController.PLAYER_CASH) + ", saved XP " + PlayerPrefs.GetInt (WeaponSelectionController.PLAYER_XP));
// Two hundred frames are 20 s of game time before the results panel is read.
frames (200);
print ("== results: panel at " + game.gameOverGO.transform.position + ", kills " + game.zombiesKilledText.text + ", XP " + game.xpEarnedText.text + ", time " + game.survivalTimeText.text + ", cash " + game.cashEarnedText.text);
