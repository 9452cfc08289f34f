// Stand-in for 2D Toolkit: a camera, sprites with a size that the level gives them, and text meshes and animations that print what they show.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public Vector2 ScaledResolution { get { return new Vector2(Screen.width, Screen.height); } }
}

public class tk2dSprite : MonoBehaviour {
	public Vector2 size;
	public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };

	public Bounds GetBounds() { return new Bounds { extents = new Vector3(size.x / 2, size.y / 2, 0) }; }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";

	public void Commit() { Engine.Print(gameObject.name + " shows: " + text); }
}

public class tk2dAnimatedSprite : MonoBehaviour {
	public void Play(string clip) { Engine.Print(gameObject.name + " plays " + clip); }
	public void Stop() { Engine.Print(gameObject.name + " stops"); }
}
