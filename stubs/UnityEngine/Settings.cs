// Stand-in for the Unity engine: input, screen, time, preferences, quality levels and the application.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

// Set by the host's typed commands; one set of names serves buttons and keys.
public static class Input {

	public static Dictionary<string, float> axes = new Dictionary<string, float>() ;
	public static HashSet<string> held = new HashSet<string>() ;
	// Down for this frame only: pressed, or held since this frame.
	public static HashSet<string> down = new HashSet<string>() ;
	// In pixels, from the bottom left.
	public static Vector3 mousePosition ;
	public static bool click ;
	public static float scroll ;

	public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0 ; }
	public static float GetAxisRaw(string axisName) { return GetAxis(axisName) ; }
	public static bool GetButton(string buttonName) { return held.Contains(buttonName) ; }
	public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName) ; }
	public static bool GetKey(string name) { return GetButton(name) ; }
	public static bool GetKeyDown(string name) { return GetButtonDown(name) ; }
	public static bool GetMouseButtonDown(int button) { return button == 0 && click ; }
	public static string[] GetJoystickNames() { return new string[0] ; }
}

public static class Screen {

	public static int width = 1280, height = 720 ;
	public static bool lockCursor ;
}

public static class Time {

	public static float time, deltaTime, timeScale = 1 ;
}

// Kept in memory for the run.
public static class PlayerPrefs {

	public static Dictionary<string, float> values = new Dictionary<string, float>() ;

	public static bool HasKey(string key) { return values.ContainsKey(key) ; }
	public static float GetFloat(string key) { return values.TryGetValue(key, out var v) ? v : 0 ; }
	public static void SetFloat(string key, float value) { values[key] = value ; }
	public static int GetInt(string key) { return (int)GetFloat(key) ; }
	public static void SetInt(string key, int value) { values[key] = value ; }
}

public static class QualitySettings {

	public static string[] names = { "Low", "Medium", "High" } ;
	static int level = 1 ;

	public static int GetQualityLevel() { return level ; }
	public static void IncreaseLevel(bool applyExpensiveChanges) { level = System.Math.Min(level + 1, names.Length - 1) ; }
	public static void DecreaseLevel(bool applyExpensiveChanges) { level = System.Math.Max(level - 1, 0) ; }
}

public static class Application {

	// The folder the program starts in, then /Data.
	public static string dataPath = Directory.GetCurrentDirectory() + "/Data" ;

	public static void Quit() {
		Engine.Print("quit") ;
		Engine.quit = true ;
	}

	// Carried out at the end of the frame.
	public static void LoadLevel(int index) { Engine.nextLevel = index ; }
}
