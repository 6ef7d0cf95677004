// Stand-in for the Unity engine: cameras, lights, renderers, textures, sound and animation, with no device behind them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine;

public class Camera : Behaviour {

	public float fov = 60 ;

	// The first enabled camera tagged "MainCamera".
	public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera") ; } }

	// A perspective ray through the camera's fov and the screen's aspect; position in pixels from the bottom left.
	public Ray ScreenPointToRay(Vector3 position) {
		float tan = System.MathF.Tan(fov * Mathf.Deg2Rad / 2) ;
		float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height ;
		float y = (position.y / Screen.height * 2 - 1) * tan ;
		return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1))) ;
	}
}

public class Light : Behaviour {

	public float range ;
}

public class Renderer : Component {

	public bool enabled = true ;
	public Material sharedMaterial ;
	bool own ;

	// Reading it first gives this renderer its own copy.
	public Material material {
		get {
			if(!own && sharedMaterial != null) sharedMaterial = new Material { name = sharedMaterial.name, mainTexture = sharedMaterial.mainTexture } ;
			own = true ;
			return sharedMaterial ;
		}
		set { sharedMaterial = value ; own = false ; }
	}

	internal override void Copied() { own = false ; }
}

public class Material : Object {

	public Texture mainTexture ;
}

public class Texture : Object {

	public int width, height ;
}

// The host makes blank placeholders of a given size.
public class Texture2D : Texture {

	public Texture2D(int width, int height) { this.width = width ; this.height = height ; }
}

public class GUISkin : Object { }

public class AudioClip : Object { }

public class Animator : Behaviour { }

// There is no sound device: a clip played is printed.
public class AudioSource : Behaviour {

	public float pitch = 1 ;

	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
		Engine.Print("sound " + clip.name + " at " + position) ;
	}
}

public class AnimationState {

	public float length, time ;
	// The method that the clip calls on the object's scripts when it ends.
	public string message ;

	public float normalizedTime { get { return time / length ; } set { time = value * length ; } }
}

// Clips by name, with a length in seconds; the one playing advances each frame and stops at its end.
public class Animation : Behaviour {

	public string clip ;
	Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>() ;

	public void AddClip(string name, float length, string message = null) {
		clips[name] = new AnimationState { length = length, message = message } ;
	}

	public AnimationState this[string name] { get { return clips[name] ; } }

	public bool isPlaying { get { return clip != null ; } }

	public void Play(string name) {
		clips[name].time = 0 ;
		clip = name ;
	}

	public void Stop() { clip = null ; }

	internal void Advance(float deltaTime) {
		if(clip == null) return ;
		var state = clips[clip] ;
		state.time += deltaTime ;
		if(state.time < state.length) return ;
		clip = null ;
		if(state.message != null) gameObject.SendMessage(state.message) ;
	}

	internal override void Copied() {
		clips = clips.ToDictionary(c => c.Key, c => new AnimationState { length = c.Value.length, message = c.Value.message }) ;
	}
}

// Loads a file:// image at once; texture has its real size and the file's name.
public class WWW {

	public Texture2D texture ;

	public WWW(string url) {
		var file = url.Substring("file://".Length) ;
		var image = ImageResult.FromMemory(File.ReadAllBytes(file)) ;
		texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileName(file) } ;
	}
}
