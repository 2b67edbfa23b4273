// Stand-in for the Unity engine's UnityEngine.Events (UnityAction).
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
