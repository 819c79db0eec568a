// Stand-in for part of the Unity engine: the attributes the game puts on its scripts. The player's
// loop reads RequireComponent (components added first) and HideInInspector/SerializeField (which
// fields a scene fills); the others only mark the inspector and do nothing here.
using System;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2) {
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	public sealed class HideInInspector : Attribute {
	}

	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
	public class SpaceAttribute : Attribute {
		public readonly float height;

		public SpaceAttribute() { height = 8f; }

		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) {
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public class TooltipAttribute : Attribute {
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}
}
