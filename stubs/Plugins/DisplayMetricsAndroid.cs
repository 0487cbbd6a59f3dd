// Stand-in for DisplayMetricsAndroid (the Android display metrics plugin): the screen's pixel size and dpi from the engine's Screen, which the host sets.
using UnityEngine;

public static class DisplayMetricsAndroid {
	public static int WidthPixels {
		get { return Screen.width; }
	}

	public static int HeightPixels {
		get { return Screen.height; }
	}

	public static float XDPI {
		get { return Screen.dpi; }
	}

	public static float YDPI {
		get { return Screen.dpi; }
	}
}
