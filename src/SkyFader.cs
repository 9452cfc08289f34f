/*
 * Sets the alpha of its tk2dSprite, either at once to 1 or, as a coroutine yielding each frame,
 * down to 0 over the given seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SkyFader : MonoBehaviour {
	public virtual void ShowIt() {
		SetAlpha(1);
	}
	
	public virtual IEnumerator FadeOut(float seconds) {
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			SetAlpha(1 - t / seconds);
			yield return null;
		}
		SetAlpha(0);
	}
	
	public virtual void SetAlpha(float a) {
		tk2dSprite sprite = GetComponent(typeof(tk2dSprite)) as tk2dSprite;
		Color c = sprite.color;
		c.a = a;
		sprite.color = c;
	}
}
