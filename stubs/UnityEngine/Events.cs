// Stand-in for the Unity engine's UnityEngine.Events namespace.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
