/*
 * Static helpers stop any running iTween tweens on an object and then start a fresh one. This is
 * either a 0.2-second scale tween or a 2-second move to screen centre.
 */
using UnityEngine;

abstract public class AnimateGO {

	public static void scaleBy(float amount, GameObject go){
		iTween.Stop (go);
		// Multiplying the current scale means that a repeat call during a tween compounds from the
		// partly scaled size.
		iTween.ScaleTo(go, iTween.Hash("scale", go.transform.localScale*amount, "time", 0.2f, 
			                                  "delay", 0.001, "oncomplete", "resetText" ));
	}
	
	public static void scaleTo(Vector3 newScale, GameObject go){
		iTween.Stop (go);
		iTween.ScaleTo(go, iTween.Hash("scale", newScale, "time", 0.2f, 
			                                  "delay", 0.001, "oncomplete", "resetText" ));
	}

	public static void scaleByDouble(GameObject go){
		iTween.Stop (go);
		iTween.ScaleTo(go, iTween.Hash("scale", go.transform.localScale*2, "time", 0.2f, 
		                               "delay", 0.001, "oncomplete", "resetText" ));
	}

	public static void moveToMiddleOfScreen(GameObject go){
		iTween.Stop (go);
		// The target is in screen pixels, and ignoretimescale keeps the move running when
		// Time.timeScale is zero.
		iTween.MoveTo (go, iTween.Hash ("position", new Vector3 (Screen.width / 2, Screen.height/2, go.transform.position.z), "time", 2 ,"ignoretimescale", true)); 
	}
}
