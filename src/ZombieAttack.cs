/*
 * Trigger hits on an object whose root is tagged Player send that root a Damage message carrying
 * the attack power cached once at Start from the root ZombieLean.
 */
using UnityEngine;

public class ZombieAttack : MonoBehaviour {
	private float zombieAttackPower;

	// Use this for initialization
	void Start () {
		zombieAttackPower = transform.root.GetComponent<ZombieLean>().attackingPower;
	}
	
	void OnTriggerExit(Collider obj){
		print("On trigger exit: " + obj.gameObject.name);
	}
	
	void OnTriggerEnter(Collider obj){
		print("Attacked: " + obj.gameObject.name);
		
		//attack player
		if(obj.gameObject.transform.root.tag=="Player" && transform.root.GetComponent<ZombieLean>().health > 0){
			obj.transform.root.gameObject.SendMessage("Damage", zombieAttackPower);
		}
		
		
	}
}
