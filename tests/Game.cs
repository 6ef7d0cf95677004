using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a level of example/ from a clean state and plays typed commands (";" ends a command).
static class Game {

	static StringWriter output ;

	public static void Load(int level, string dataPath = null) {
		StateManager.states.Clear() ;
		menu.inGame = false ;
		menu.state = true ;
		PlayerControl.walked = true ;
		PlayerControl.recoilAdd = 0 ;
		PlayerPrefs.values.Clear() ;
		Input.axes.Clear() ;
		Input.held.Clear() ;
		Time.timeScale = 1 ;
		UnityEngine.Random.source = new System.Random(1) ;
		Engine.quit = false ;
		Application.dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "range-tests-no-images", "Data") ;
		output = new StringWriter() ;
		Console.SetOut(output) ;
		Levels.Register() ;
		Engine.Load(level) ;
	}

	// What the commands printed.
	public static string Play(string commands) {
		output.GetStringBuilder().Clear() ;
		Engine.Run(new StringReader(commands.Replace(";", "\n"))) ;
		return output.ToString() ;
	}

	// The commands that turn the player by the degrees, at the sensitivity in force.
	public static string Turn(float degrees, float sensitivity = 2.5f) {
		return $"axis Mouse X {Math.Sign(degrees)}; wait {Math.Round(Math.Abs(degrees) / sensitivity)}; axis Mouse X 0;" ;
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>() ; }

	public static bool Drawn(string start) { return Engine.screen.Exists(line => line.StartsWith(start)) ; }

	public static object Field(object script, string name) {
		return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script) ;
	}

	// A blank picture of the given size, written as a 24-bit BMP.
	public static void Picture(string path, int width, int height) {
		int row = (width * 3 + 3) / 4 * 4 ;
		using var file = new BinaryWriter(File.Create(path)) ;
		file.Write((byte)'B') ;
		file.Write((byte)'M') ;
		foreach(var n in new[] { 54 + row * height, 0, 54, 40, width, height }) file.Write(n) ;
		file.Write((short)1) ;
		file.Write((short)24) ;
		foreach(var n in new[] { 0, row * height, 2835, 2835, 0, 0 }) file.Write(n) ;
		file.Write(new byte[row * height]) ;
	}
}
