/*
 * Each frame resizes and moves a health bar from the player's current health. The first frame that
 * health is zero or below, it messages GameController to run gameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

	private vp_FPPlayerDamageHandler playerHealth;
	public RectTransform healthBarRect;
	private bool playerDead;

	// Use this for initialization
	void Start () {
		playerHealth = transform.GetComponent<vp_FPPlayerDamageHandler> ();	
		playerDead = false;
	}
	
	// Update is called once per frame
	void Update () {
		updateHealthBar ();
		if (isPlayerDead() && !playerDead) {

			GameObject.Find("GameController").transform.SendMessage("gameOver");
			// The flag stops gameOver from being sent again on later frames.
			playerDead = true;
		}
	}

	void gameOver(){
		print ("game over");
	}

	private bool isPlayerDead(){
		if (playerHealth.CurrentHealth <= 0) {
			return true;	
		}
		return false;
	}

	private void updateHealthBar()
	{
		float value = Map.map (playerHealth.CurrentHealth, 0f, 1f, 0f, 1.5f);
		// Clamping keeps the width scale within 0 to 1.5 whatever Map.map returns.
		if (value > 1.5f) {
			value = 1.5f;		
		}
		if (value < 0) {
			value = 0;			
		}

		healthBarRect.localScale = new Vector3(value, healthBarRect.localScale.y, healthBarRect.localScale.z);
		// The x position follows the clamped scale, so it stays pinned between -259 and -187.
		float position = Map.map (value, 0f, 1.5f, -259f, -187);

		healthBarRect.localPosition = new Vector3(position, healthBarRect.localPosition.y, healthBarRect.localPosition.z);
	}
	
}
