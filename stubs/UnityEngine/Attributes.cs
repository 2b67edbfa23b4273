// Stand-in for the Unity engine's script attributes (AddComponentMenu, Header, HideInInspector,
// RequireComponent, SerializeField) and for Android Java access (AndroidJavaClass).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class Header : Attribute
	{
		public Header(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	// There is no Java VM behind the stand-in.
	public class AndroidJavaClass
	{
		private readonly string mClassName;

		public AndroidJavaClass(string className) { mClassName = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			throw new NotImplementedException("AndroidJavaClass " + mClassName + "." + methodName + ": no Java VM in the engine stand-in");
		}
	}
}
