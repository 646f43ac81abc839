/*
 * Deactivates any Pickup-tagged object that enters this trigger.
 */
using UnityEngine;

public class RemovePickups : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {		
		if(col.gameObject.tag == "Pickup"){
			col.gameObject.SetActive(false);
		}
	}
}
