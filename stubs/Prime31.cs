// Stand-in for Prime31's Android plug-ins: the web view and e-mail composer print what the device would open.
using UnityEngine;

public static class EtceteraAndroid {
	public static void showWebView(string url) { Engine.Print("Web view: " + url); }
	public static void showEmailComposer(string to, string subject, string body, bool isHTML) { Engine.Print("E-mail: " + subject + " | " + body); }
}

namespace Prime31 {
	public static class Utils {
		public static void logObject(object o) { Debug.Log(o); }
	}
}
