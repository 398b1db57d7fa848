// Stand-in for the Unity engine: the script attributes.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		internal Type m_Type;
		/// <summary>
		/// Takes one type only; Unity's also takes two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
}
