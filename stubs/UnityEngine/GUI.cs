// Stands in for the Unity engine's immediate GUI, input and camera. Nothing is rendered: what each
// OnGUI draws is recorded for the host to read, and a Button returns true when the host has
// queued a click inside its rect for that frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public enum ScaleMode { StretchToFill }
	public enum FontStyle { Normal, Bold, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public bool richText;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();

		/// <summary>A plain measure: half the font size a character, 1.2 font sizes high.</summary>
		public Vector2 CalcSize(GUIContent content) => new Vector2((content.text ?? "").Length * fontSize * 0.5f, fontSize * 1.2f);
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public enum EventType { Repaint }

	/// <summary>The GUI event being handled: the host calls OnGUI once a frame, as its repaint.</summary>
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type => EventType.Repaint;
	}

	public static class GUI
	{
		/// <summary>One thing drawn: a Label, Button or Texture, with its text or the texture's name.</summary>
		public class Drawn
		{
			public string kind, text;
			public Rect rect;
			public override string ToString() => $"{kind} '{text}'";
		}

		/// <summary>What the OnGUI calls of the last frame drew, in order.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();
		internal static Vector2? click;

		static Drawn Add(string kind, Rect rect, string text)
		{
			var d = new Drawn { kind = kind, rect = rect, text = text };
			drawn.Add(d);
			return d;
		}

		/// <summary>A label with no text shows nothing, and is not recorded.</summary>
		public static void Label(Rect position, string text) { if (text != null) Add("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
		public static void DrawTexture(Rect position, Texture image) => Add("Texture", position, image?.name);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => DrawTexture(position, image);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => DrawTexture(position, image);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(Add("Button", position, image?.name));
		public static bool Button(Rect position, string text) => Clicked(Add("Button", position, text));

		/// <summary>The first button under the queued click takes it.</summary>
		static bool Clicked(Drawn button)
		{
			if (click is Vector2 p && button.rect.Contains(p))
			{
				click = null;
				return true;
			}
			return false;
		}
	}

	public enum KeyCode { Delete, Equals, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	/// <summary>The keys, touches and taps that the host hands in for one frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseDown;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

		/// <summary>The host: a key pressed this frame.</summary>
		public static void Press(KeyCode key) { down.Add(key); held.Add(key); }
		/// <summary>The host: a key held down through this frame.</summary>
		public static void Hold(KeyCode key) => held.Add(key);
		/// <summary>The host: a tap or click this frame, at a point in GUI space (y from the top).</summary>
		public static void Tap(Vector2 point)
		{
			mouseDown = true;
			mousePosition = new Vector3(point.x, Screen.height - point.y, 0);
			GUI.click = point;
		}
		/// <summary>The host: a finger moving this frame, at a point in screen space (y from the bottom).</summary>
		public static void Drag(Vector2 position, Vector2 delta) => touches.Add(new Touch { phase = TouchPhase.Moved, position = position, deltaPosition = delta });

		internal static void EndFrame()
		{
			down.Clear();
			held.Clear();
			touches.Clear();
			mouseDown = false;
			GUI.click = null;
		}
	}

	/// <summary>A plain perspective camera: it projects points and casts rays, and renders nothing.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The camera on the first live object tagged MainCamera.</summary>
		public static Camera main => Host.objects.Find(o => o.Alive && o.CompareTag("MainCamera") && o.GetComponent<Camera>() != null)?.GetComponent<Camera>();

		float Focal => Screen.height * 0.5f / MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		/// <summary>Screen pixels from the bottom left, and z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width * 0.5f + l.x / l.z * Focal, Screen.height * 0.5f + l.y / l.z * Focal, l.z);
		}

		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(transform.position, transform.rotation * new Vector3((position.x - Screen.width * 0.5f) / Focal, (position.y - Screen.height * 0.5f) / Focal, 1));
	}
}
