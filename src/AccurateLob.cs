/*
 * Each frame moves the target marker to the mouse ray's hit point and, on left click, spawns a
 * bomb aimed there.
 */
using UnityEngine;

[System.Serializable]
public class AccurateLob : MonoBehaviour {
		
	public Transform target;
	public GameObject bomb;

	public void Update()
	{
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit wallHit;
        // With no hit within 100 units, the target keeps its last position.
        if (Physics.Raycast(ray.origin, ray.direction, out wallHit, 100)) target.position = wallHit.point;
		if (Input.GetMouseButtonDown(0))
		{
			GameObject bombInstance = (GameObject)Instantiate(bomb);
			// The bomb prefab needs a Bomb component, or the next line throws.
			Bomb bombScript = (Bomb)bombInstance.GetComponent(typeof(Bomb));
			bombScript.targetPosition = target.position;
		}
	}

} 
