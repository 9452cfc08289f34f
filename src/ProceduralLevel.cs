using UnityEngine;

[System.Serializable]
public class ProceduralLevel : MonoBehaviour {
	// Power-ups that the level may place; GameManager.AddPowerUp arms them.
	public bool canAddPowerFlash;
	public bool canAddPowerCar;
	public bool canAddPowerMoto;
}
