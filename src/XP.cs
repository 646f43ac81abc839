/*
 * Tracks a round's score, kill count and earned cash, and turns a decaying kill streak into a
 * score multiplier shown by a sprite and a bar. Start resets the shared counters. Each frame,
 * Update decays the streak, refreshes the cash label, picks the multiplier and then resizes the
 * bar. addXP scales points by the current multiplier, adds them to the static xp and the saved
 * "playerCash" pref, and extends the streak.
 */
using UnityEngine;
using System.Collections;

public class XP : MonoBehaviour{


    public GameObject xpTextGO,
                        totalCashGO;
    private UnityEngine.UI.Text xpText;
	private UnityEngine.UI.Text totalCashText;
	/// <summary>
	/// Static, so other scripts can read these without a reference; because statics outlive a scene
	/// reload, Start resets them.
	/// </summary>
	public static int multiplier = 1,
                        xp,
                        zombiesKilled;
	private Vector3 XPTextOriginalScale,
                    XPTextScaled,
                    ZombieTextOriginalScale,
                    ZombieTextScaled;
    public UnityEngine.UI.Image multiplierImage;
	public Sprite   x1,
	                x2,
                    x3,
                    x4;
	public GameObject streakBar;
    private RectTransform streakBarRect;
	public float streakSeconds = 0;
    private int playerCash;
    public static int cashEarned;
    public UnityEngine.UI.Text cashText;




    void Awake () {
    	xpText = xpTextGO.GetComponent<UnityEngine.UI.Text>();
        streakBarRect = streakBar.transform.GetComponent<RectTransform>();
        totalCashText = totalCashGO.GetComponent<UnityEngine.UI.Text>();

    }

    void Start() {
        Time.timeScale = 1;
        playerCash = PlayerPrefs.GetInt(WeaponSelectionController.PLAYER_CASH);
        cashEarned = 0;
		xp = 0;
		zombiesKilled = 0;
		multiplier = 1;
		streakSeconds = 0;
    	XPTextOriginalScale = xpText.transform.localScale;
        XPTextScaled = new Vector3(XPTextOriginalScale.x + 3, XPTextOriginalScale.y + 3 ,1);
        ZombieTextScaled = new Vector3(ZombieTextOriginalScale.x + 3, ZombieTextOriginalScale.y + 3 ,1);
        totalCashText.text = PlayerPrefs.GetInt("playerCash", 0).ToString();
	}

    void Update() {
        if (streakSeconds > 0) {
            // Decays at 1.5 per second, so the 3 seconds one kill adds last about 2 seconds; an
            // overshoot below zero is set to 0 on the next frame.
            streakSeconds -= (Time.deltaTime * 1.5f);
        }
        else {
            streakSeconds = 0;
        }

        cashText.text = cashEarned.ToString();

        calculateMultiplier();
        updateStreakBar();
    }

    void updateStreakBar() {
        float streakBarX = Map.map(streakSeconds, 0, 40, 0, 1.5f);
        // The clamp keeps a long streak from stretching the bar past 1.5, and the bar's position
        // is derived from that clamped width.
        if (streakBarX > 1.5f) {
            streakBarX = 1.5f;
        }
        streakBarRect.localScale = new Vector3(streakBarX,streakBarRect.localScale.y,streakBarRect.localScale.z);
        float streakBarXPos = Map.map(streakBarX, 0, 1.5f, -259, -187);
        streakBarRect.localPosition = new Vector3(streakBarXPos, streakBarRect.localPosition.y, streakBarRect.localPosition.z);
    }

    IEnumerator decreaseStreakSeconds() {
        yield return new WaitForSeconds(1);
        if (streakSeconds > 0) {
            streakSeconds--;
        }
    }

    void calculateMultiplier() {
        // A streak above 0 and up to 5 matches no branch, so the previous multiplier stays;
        // decaying from 6 to 4 keeps x2 until 0.
        if (streakSeconds == 0) {
            multiplier = 1;
            multiplierImage.sprite = x1;
        }
        else if (streakSeconds > 5 && streakSeconds <= 15) {
            multiplier = 2;
            multiplierImage.sprite = x2;
        }
        else if (streakSeconds > 15 && streakSeconds <= 25) {
            multiplier = 3;
            multiplierImage.sprite = x3;
        }
        else if (streakSeconds > 25) {
            multiplier = 4;
            multiplierImage.sprite = x4;
        }
    }

	public void addXP(int _xp) {
		XP.xp += _xp * multiplier;
		xpText.text = XP.xp.ToString();
        
		// The saved cash gains the multiplied points, and Start reads the same key for the total
		// label.
		PlayerPrefs.SetInt("playerCash", PlayerPrefs.GetInt("playerCash") + (_xp * multiplier));

        AnimateGO.scaleTo(XPTextScaled, xpText.gameObject);
		// Added after scoring, so this kill's points use the multiplier from before it.
		streakSeconds += 3;

	}

    void pickup(PickupParams pickupParam) {
        if (pickupParam.pickupType == PickupType.Cash) {
            // Cash pickups change only these in-memory totals; nothing shown saves them.
            playerCash += pickupParam.amount;
            cashEarned += pickupParam.amount;
            print("player cash: " + playerCash + " : " + cashEarned);
        }
    }

    public void zombieKilled() {
        zombiesKilled++;
    }

    public int getScore() {
        return XP.xp;
    }




}
