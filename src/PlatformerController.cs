/*
 * Moves the player along x at a speed that other scripts set and read, while canControl allows it.
 * On FallDown or SetStopFlying it puts the player back at the height recorded in Start.
 */
using UnityEngine;

[System.Serializable]
public class PlatformerController : MonoBehaviour {
	public bool canControl = true;
	
	float overallSpeedMultiplier;
	
	float groundY;
	
	public virtual void Start() {
		groundY = transform.position.y;
	}
	
	public virtual void Update() {
		if (canControl) {
			// The player moves forward one world unit a second for each unit of the multiplier.
			Vector3 t = transform.position;
			t.x += overallSpeedMultiplier * Time.deltaTime;
			transform.position = t;
		}
	}
	
	public virtual float getOverallSpeedMultiplier() {
		return overallSpeedMultiplier;
	}
	
	public virtual void setOverallSpeedMultiplier(float m) {
		overallSpeedMultiplier = m;
	}
	
	public virtual void SetStopFlying() {
		FallDown();
	}
	
	public virtual void FallDown() {
		Vector3 t = transform.position;
		t.y = groundY;
		transform.position = t;
	}
}
