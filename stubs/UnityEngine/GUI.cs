// Stand-in for the Unity engine: the immediate-mode GUI, one pass a frame, with every call recorded as "the screen".
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum ScaleMode { StretchToFill }

public class Event {

	public static Event current = new Event() ;

	// The mouse in the current GUI coordinates: through the matrix, the groups and the scroll.
	public Vector2 mousePosition { get { return GUI.Mouse() - GUI.origin ; } }
}

public static class GUI {

	public static GUISkin skin ;
	public static Matrix4x4 matrix = Matrix4x4.identity ;
	// Where the current group or scroll view starts, and the rectangle that clips clicks, both before the matrix.
	internal static Vector2 origin ;
	static Rect clip ;
	static Stack<(Vector2, Rect)> groups = new Stack<(Vector2, Rect)>() ;

	internal static void Reset() {
		matrix = Matrix4x4.identity ;
		origin = Vector2.zero ;
		clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f) ;
		groups.Clear() ;
	}

	internal static Vector2 Mouse() {
		var m = Input.mousePosition ;
		return new Vector2((m.x - matrix.offset.x) / matrix.scale.x, (Screen.height - m.y - matrix.offset.y) / matrix.scale.y) ;
	}

	static bool Clicked(Rect position) {
		var m = Mouse() ;
		return Input.click && position.Contains(m - origin) && clip.Contains(m) ;
	}

	static void Record(string call, object what, Rect r) {
		float x = (origin.x + r.x) * matrix.scale.x + matrix.offset.x, y = (origin.y + r.y) * matrix.scale.y + matrix.offset.y ;
		Engine.screen.Add(FormattableString.Invariant($"{call} {what} ({x:0.#}, {y:0.#}, {r.width * matrix.scale.x:0.#}, {r.height * matrix.scale.y:0.#})")) ;
	}

	public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) { Record("DrawTexture", image.name, position) ; }

	public static void Label(Rect position, string text) { Record("Label", "\"" + text + "\"", position) ; }

	public static bool Button(Rect position, string text) {
		Record("Button", "\"" + text + "\"", position) ;
		return Clicked(position) ;
	}

	public static bool Toggle(Rect position, bool value, string text) {
		Record("Toggle", value, position) ;
		return Clicked(position) ? !value : value ;
	}

	public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
		Record("HorizontalSlider", FormattableString.Invariant($"{value:0.##}"), position) ;
		if(Clicked(position)) value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((Event.current.mousePosition.x - position.x) / position.width) ;
		return value ;
	}

	public static void BeginGroup(Rect position) {
		Record("Group", "", position) ;
		Enter(position) ;
	}

	public static void EndGroup() { (origin, clip) = groups.Pop() ; }

	// Moves by the frame's wheel input when the mouse is over it, kept within the content.
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
		if(Input.scroll != 0 && position.Contains(Event.current.mousePosition)){
			scrollPosition.y = Mathf.Clamp(scrollPosition.y + Input.scroll, 0, Mathf.Max(0, viewRect.height - position.height)) ;
		}
		Record("ScrollView", scrollPosition, position) ;
		Enter(position) ;
		origin -= scrollPosition ;
		return scrollPosition ;
	}

	public static void EndScrollView() { EndGroup() ; }

	static void Enter(Rect position) {
		groups.Push((origin, clip)) ;
		origin = new Vector2(origin.x + position.x, origin.y + position.y) ;
		float left = Math.Max(clip.x, origin.x), top = Math.Max(clip.y, origin.y) ;
		float right = Math.Min(clip.x + clip.width, origin.x + position.width), bottom = Math.Min(clip.y + clip.height, origin.y + position.height) ;
		clip = new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top)) ;
	}
}
