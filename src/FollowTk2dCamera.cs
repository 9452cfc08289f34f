using UnityEngine;

[System.Serializable]
public class FollowTk2dCamera : MonoBehaviour {
	// World units in one metre of distance.
	const float unitsPerMeter = 10;
	
	public Transform tk2dcamera;
	public Transform player;
	
	public int compLevel1, compLevel2, compLevel3, compLevel4, compLevel5, compLevel6, compLevel7, compLevel8;
	
	public int freemeters;
	public int distancemeters;
	
	int complexityLevel;
	float startx;
	bool crashed;
	
	public virtual void Start() {
		startx = player.position.x;
	}
	
	// After the player has moved in this frame.
	public virtual void LateUpdate() {
		if (crashed) return;
		
		Vector3 t = tk2dcamera.position;
		t.x = player.position.x;
		tk2dcamera.position = t;
		
		distancemeters = (int)((player.position.x - startx) / unitsPerMeter);
		
		// Each threshold reached, free metres included, raises the difficulty once and in order.
		int[] compLevels = {compLevel1, compLevel2, compLevel3, compLevel4, compLevel5, compLevel6, compLevel7, compLevel8};
		while (complexityLevel < compLevels.Length && distancemeters + freemeters >= compLevels[complexityLevel]) {
			complexityLevel++;
			gameObject.SendMessage("SetComplexityLevel", complexityLevel);
		}
	}
	
	public virtual void Crashed() {
		crashed = true;
	}
}
