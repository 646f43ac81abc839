using UnityEngine;

/// <summary>
/// On a label that AnimateGO pops: its tweens end with the "resetText" message, which puts the
/// label back to the scale it had at Start.
/// </summary>
public class ResetText : MonoBehaviour {

	private Vector3 originalScale;

	void Start () {
		originalScale = transform.localScale;
	}

	public void resetText(){
		transform.localScale = originalScale;
	}
}
