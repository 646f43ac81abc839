using UnityEngine;

public class ZombieLean : MonoBehaviour {

	public float attackingPower;
	public float health = 100;
	internal CharacterState state = CharacterState.Idle;

	// Sent by ActivateZombies when a noise is heard nearby: the idle zombie starts walking.
	public void alertNearBySound(){
		state = CharacterState.Walk1;
	}
}
