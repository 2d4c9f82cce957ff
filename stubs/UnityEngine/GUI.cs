// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn and nothing is pressed;
// each control gives back the value it was handed.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static void DragWindow() { }
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
