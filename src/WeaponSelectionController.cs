/*
 * Runs a weapon shop screen: next and prev step through numbered weapon slots, slide the camera
 * along x, and refresh the stat texts and the equip button for the current slot. Lock state, the
 * equipped slot and the player's cash are kept in PlayerPrefs, not in fields, so every check
 * rereads them. The equip button's sprite also records the slot's state: equipWeapon reads it to
 * choose between equipping and buying, so updateLocks must run after each slot change or purchase.
 * A purchase lowers the stored cash at once, and Update then counts the displayed cash down toward
 * it. play shows a spinner and loads the saved level asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeaponSelectionController : MonoBehaviour {

	public GameObject mainCamera;
	public Image equipButtonImg;
	public Sprite equipImage;
	public Sprite equippedImage;
	public Sprite buyImage;
	public GameObject nextButtonGO;
	public GameObject prevButtonGO;

	public Text gunNameText;
	public Text damageText;
	public Text accuracyText;
	public Text fireRateText;
	public Text rangeText;
	public Text costText;
	public Text playerCashText;
	public GameObject loadingGO;
	public GameObject loadingSkullGO;
	public Button playButton;

	/// <summary>
	/// One-based slot index, kept between 1 and maxWeapons by next and prev.
	/// </summary>
	int currentWeapon = 1;
	int equipedWeapon = 1;
	/// <summary>
	/// World units the camera moves along x per slot step.
	/// </summary>
	public int gap = 65;
	/// <summary>
	/// Upper bound for navigation and lock setup; tryToBuy and updateWeaponSpecs only have cases
	/// for slots 1 to 8.
	/// </summary>
	public int maxWeapons = 8;
	/// <summary>
	/// Direction sign, +1 for next and -1 for prev, multiplied by gap in adjustCameraPos.
	/// </summary>
	int offset = 1;
	/// <summary>
	/// Cash as displayed, which can sit above the stored value while Update counts it down.
	/// </summary>
	int playerCash;
	[HideInInspector]
	public static string EQUIPED_WEAPON = "equipedWeapon";
	[HideInInspector]
	public static string PLAYER_CASH = "playerCash";
	[HideInInspector]
	public static string PLAYER_XP = "playerXP";

	// Use this for initialization
	void Start () {
		// timeScale carries over between scenes, so this clears any pause left by an earlier
		// scene; the camera tween runs on scaled time.
		Time.timeScale = 1;
		loadingGO.SetActive (false);
		currentWeapon = 1;
		offset = 1;
		// Falls back to slot 1 when no equipped slot has been saved.
		equipedWeapon = PlayerPrefs.GetInt(EQUIPED_WEAPON,1);
		playerCash = PlayerPrefs.GetInt("playerCash",0);
		playerCashText.text = playerCash.ToString();
		updateNavButtons();
		updateWeaponSpecs();
		// setupLocks must come before updateLocks so that on first launch slot 1 already reads as
		// unlocked.
		setupLocks ();
		updateLocks ();
		AdsManager.SharedObject ().ShowBanner ();
		AdsManager.SharedObject ().ShowInterstitialAd ();
	}

	void setupLocks(){
		// A missing "weapon1" key means no lock state has been saved yet; this marks slot 1
		// unlocked and equipped and every other slot locked.
		if (PlayerPrefs.GetString ("weapon1",string.Empty) == string.Empty) {
			print ("setting up locks");
			PlayerPrefs.SetString ("weapon1","unlocked");
			PlayerPrefs.SetInt (EQUIPED_WEAPON, 1);
			// With maxWeapons 8 this writes the keys weapon2 to weapon8.
			for (int i = 2; i <= maxWeapons; i++) {
				PlayerPrefs.SetString ("weapon" + i, "locked");
			}
		}
	}

	void updateLocks(){
		// GetString returns an empty string for a missing key, so a slot with no saved state is
		// treated as locked.
		if (PlayerPrefs.GetString ("weapon" + currentWeapon) == "unlocked") {
			print ("weapon" + currentWeapon + " is unlocked");
			// Compares against the stored equipped slot, so a new equip shows up without updating
			// any field.
			if (PlayerPrefs.GetInt (EQUIPED_WEAPON) == currentWeapon)
				equipButtonImg.sprite = equippedImage;
			else
				equipButtonImg.sprite = equipImage;
		} else {
			print ("weapon" + currentWeapon + " is locked");
			// equipWeapon reads this sprite as the signal to attempt a purchase.
			equipButtonImg.sprite = buyImage;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape loads the scene one before this one in build order.
		if (Input.GetKeyDown ("escape"))
			Application.LoadLevel (Application.loadedLevel - 1);
		// Counts only downward, one unit per frame: after buying a 500 weapon with 1500 cash, the
		// text goes from 1500 to 1000 over 500 frames.
		if (playerCash > PlayerPrefs.GetInt("playerCash")) {
			playerCash--;
			playerCashText.text = playerCash.ToString();
		}
		
	}

	/// <summary>
	/// At the last slot nothing moves, and only the nav buttons are refreshed.
	/// </summary>
	public void next(){
		if(currentWeapon < maxWeapons){
			currentWeapon++;
			// Must be set before adjustCameraPos, which reads it to choose the direction.
			offset = 1;
			adjustCameraPos();
			updateWeaponSpecs();
			updateLocks();
		}
		updateNavButtons();
		print("current weapon: "+currentWeapon);
	}

	public void prev(){
		if(currentWeapon > 1){
			currentWeapon--;
			// Negative so the camera moves back by gap.
			offset = -1;
			adjustCameraPos();
			updateWeaponSpecs();
			updateLocks();
		}
		updateNavButtons();
		print("current weapon: "+currentWeapon);
	}

	/// <summary>
	/// The current sprite decides the action; after a successful purchase, updateLocks switches it
	/// to the equip sprite, so a second tap equips the weapon.
	/// </summary>
	public void equipWeapon(){
		if (equipButtonImg.sprite != equippedImage) {
			if(equipButtonImg.sprite == equipImage){
				PlayerPrefs.SetInt(EQUIPED_WEAPON,currentWeapon);
			}else if(equipButtonImg.sprite == buyImage){
				tryToBuy();
			}
			updateLocks();
		}else{
			print("weapon already equipped");
		}
	}

	/// <summary>
	/// On success this writes the reduced cash and unlocks the slot; with too little cash it writes
	/// nothing and the slot stays locked.
	/// </summary>
	void tryToBuy(){
		switch (currentWeapon) {
		case 1:
			// Cash equal to the cost is enough, e.g. 500 cash buys a 500 gun.
			if( playerCash >= WeaponSpecs.revolver.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.revolver.cost);
				PlayerPrefs.SetString ("weapon1","unlocked");
			}
			break;
		case 2:
			if( playerCash >= WeaponSpecs.pistol.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.pistol.cost);
				PlayerPrefs.SetString ("weapon2","unlocked");
			}
			break;
		case 3:
			if( playerCash >= WeaponSpecs.oldMachineGun.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.oldMachineGun.cost);
				PlayerPrefs.SetString ("weapon3","unlocked");
			}
			break;
		case 4:
			if( playerCash >= WeaponSpecs.assaultRifle.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.assaultRifle.cost);
				PlayerPrefs.SetString ("weapon4","unlocked");
			}
			break;
		case 5:
			if( playerCash >= WeaponSpecs.shotgun.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.shotgun.cost);
				PlayerPrefs.SetString ("weapon5","unlocked");
			}
			break;
		case 6:
			if( playerCash >= WeaponSpecs.ak47.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.ak47.cost);
				PlayerPrefs.SetString ("weapon6","unlocked");
			}
			break;
		case 7:
			if( playerCash >= WeaponSpecs.skorpian.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.skorpian.cost);
				PlayerPrefs.SetString ("weapon7","unlocked");
			}
			break;
		case 8:
			if( playerCash >= WeaponSpecs.ump45.cost ){
				PlayerPrefs.SetInt("playerCash",playerCash - WeaponSpecs.ump45.cost);
				PlayerPrefs.SetString ("weapon8","unlocked");
			}
			break;
		// Slots outside 1 to 8 cannot be bought.
		default:
			break;
		}
		// Shows the unchanged field value; Update brings the text down to the new stored cash.
		playerCashText.text = playerCash.ToString();
	}
	
	/// <summary>
	/// Stats are shown with a % suffix and cost with a $ suffix; slots outside 1 to 8 leave the
	/// texts as they were.
	/// </summary>
	void updateWeaponSpecs(){
		if(currentWeapon == 1){
			gunNameText.text = WeaponSpecs.revolver.name;
			damageText.text = WeaponSpecs.revolver.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.revolver.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.revolver.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.revolver.range.ToString()+"%";
			costText.text = WeaponSpecs.revolver.cost.ToString()+"$";
		}else if(currentWeapon == 2){
			gunNameText.text = WeaponSpecs.pistol.name;
			damageText.text = WeaponSpecs.pistol.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.pistol.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.pistol.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.pistol.range.ToString()+"%";
			costText.text = WeaponSpecs.pistol.cost.ToString()+"$";
		}else if(currentWeapon == 3){
			gunNameText.text = WeaponSpecs.oldMachineGun.name;
			damageText.text = WeaponSpecs.oldMachineGun.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.oldMachineGun.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.oldMachineGun.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.oldMachineGun.range.ToString()+"%";
			costText.text = WeaponSpecs.oldMachineGun.cost.ToString()+"$";
		}else if(currentWeapon == 4){
			gunNameText.text = WeaponSpecs.assaultRifle.name;
			damageText.text = WeaponSpecs.assaultRifle.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.assaultRifle.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.assaultRifle.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.assaultRifle.range.ToString()+"%";
			costText.text = WeaponSpecs.assaultRifle.cost.ToString()+"$";
		}else if(currentWeapon == 5){
			gunNameText.text = WeaponSpecs.shotgun.name;
			damageText.text = WeaponSpecs.shotgun.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.shotgun.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.shotgun.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.shotgun.range.ToString()+"%";
			costText.text = WeaponSpecs.shotgun.cost.ToString()+"$";
		}else if(currentWeapon == 6){
			gunNameText.text = WeaponSpecs.ak47.name;
			damageText.text = WeaponSpecs.ak47.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.ak47.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.ak47.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.ak47.range.ToString()+"%";
			costText.text = WeaponSpecs.ak47.cost.ToString()+"$";
		}else if(currentWeapon == 7){
			gunNameText.text = WeaponSpecs.skorpian.name;
			damageText.text = WeaponSpecs.skorpian.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.skorpian.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.skorpian.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.skorpian.range.ToString()+"%";
			costText.text = WeaponSpecs.skorpian.cost.ToString()+"$";
		}else if(currentWeapon == 8){
			gunNameText.text = WeaponSpecs.ump45.name;
			damageText.text = WeaponSpecs.ump45.damage.ToString()+"%";
			accuracyText.text = WeaponSpecs.ump45.accuracy.ToString()+"%";
			fireRateText.text = WeaponSpecs.ump45.fireRate.ToString()+"%";
			rangeText.text = WeaponSpecs.ump45.range.ToString()+"%";
			costText.text = WeaponSpecs.ump45.cost.ToString()+"$";
		}
	}
	
	public void play(){
		// Disabling the button keeps repeated taps from starting more loads.
		playButton.interactable = false;
		loadingGO.SetActive (true);
		// ignoretimescale keeps the skull spinning whatever timeScale is, and the loop lasts until
		// the scene changes.
		iTween.RotateBy(loadingSkullGO,iTween.Hash("z",-3,"time",10,"looptype",iTween.LoopType.loop,"ignoretimescale",true));
		StartCoroutine (loadLevel());
	}

	IEnumerator loadLevel(){
		// Uses the level index saved under LevelSelectionController's key; GetInt returns 0 when
		// nothing is saved.
		AsyncOperation async = Application.LoadLevelAsync (PlayerPrefs.GetInt (LevelSelectionController.SELECTED_LEVEL));
		yield return async;
		print ("loading complete");
	}

	/// <summary>
	/// Hides prev at slot 1 and next at the last slot, so the bound checks in next and prev are
	/// seldom reached.
	/// </summary>
	void updateNavButtons(){
		if(currentWeapon == 1){
			prevButtonGO.SetActive(false);
		}else{
			prevButtonGO.SetActive(true);
		}
		if(currentWeapon == maxWeapons){
			nextButtonGO.SetActive(false);
		}else{
			nextButtonGO.SetActive(true);
		}
	}

	void adjustCameraPos(){
		// Moves by offset times gap over two seconds, for example +65 on next with the default
		// gap; iTween sends the onstart and oncomplete callback names to the camera object.
		iTween.MoveBy(mainCamera,iTween.Hash("x",offset*gap,"time",2,
		                                     "onstart","deactivateButtons",
		                                     "oncomplete","activateButtons"));
	}
}
