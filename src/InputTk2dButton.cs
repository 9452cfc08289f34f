/*
 * Turns taps on a sprite into messages. While the object is enabled, DetectHit listens for taps.
 * Start scales the sprite's half-size from a 960×640 layout to the screen and computes an offset.
 * A tap inside the resulting box sends messageName to targetObject.
 */
using UnityEngine;

[System.Serializable]
public class InputTk2dButton : MonoBehaviour {
	public string messageName;
	public GameObject targetObject;	
	public Transform tk2dcamera;
	
	float bsx;
	float bsy;
	
	float bsxO;
	float bsyO;
	Transform mytransform;
	
	public InputTk2dButton() {
	}
	
	public virtual void Start() {
		Debug.Log((tk2dcamera.GetComponent(typeof(tk2dCamera)) as tk2dCamera).ScaledResolution);
		mytransform = transform;
		Vector3 bounds = (GetComponent(typeof(tk2dSprite)) as tk2dSprite).GetBounds().extents;
		bsx = (bounds.x* Screen.width/960);
		bsy = (bounds.y* Screen.height/640);	
		
		// At 960×640 both offsets are 0; on a 1920-wide screen, bsxO is 960 × 1920 / 960 × 1.5 =
		// 2880.
		bsxO = ((Screen.width-960)* Screen.width/960) * 1.5f;
		bsyO = ((Screen.height-640)* Screen.height/640);	
	}
	
	public virtual void OnEnable() {
		// The handler is added on enable and removed on disable, so a disabled button ignores taps
		// and handlers are not added twice.
		Gesture.onMultiTapE += DetectHit;
	}
	
	public virtual void OnDisable() {
		Gesture.onMultiTapE -= DetectHit;
	}
	
	public virtual void DetectHit(Tap tap) {
		// No hit box until Start has set it up, as when the button is enabled between frames.
		if (mytransform == null) return;

		// All four bounds are inclusive and are measured relative to the camera position.
		if (tap.pos.x >= mytransform.position.x+bsxO-bsx - tk2dcamera.position.x)
			if (tap.pos.x <= mytransform.position.x+bsxO+bsx - tk2dcamera.position.x) 
				if (tap.pos.y >= mytransform.position.y+bsyO-bsy - tk2dcamera.position.y)
					if (tap.pos.y <= mytransform.position.y+bsyO+bsy - tk2dcamera.position.y)
						targetObject.SendMessage(messageName);
	}
	
	public virtual void Main() {
	}
}
