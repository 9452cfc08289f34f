// Stand-in for the LeanTween library: moveLocal adds a mover that takes the local position linearly to the target.
using UnityEngine;

public enum LeanTweenType { linear }

public class LeanTween : MonoBehaviour {
	Vector3 from, to;
	float time, elapsed;
	bool repeat;

	public static void moveLocal(GameObject o, Vector3 to, float time, object[] options) {
		LeanTween l = o.AddComponent<LeanTween>();
		l.from = o.transform.localPosition;
		l.to = to;
		l.time = time;
		l.repeat = System.Array.IndexOf(options, "repeat") >= 0;
	}

	public virtual void Update() {
		elapsed += Time.deltaTime;
		if (elapsed >= time) elapsed = repeat ? elapsed - time : time;
		transform.localPosition = from + (to - from) * (elapsed / time);
	}
}
