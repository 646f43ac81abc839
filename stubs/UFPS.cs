// Stand-in for the UFPS player parts (outside code, not here): only the members the game's
// scripts call. Health runs from 1 (full) down; Damage lowers it by the amount sent.
using UnityEngine;

public class vp_FPPlayerDamageHandler : MonoBehaviour {
	public float CurrentHealth = 1;

	public void Damage (float damage) { CurrentHealth -= damage; }
}

public class vp_FPWeaponHandler : MonoBehaviour {
	public int StartWeapon;
}
