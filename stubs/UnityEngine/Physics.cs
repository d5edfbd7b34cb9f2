// Part of the engine's stand-in (UnityEngine): plain physics. Colliders are boxes in world space
// (their bounds); each fixed step, overlapping pairs with a trigger and a moving body (a character
// controller or a rigidbody) get OnTriggerEnter/Stay/Exit, raycasts hit those boxes, and
// CharacterController.Move stops at them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool p_enabled = true;
		public bool isTrigger;

		public bool enabled { get { return p_enabled; } set { p_enabled = value; } }

		internal bool Live { get { return p_enabled && !p_destroyed && gameObject.activeInHierarchy; } }

		/// <summary>The collider's box in its object's space.</summary>
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds
		{
			get
			{
				Bounds l = LocalBounds;
				Vector3 mn = l.min, mx = l.max;
				Bounds b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
				for(int i = 1; i < 8; ++i)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
				return b;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			if(!Live || !bounds.IntersectRay(ray, out d) || d > distance)
				return false;
			hitInfo.p_collider = this;
			hitInfo.distance = d;
			hitInfo.point = ray.GetPoint(d);
			// The normal here always points back along the ray; Unity gives the normal of the
			// surface that was hit.
			hitInfo.normal = -ray.direction;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		/// <summary>
		/// A sphere here is the box that holds it, with sides twice the radius, unlike Unity, which
		/// tests the sphere itself.
		/// </summary>
		internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Only the mesh's bounding box collides in this stub; Unity's mesh collider uses the
		/// mesh's triangles.
		/// </summary>
		internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class ControllerColliderHit
	{
		internal Collider p_collider;
		internal Vector3 p_normal;
		internal Vector3 p_moveDirection;

		public Collider collider { get { return p_collider; } }
		public Vector3 normal { get { return p_normal; } }
		public Vector3 moveDirection { get { return p_moveDirection; } }
		public Transform transform { get { return p_collider.transform; } }
		public GameObject gameObject { get { return p_collider.gameObject; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		Vector3 p_velocity;
		CollisionFlags p_flags;

		public Vector3 velocity { get { return p_velocity; } }
		public bool isGrounded { get { return (p_flags & CollisionFlags.Below) != 0; } }
		public CollisionFlags collisionFlags { get { return p_flags; } }

		/// <summary>
		/// The controller is a box here, not the capsule Unity uses.
		/// </summary>
		internal override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); } }

		/// <summary>Moves by the motion, axis by axis, stopping at solid colliders; a stop below grounds it.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// Moves in separate axis steps with no sliding, slope limit or step offset, unlike
			// Unity's controller.
			Vector3 start = transform.position;
			p_flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			for(int axis = 0; axis < 3; ++axis)
			{
				if(motion[axis] == 0f)
					continue;
				Vector3 step = Vector3.zero;
				step[axis] = motion[axis];
				Collider touched = Physics.Blocking(this, null);
				transform.position += step;
				Collider blocker = Physics.Blocking(this, touched);
				Vector3 fix = Vector3.zero;
				if(blocker != null)
				{
					Bounds me = bounds, other = blocker.bounds;
					fix[axis] = motion[axis] > 0f ? other.min[axis] - me.max[axis] - 1e-4f : other.max[axis] - me.min[axis] + 1e-4f;
				}
				// a collider touched before the step (one that turned solid around it) lets it move away, not in
				else if(touched != null && (touched.bounds.center[axis] - bounds.center[axis]) * motion[axis] > 0f)
				{
					blocker = touched;
					fix = -step;
				}
				else
					continue;
				transform.position += fix;
				Vector3 normal = Vector3.zero;
				normal[axis] = motion[axis] > 0f ? -1f : 1f;
				p_flags |= axis == 1 ? (motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
				hits.Add(new ControllerColliderHit { p_collider = blocker, p_normal = normal, p_moveDirection = motion.normalized });
			}
			p_velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach(ControllerColliderHit h in hits)
				gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			return p_flags;
		}
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
	}

	public sealed class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static readonly HashSet<long> sp_touching = new HashSet<long>();
		static readonly bool[,] sp_ignored = new bool[32, 32];

		/// <summary>The layer collision matrix (a project setting): pairs of these layers never meet.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			sp_ignored[layer1, layer2] = sp_ignored[layer2, layer1] = ignore;
		}
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> sp_pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static List<Collider> Live()
		{
			List<Collider> l = new List<Collider>();
			foreach(Object o in Object.FindObjectsOfType(typeof(Collider)))
				if(((Collider)o).Live)
					l.Add((Collider)o);
			return l;
		}

		internal static Collider Blocking(Collider mover, Collider except)
		{
			Bounds me = mover.bounds;
			foreach(Collider c in Live())
				if(c != mover && c != except && !c.isTrigger && !c.transform.IsChildOf(mover.transform) && c.bounds.Intersects(me))
					return c;
			return null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}

		/// <summary>Every collider on the ray within the distance and the mask, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> l = new List<RaycastHit>();
			foreach(Collider c in Live())
			{
				RaycastHit h;
				if((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance))
					l.Add(h);
			}
			l.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l.ToArray();
		}

		/// <summary>A body that moves: a character controller, or a rigidbody on the object or above it.
		/// Two colliders without one never meet, as in the engine.</summary>
		static bool Dynamic(Collider c)
		{
			if(c is CharacterController)
				return true;
			for(Transform t = c.transform; t != null; t = t.parent)
				if(t.GetComponent<Rigidbody>() != null)
					return true;
			return false;
		}

		/// <summary>One fixed step of trigger events.</summary>
		internal static void Step()
		{
			// Only trigger messages come from this step; Unity also sends OnCollisionEnter, Stay
			// and Exit to solid pairs with a rigidbody, which this stub never does.
			List<Collider> live = Live();
			Bounds[] b = live.ConvertAll(c => c.bounds).ToArray();
			bool[] dynamic = live.ConvertAll(Dynamic).ToArray();
			HashSet<long> now = new HashSet<long>();
			for(int i = 0; i < live.Count; ++i)
				for(int j = i + 1; j < live.Count; ++j)
				{
					Collider a = live[i], c = live[j];
					if(!(a.isTrigger || c.isTrigger) || a.gameObject == c.gameObject || !(dynamic[i] || dynamic[j])
						|| sp_ignored[a.gameObject.layer, c.gameObject.layer] || !b[i].Intersects(b[j]))
						continue;
					long key = a.GetInstanceID() < c.GetInstanceID() ? ((long)a.GetInstanceID() << 32) | (uint)c.GetInstanceID() : ((long)c.GetInstanceID() << 32) | (uint)a.GetInstanceID();
					now.Add(key);
					sp_pairs[key] = new KeyValuePair<Collider, Collider>(a, c);
					string msg = sp_touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, c, msg);
				}
			foreach(long key in sp_touching)
				if(!now.Contains(key))
				{
					KeyValuePair<Collider, Collider> p = sp_pairs[key];
					if(p.Key.Live && p.Value.Live)
						Send(p.Key, p.Value, "OnTriggerExit");
					sp_pairs.Remove(key);
				}
			sp_touching.Clear();
			sp_touching.UnionWith(now);
		}

		static void Send(Collider a, Collider b, string msg)
		{
			if(a)
				a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
			if(b && a)
				b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
