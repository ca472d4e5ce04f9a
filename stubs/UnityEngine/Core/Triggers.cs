// Stands in for the engine's trigger contacts: a rigidbody's colliders that start or stop overlapping a trigger box send OnTriggerEnter/OnTriggerExit to its scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class Triggers
	{
		static HashSet<(Collider body, Collider trigger)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step()
		{
			List<Collider> all = EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider b in all.Where(c => !c.isTrigger && c.transform.root.gameObject.components.OfType<Rigidbody>().Any()))
				foreach (Collider t in all.Where(c => c.isTrigger && c.transform.root != b.transform.root))
					if (Overlap(b, t)) now.Add((b, t));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send(p, "OnTriggerEnter");
			foreach (var p in touching.Where(p => !now.Contains(p) && all.Contains(p.body) && all.Contains(p.trigger)).ToList()) Send(p, "OnTriggerExit");
			touching = now;
		}

		static void Send((Collider body, Collider trigger) p, string message)
		{
			foreach (MonoBehaviour m in p.body.transform.root.gameObject.components.OfType<MonoBehaviour>().ToList())
				EngineHost.Send(m, message, p.trigger);
		}

		// World boxes, axis-aligned: a box collider's centre and size, or the mesh of a mesh collider's object.
		static bool Overlap(Collider a, Collider b)
		{
			Box(a, out Vector3 ca, out Vector3 ha);
			Box(b, out Vector3 cb, out Vector3 hb);
			return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
		}

		static void Box(Collider c, out Vector3 centre, out Vector3 half)
		{
			Transform t = c.transform;
			Vector3 s = t.lossyScale, size = c is BoxCollider x ? x.size : c.gameObject.components.OfType<MeshFilter>().FirstOrDefault()?.mesh.bounds.size ?? Vector3.zero;
			Vector3 off = c is BoxCollider y ? y.center : Vector3.zero;
			centre = t.position + t.rotation * new Vector3(off.x * s.x, off.y * s.y, off.z * s.z);
			half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
		}
	}
}
