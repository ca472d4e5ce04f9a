// Stand-in for the Unity engine's physics components, which only hold their settings (nothing is simulated).
namespace UnityEngine
{
	public class Collider : Component { public bool enabled = true, isTrigger; }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;
		public void AddTorque(Vector3 torque, ForceMode mode) { }
	}
}
