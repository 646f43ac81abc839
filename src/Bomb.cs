using UnityEngine;

public class Bomb : MonoBehaviour {

	public Vector3 targetPosition;
	public float flightTime = 1.5f;
	public float arcHeight = 5f;
	private Vector3 startPosition;
	private float flown;

	void Start () {
		startPosition = transform.position;
	}

	public void Update()
	{
		flown += Time.deltaTime;
		if (flown > flightTime) flown = flightTime;
		float t = flown / flightTime;
		// A straight line to the target with a parabola on top that is 0 at both ends, so the
		// bomb lands exactly on targetPosition.
		transform.position = Vector3.Lerp(startPosition, targetPosition, t) + Vector3.up * (4 * arcHeight * t * (1 - t));
	}
}
