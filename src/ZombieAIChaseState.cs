/*
 * Concrete chase state that uses the base chase behaviour unchanged.
 */
using UnityEngine;

public class ZombieAIChaseState : ZombieAIBaseChaseState {
	
}
