/*
 * Runs one game session: it spawns zombie prefabs at random spawn points on a repeating timer,
 * counts survival time, and drives the pause and game-over panels. On game over it adds the
 * session's cash and XP to the stored PlayerPrefs totals and shows the game-over panel two seconds
 * later. One second after that, Update counts each shown result up by one per frame until it
 * reaches the session totals. The remaining handlers reload the current scene or load scene 1 or
 * scene 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public int zombieGenerationSpeed;
	public List<GameObject> spawnPoints;
	public GameObject zombieLeanPrefab;
	public int maxZombiesInScene = 40;
	public int zombiesCreated;
	public GameObject pauseGO;	
	public GameObject gameOverGO;	
	private Vector3 pauseGOOrigPos;
	public GameObject UIButtonsGO;
	private float time;	
	public Text zombiesKilledText;
	public Text xpEarnedText;
	public Text survivalTimeText;
	public Text cashEarnedText;
	private int zombiesKilledShown; 
	private int xpEarnedShown;
	private int survivalTimeShown;
	private int cashEarnedShown;	
	private bool updateResults;
			
	// Use this for initialization
	void Start () {
		Time.timeScale=1;
		// Starts the player with the saved equipped weapon, or weapon 1 if none is saved.
		GameObject.FindGameObjectWithTag("Player").transform.GetComponent<vp_FPWeaponHandler>().StartWeapon = PlayerPrefs.GetInt(WeaponSelectionController.EQUIPED_WEAPON, 1);
		updateResults = false;
		// The first spawn happens immediately, then one every zombieGenerationSpeed seconds.
		InvokeRepeating("generateZombies", 0f, zombieGenerationSpeed);	
		// Panels wait at twice the screen height, above the visible area, so they can slide down
		// to the middle and back up.
		pauseGOOrigPos = new Vector3(Screen.width/2,Screen.height*2,1f);
		pauseGO.transform.position = pauseGOOrigPos;
		pauseGO.SetActive(false);
		gameOverGO.transform.position = pauseGOOrigPos;
		gameOverGO.SetActive(false);
		UIButtonsGO.SetActive (true);
		time = 0;
		AdsManager.SharedObject().HideBanner();
	}

	public void onPause()
	{
		print ("screen mid: "+ Screen.width/2 +" : " + Screen.height/2);
		pauseGO.SetActive(true);
		iTween.MoveTo (pauseGO.gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2, Screen.height/2, pauseGO.transform.position.z), "time", 2 ,"ignoretimescale", true)); 
		UIButtonsGO.SetActive (false);
		AdsManager.SharedObject().ShowInterstitialAd();
	}
	public void onResume()
	{
		iTween.MoveTo (pauseGO.gameObject, iTween.Hash ("position", pauseGOOrigPos, "time", 2 ,"ignoretimescale", true)); 
		// Deactivation waits until after the 2-second slide out has finished.
		Invoke ("hidePauseMenu", 3f);
		UIButtonsGO.SetActive (true);
	}	


	public void gameOver()
	{
		print ("game over controller");
		print ("updating preferences");
		// Adds to the stored totals rather than replacing them, and a missing key reads as 0.
		PlayerPrefs.SetInt("playerCash", PlayerPrefs.GetInt("playerCash")+XP.cashEarned);
		PlayerPrefs.SetInt(WeaponSelectionController.PLAYER_XP, PlayerPrefs.GetInt(WeaponSelectionController.PLAYER_XP)+XP.xp);
		Invoke ("showGameOverUI", 2f);
		UIButtonsGO.SetActive(false);
		AdsManager.SharedObject().ShowInterstitialAd();
	}

	private void showGameOverUI(){
		GameObject.Find("RootUI").transform.BroadcastMessage("onPause", SendMessageOptions.DontRequireReceiver);
		gameOverGO.SetActive (true);
		AnimateGO.moveToMiddleOfScreen (gameOverGO);
		Invoke ("updateResultsTexts", 1f);
	}
	private void updateResultsTexts()
	{
		updateResults = true;
	}
	public void hidePauseMenu(){
		pauseGO.SetActive(false);
	}	

	public void onRestart()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	public void onNext()
	{
		Application.LoadLevel(1);
	}

	public void onMenu()
	{
		Application.LoadLevel(0);	
	}
	public void increaseGenerationSpeed(){
		// The repeat rate can't be changed in place, so the timer is cancelled and restarted; for
		// example, 5 seconds becomes 4, with one immediate spawn.
		CancelInvoke("generateZombies");
		zombieGenerationSpeed--;
		InvokeRepeating("generateZombies",0.0f, zombieGenerationSpeed);
	}
	private void generateZombies(){
		// The cap counts every zombie-tagged object currently in the scene.
		if(GameObject.FindGameObjectsWithTag("zombie").Length < maxZombiesInScene)
		{
			spawnPoints = GameObject.FindGameObjectsWithTag ("SpawnPoint").ToList();
			// The integer Random.Range excludes its maximum, so with 3 spawn points this gives
			// 1–3, and subtracting one gives indices 0–2.
			int randomNumber = UnityEngine.Random.Range(1, spawnPoints.Count+1);
			GameObject zombie = (GameObject)GameObject.Instantiate(zombieLeanPrefab, spawnPoints[randomNumber-1].transform.position, Quaternion.identity);
			zombie.name = "ZombieLean"+zombiesCreated;
			zombiesCreated++;
		}
	}

	void Update(){
		if(!updateResults){
			// Time keeps accumulating until the results start, so it includes the three seconds
			// after game over.
			time += Time.deltaTime;
		} else {

			if(zombiesKilledShown < XP.zombiesKilled)
			{
				zombiesKilledShown++;
				zombiesKilledText.text = zombiesKilledShown.ToString();	
			}
			//display xp
			if(xpEarnedShown < XP.xp){
				xpEarnedShown++;
				xpEarnedText.text = xpEarnedShown.ToString();
			}
			//display survival time
			if(survivalTimeShown < time){
				// Each frame adds one shown second, so 125 seconds ends as "02 : 05".
				survivalTimeShown++;
				int minutes = survivalTimeShown / 60;
				int seconds = survivalTimeShown % 60;
				survivalTimeText.text = string.Format("{0:00} : {1:00}",minutes, seconds);
			}
			//display cash earned
			if(cashEarnedShown < XP.cashEarned){
				cashEarnedShown++;
				cashEarnedText.text = cashEarnedShown.ToString();
			}
		}
	}
}
