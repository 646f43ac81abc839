/*
 * Wakes zombies near a point so they react to a nearby sound.
 */
using UnityEngine;

public class ActivateZombies : MonoBehaviour {

	void Awake () {	
	}
	void Start () {	
	}	
	public void alertZombies(Vector3 center){
		Collider[] hitColliders = Physics.OverlapSphere(center, 15);
		for (int i = 0; i < hitColliders.Length; i++){
			// The tag is read from the root, so a hit on any child collider counts, and a zombie
			// with several colliders is messaged once per collider.
			if(hitColliders[i].gameObject.transform.root.tag.Contains("zombie")){
				hitColliders[i].gameObject.transform.root.SendMessage("alertNearBySound");			
			}
		}
	}
}
