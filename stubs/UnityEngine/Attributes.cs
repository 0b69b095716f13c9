// Stand-in for UnityEngine's script attributes (SerializeField, HideInInspector, ExecuteInEditMode, RequireComponent); engine not available here.
using System;

namespace UnityEngine
{
	// The scripts also put it on a method (PRController.Set), so it is not limited to fields.
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Type ignored; Unity adds the component automatically.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
}
