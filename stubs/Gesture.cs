// Stand-in for the touch input kit: the multi-tap event, and ReportTap, through which the host reports a touch.
using UnityEngine;

public class Tap {
	public Vector2 pos;
}

public static class Gesture {
	public static event System.Action<Tap> onMultiTapE;

	public static void ReportTap(Vector2 pos) { if (onMultiTapE != null) onMultiTapE(new Tap { pos = pos }); }
}
