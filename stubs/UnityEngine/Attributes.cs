// Stand-in for UnityEngine's script attributes (Unity engine is not here). RequireComponent is
// honoured by AddComponent.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public readonly string menu;
		public AddComponentMenu(string menuName) { menu = menuName; }
	}
}
