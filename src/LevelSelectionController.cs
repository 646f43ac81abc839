/*
 * Holds only the PlayerPrefs key under which the chosen level is saved.
 */
using UnityEngine;

public class LevelSelectionController : MonoBehaviour {

	[HideInInspector]
	public static string SELECTED_LEVEL = "selectedLevel";
}
