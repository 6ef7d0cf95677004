// Stand-in for the Unity engine: the host's part, with the levels, the frame and the typed commands of the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine {

	public static Dictionary<int, Action> levels = new Dictionary<int, Action>() ;
	public static List<GameObject> objects = new List<GameObject>() ;
	// What the last frame drew through GUI, a line a call.
	public static List<string> screen = new List<string>() ;
	public static bool quit ;
	internal static int? nextLevel ;
	internal static Dictionary<Object, float> dueDestroys = new Dictionary<Object, float>() ;
	internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>() ;

	public static void Print(string line) { Console.WriteLine(line) ; }

	// Every object of the level is destroyed, then the host's builder for that id runs.
	public static void Load(int id) {
		if(!levels.TryGetValue(id, out var build)){
			Print("level " + id + " cannot be loaded") ;
			return ;
		}
		foreach(var o in objects.ToArray()) Kill(o) ;
		dueDestroys.Clear() ;
		coroutines.Clear() ;
		build() ;
		Print("level " + id + " loaded") ;
	}

	internal static IEnumerable<T> Live<T>() where T : Component {
		foreach(var o in objects.ToArray()){
			if(!o.live) continue ;
			foreach(var c in o.components.ToArray()) if(c is T t && !c.destroyed) yield return t ;
		}
	}

	internal static void Call(Component c, string message) {
		c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) ;
	}

	static void Send(string message, bool gui = false) {
		foreach(var s in Live<MonoBehaviour>().ToList()){
			if(!s.started || !s.enabled) continue ;
			if(gui) GUI.Reset() ;
			Call(s, message) ;
		}
	}

	static void Kill(Object obj) {
		obj.destroyed = true ;
		if(obj is MonoBehaviour m) Call(m, "OnDestroy") ;
		if(obj is Component c) c.gameObject.components.Remove(c) ;
		if(!(obj is GameObject g)) return ;
		foreach(Transform child in g.transform) Kill(child.gameObject) ;
		foreach(var k in g.components.ToArray()) Kill(k) ;
		g.transform.Attach(null) ;
		objects.Remove(g) ;
	}

	// One frame: 1/60 s of real time.
	public static void Frame() {
		// Time advances a fixed 1/60 s times the time scale each frame, unlike Unity, where
		// deltaTime follows the real frame time.
		Time.deltaTime = Time.timeScale / 60 ;
		Time.time += Time.deltaTime ;
		// Start runs here on disabled scripts too, unlike Unity, which waits until a script is
		// enabled.
		foreach(var s in Live<MonoBehaviour>().Where(s => !s.started).ToList()){
			s.started = true ;
			Call(s, "Start") ;
		}
		// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on its own
		// fixed step, zero or more times a frame.
		Send("FixedUpdate") ;
		// Bodies move only by their velocities, with no gravity or collisions, unlike Unity's
		// physics.
		foreach(var body in Live<Rigidbody>().Where(b => !b.isKinematic)){
			body.transform.position += body.velocity * Time.deltaTime ;
			body.transform.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * Time.deltaTime)) * body.transform.rotation ;
		}
		Send("Update") ;
		// Each coroutine resumes once a frame whatever it yielded, unlike Unity, where a yielded
		// wait instruction delays it.
		foreach(var c in coroutines.ToArray()) if(!c.owner || !c.routine.MoveNext()) coroutines.Remove(c) ;
		foreach(var a in Live<Animation>()) a.Advance(Time.deltaTime) ;
		Send("LateUpdate") ;
		screen.Clear() ;
		Send("OnGUI", true) ;
		foreach(var due in dueDestroys.Where(d => d.Value <= Time.time).ToList()){
			dueDestroys.Remove(due.Key) ;
			Kill(due.Key) ;
		}
		if(nextLevel is int id){
			nextLevel = null ;
			Load(id) ;
		}
		Input.down.Clear() ;
		Input.click = false ;
		Input.scroll = 0 ;
	}

	public static void Run(TextReader input) {
		string line ;
		while(!quit && (line = input.ReadLine()) != null) Command(line) ;
	}

	public static void Command(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries) ;
		if(words.Length == 0 || words[0].StartsWith("#")) return ;
		var rest = string.Join(" ", words.Skip(1)) ;
		try {
			switch(words[0]){
				case "wait": for(var i = words.Length > 1 ? int.Parse(rest) : 1; i > 0 && !quit; i--) Frame() ; break ;
				case "press": Input.held.Add(rest) ; Input.down.Add(rest) ; Frame() ; Input.held.Remove(rest) ; break ;
				case "hold": Input.held.Add(rest) ; Input.down.Add(rest) ; break ;
				case "release": Input.held.Remove(rest) ; break ;
				case "axis": Input.axes[string.Join(" ", words[1..^1])] = Number(words[^1]) ; break ;
				case "point": Input.mousePosition = new Vector3(Number(words[1]), Screen.height - Number(words[2]), 0) ; break ;
				case "click": Command("point " + rest) ; Input.click = true ; Frame() ; break ;
				case "scroll": Input.scroll = Number(rest) ; Frame() ; break ;
				case "screen": screen.ForEach(Print) ; break ;
				case "list": foreach(var o in objects.Where(o => o.live)) Print(Path(o.transform) + " " + o.transform.position) ; break ;
				case "show": Show(GameObject.Find(rest), rest) ; break ;
				case "quit": quit = true ; break ;
				default: Print("unknown command: " + line) ; break ;
			}
		}
		catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException || e is ArgumentException){
			Print("bad command: " + line) ;
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture) ; }

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name ; }

	// Position, rotation and scale, then the public fields of each component.
	static void Show(GameObject o, string name) {
		if(o == null){
			Print("no object " + name) ;
			return ;
		}
		var t = o.transform ;
		Print(Path(t) + " position " + t.position + " rotation " + t.rotation.eulerAngles + " scale " + t.localScale) ;
		foreach(var c in o.components.Where(c => !(c is Transform))){
			var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType != typeof(Component)) ;
			var shown = fields.Select(f => (f.Name, Value(f.GetValue(c)))).Where(f => f.Item2 != null) ;
			Print("  " + c.GetType().Name + ": " + string.Join(", ", shown.Select(f => f.Name + " " + f.Item2))) ;
		}
	}

	static string Value(object v) {
		if(v is Object o) return o ? o.name : "null" ;
		if(v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture) ;
		if(v == null || v is int || v is bool || v is string || v is Vector3 || v is Vector2) return v?.ToString() ?? "null" ;
		return null ;
	}
}
