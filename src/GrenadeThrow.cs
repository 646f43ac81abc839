/*
 * Keeps a grenade count shown in a text field. createGrenade spawns a grenade frozen at this
 * object, and throwGrenade then frees it and pushes it forward.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadeThrow : MonoBehaviour {

	public GameObject grenadePref;
	public Text grenadeText;
	private GameObject grenade;
	private int amount = 2;
	public float throwPower = 300f;

	// Use this for initialization
	void Start () {
		amount = 2;
		updateText();
	}

	private void updateText(){
		grenadeText.text = amount.ToString();
	}

	/// <summary>
	/// Only Grenade pickups add to the count, and the label is enlarged as feedback.
	/// </summary>
	private void pickup(PickupParams pickupParam){
		if(pickupParam.pickupType == PickupType.Grenade)
		{
			amount += pickupParam.amount;
			updateText();
			AnimateGO.scaleBy(2,grenadeText.gameObject);
		}
	}
	
	public void createGrenade()
	{
		if (amount > 0) {
			print("create grenade");
			grenade = (GameObject)GameObject.Instantiate(grenadePref,transform.position,Quaternion.identity);
			grenade.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			amount--;
			updateText();
		}
		else {
			// Clearing the reference makes a later throwGrenade do nothing when no grenades were
			// left.
			grenade = null;		
		}
	}

	public void throwGrenade()
	{
		if(grenade!=null)
		{
			grenade.rigidbody.constraints = RigidbodyConstraints.None;
			// A single push of throwPower along this object's forward direction.
			grenade.rigidbody.AddForce(transform.forward*throwPower);
		}
	}
}
