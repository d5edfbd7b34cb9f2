// Part of the engine's stand-in (UnityEngine): the object model. Object, GameObject, Component,
// Behaviour, MonoBehaviour, the inspector attributes, messages by name and Instantiate's clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sp_nextId;
		int p_id = ++sp_nextId;
		string p_name = "";
		internal bool p_destroyed;

		/// <summary>A component's name is its object's.</summary>
		public string name
		{
			get { Component c = this as Component; return c != null && c.p_gameObject != null ? c.p_gameObject.name : p_name; }
			set
			{
				Component c = this as Component;
				if(c != null && c.p_gameObject != null)
					c.p_gameObject.name = value;
				else
					p_name = value ?? "";
			}
		}
		public int GetInstanceID() { return p_id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.p_destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return p_id; }
		/// <summary>
		/// Components keep an empty p_name because their name setter writes to the GameObject, so a
		/// component prints here as " (TypeName)". Unity prints the object's name and the full type
		/// name, as in "Cube (UnityEngine.Transform)".
		/// </summary>
		public override string ToString() { return p_name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if(!IsNull(obj))
				Engine.DestroyLater(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if(!IsNull(obj))
				obj.DestroyNow();
		}
		internal virtual void DestroyNow() { p_destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if(go != null)
				go.transform.root.gameObject.p_keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Active objects only, as in the engine; the array's own type is type[].</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = new List<Object>();
			foreach(GameObject go in Engine.AllObjects())
			{
				if(!go.activeInHierarchy)
					continue;
				if(type.IsAssignableFrom(typeof(GameObject)))
					l.Add(go);
				foreach(Component c in go.p_components)
					if(type.IsInstanceOfType(c) && !c.p_destroyed)
						l.Add(c);
			}
			Object[] a = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count);
			l.CopyTo(a);
			return a;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> p_components = new List<Component>();
		internal bool p_activeSelf = true;
		internal bool p_keepOnLoad;
		string p_tag = "Untagged";
		int p_layer;
		Transform p_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			p_transform = new Transform();
			p_transform.p_gameObject = this;
			p_components.Add(p_transform);
			if(register)
				Engine.Register(this);
		}

		public Transform transform { get { return p_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The setter here takes any string. Unity throws a UnityException when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return p_tag; } set { p_tag = value; } }
		public int layer
		{
			get { return p_layer; }
			set
			{
				if(value < 0 || value > 31)
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				else
					p_layer = value;
			}
		}
		/// <summary>
		/// A tag that is not defined simply gives false in this stub. Unity logs an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return p_tag == tag; }

		public bool activeSelf { get { return p_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if(p_destroyed)
					return false;
				for(Transform t = p_transform; t != null; t = t.p_parent)
					if(!t.p_gameObject.p_activeSelf)
						return false;
				return true;
			}
		}

		/// <summary>Unity 3 style: reads and sets this object only.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if(p_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			p_activeSelf = value;
			bool now = activeInHierarchy;
			if(was != now)
				Engine.ActivationChanged(this, now);
		}

		/// <summary>Unity 3 style: sets this object and every child.</summary>
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> l = new List<GameObject>();
			Collect(this, l);
			bool[] was = l.ConvertAll(g => g.activeInHierarchy).ToArray();
			foreach(GameObject g in l)
				g.p_activeSelf = state;
			for(int i = 0; i < l.Count; ++i)
				if(was[i] != l[i].activeInHierarchy)
					Engine.ActivationChanged(l[i], !was[i], false);
		}

		static void Collect(GameObject go, List<GameObject> l)
		{
			l.Add(go);
			foreach(Transform c in go.p_transform.p_children.ToArray())
				Collect(c.p_gameObject, l);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.p_gameObject = this;
			c.name = name;
			if(c is MonoBehaviour)
				Cloner.InitSerialized(c, componentType, 0);
			p_components.Add(c);
			foreach(RequireComponent rq in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach(Type t in new Type[] { rq.m_Type0, rq.m_Type1 })
					if(t != null && GetComponent(t) == null)
						AddComponent(t);
			Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach(Component c in p_components)
				if(type.IsInstanceOfType(c) && !c.p_destroyed)
					return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach(Component c in p_components)
				if(c.GetType().Name == type && !c.p_destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return p_components.FindAll(c => type.IsInstanceOfType(c) && !c.p_destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			CollectComponents(this, type, includeInactive, l);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		static void CollectComponents(GameObject go, Type type, bool includeInactive, List<Component> l)
		{
			if(!includeInactive && !go.activeInHierarchy)
				return;
			foreach(Component c in go.p_components)
				if(type.IsInstanceOfType(c) && !c.p_destroyed)
					l.Add(c);
			foreach(Transform t in go.p_transform.p_children)
				CollectComponents(t.p_gameObject, type, includeInactive, l);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public static GameObject Find(string name)
		{
			bool path = name.Contains("/");
			string[] parts = name.Trim('/').Split('/');
			foreach(GameObject go in Engine.AllObjects())
			{
				if(!go.activeInHierarchy)
					continue;
				if(!path && go.name == name)
					return go;
				if(path && go.transform.p_parent == null && go.name == parts[0])
				{
					Transform t = go.transform;
					for(int i = 1; i < parts.Length && t != null; ++i)
						t = t.Find(parts[i]);
					if(t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub. Unity throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach(GameObject go in Engine.AllObjects())
				if(go.p_tag == tag && go.activeInHierarchy)
					l.Add(go);
			return l.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if(!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for(Transform t = p_transform; t != null; t = t.p_parent)
				any |= Messages.Send(t.p_gameObject, methodName, value);
			if(!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if(!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool any = Messages.Send(go, methodName, parameter);
			foreach(Transform t in go.p_transform.p_children.ToArray())
				any |= Broadcast(t.p_gameObject, methodName, parameter);
			return any;
		}

		internal override void DestroyNow()
		{
			if(p_destroyed)
				return;
			foreach(Transform t in p_transform.p_children.ToArray())
				t.p_gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach(Component c in p_components.ToArray())
				Engine.ComponentDestroyed(c, wasActive);
			p_destroyed = true;
			if(p_transform.p_parent != null)
				p_transform.p_parent.p_children.Remove(p_transform);
			Engine.Unregister(this);
		}
	}

	public class Component : Object
	{
		internal GameObject p_gameObject;

		/// <summary>
		/// After the component is destroyed, this stub still returns the stored object. In Unity,
		/// reading gameObject or transform of a destroyed component throws a
		/// MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return p_gameObject; } }
		public Transform transform { get { return p_gameObject != null ? p_gameObject.transform : null; } }
		public string tag { get { return p_gameObject.tag; } set { p_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return p_gameObject.CompareTag(tag); }

		public Collider collider { get { return p_gameObject.collider; } }
		public Renderer renderer { get { return p_gameObject.renderer; } }
		public AudioSource audio { get { return p_gameObject.audio; } }
		public Animation animation { get { return p_gameObject.animation; } }
		public Camera camera { get { return p_gameObject.camera; } }
		public Light light { get { return p_gameObject.light; } }
		public Rigidbody rigidbody { get { return p_gameObject.rigidbody; } }
		public GUITexture guiTexture { get { return p_gameObject.guiTexture; } }

		public Component GetComponent(Type type) { return p_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return p_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return p_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return p_gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return p_gameObject.GetComponentInChildren(type); }
		public T[] GetComponents<T>() where T : Component { return p_gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return p_gameObject.GetComponents(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return p_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return p_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return p_gameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { p_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { p_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { p_gameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { p_gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { p_gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { p_gameObject.BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { p_gameObject.BroadcastMessage(methodName, parameter, options); }

		internal override void DestroyNow()
		{
			if(p_destroyed)
				return;
			if(this is Transform)
			{
				p_gameObject.DestroyNow();
				return;
			}
			Engine.ComponentDestroyed(this, p_gameObject.activeInHierarchy);
		}
	}

	public class Behaviour : Component
	{
		internal bool p_enabled = true;

		public bool enabled
		{
			get { return p_enabled; }
			set
			{
				if(p_enabled == value)
					return;
				p_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if(m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return r is IEnumerator ? Coroutines.Start(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>Messages by name: every component of the object with such a method, public or not.</summary>
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sp_cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> d;
			if(!sp_cache.TryGetValue(type, out d))
				sp_cache[type] = d = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if(d.TryGetValue(name, out m))
				return m;
			for(Type t = type; t != null && m == null; t = t.BaseType)
				foreach(MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
					{
						m = mi;
						break;
					}
			d[name] = m;
			return m;
		}

		internal static object Call(Component c, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value };
			if(ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
			{
				Debug.LogError("Failed to call function " + m.Name + " of class " + c.GetType().Name);
				return null;
			}
			try
			{
				return m.Invoke(c, args);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		static bool Takes(MethodInfo m, object value)
		{
			Type t = m.GetParameters()[0].ParameterType;
			return value == null ? !t.IsValueType : t.IsInstanceOfType(value);
		}

		/// <summary>Returns whether a receiver was found. Inactive objects get nothing.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			if(go == null || !go.activeInHierarchy)
				return false;
			bool any = false;
			foreach(Component c in go.p_components.ToArray())
			{
				if(!(c is MonoBehaviour) || c.p_destroyed)
					continue;
				MethodInfo m = Find(c.GetType(), name);
				if(m == null)
					continue;
				// of overloads, the engine calls the one that takes the value, else the one that takes none
				if(m.GetParameters().Length == 1 && !Takes(m, value))
					m = Array.Find(c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
						o => o.Name == name && (o.GetParameters().Length == 0 || o.GetParameters().Length == 1 && Takes(o, value))) ?? m;
				any = true;
				object r = Call(c, m, value);
				if(r is IEnumerator)
					Coroutines.Start((MonoBehaviour)c, (IEnumerator)r, name);
			}
			return any;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped in this stub. Unity's attribute keeps it in its componentMenu
		/// property.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }

	public sealed class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	/// <summary>Instantiate: copies an object tree and the serialized fields of its components (public
	/// or [SerializeField], serializable types), pointing references into the tree at their copies.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if(original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if(src == null)
				return CloneAsset(original);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(src, null, map, pairs);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			copy.transform.localScale = src.transform.localScale;
			foreach(KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, p.Key.GetType(), map);
			// the engine wakes the whole copy once it is built
			List<Component> all = new List<Component>();
			foreach(KeyValuePair<Component, Component> p in pairs)
				all.Add(p.Value);
			Engine.Register(copy);
			foreach(Component c in all)
				Engine.ComponentAdded(c);
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.p_activeSelf = src.p_activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.p_localPosition = src.transform.p_localPosition;
			go.transform.p_localRotation = src.transform.p_localRotation;
			go.transform.p_localScale = src.transform.p_localScale;
			if(parent != null)
			{
				go.transform.p_parent = parent;
				parent.p_children.Add(go.transform);
			}
			foreach(Component c in src.p_components)
			{
				if(c is Transform || c.p_destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.p_gameObject = go;
				n.name = go.name;
				if(c is Behaviour)
					((Behaviour)n).p_enabled = ((Behaviour)c).p_enabled;
				go.p_components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach(Transform t in src.transform.p_children)
				CopyTree(t.gameObject, go.transform, map, pairs);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> sp_fields = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> l;
			if(sp_fields.TryGetValue(type, out l))
				return l;
			l = new List<FieldInfo>();
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineState = t.Namespace == "UnityEngine";
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || engineState;
					if(serialized && !f.IsInitOnly && !f.IsNotSerialized && !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType) && f.Name != "p_gameObject")
						l.Add(f);
				}
			sp_fields[type] = l;
			return l;
		}

		/// <summary>As the engine's serializer does for a new script: serialized fields left null get an
		/// empty array or list, an empty string, or a new instance of their serializable class.</summary>
		internal static void InitSerialized(object o, Type type, int depth)
		{
			foreach(FieldInfo f in SerializedFields(type))
			{
				if(f.GetValue(o) != null)
					continue;
				Type t = f.FieldType;
				if(t == typeof(string))
					f.SetValue(o, "");
				else if(t.IsArray && t.GetArrayRank() == 1)
					f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(o, Activator.CreateInstance(t));
				else if(depth < 7 && t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
					&& t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.") && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					InitSerialized(v, t, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			foreach(FieldInfo f in SerializedFields(type))
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		/// <summary>
		/// In Unity, Instantiate goes through its serializer, which carries no Dictionary and no
		/// multi-dimensional array to the clone. Such fields keep whatever the new instance's
		/// initializer gave them. This stub copies dictionary entries and clones arrays of rank
		/// above one.
		/// </summary>
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if(v == null)
				return null;
			if(v is Object)
			{
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			Type t = v.GetType();
			if(t.IsPrimitive || t.IsEnum || v is string)
				return v;
			if(t.IsArray)
			{
				Array a = (Array)v;
				if(a.Rank != 1)
					return a.Clone();
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; ++i)
					n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if(v is IDictionary)
			{
				IDictionary d = (IDictionary)v, n = (IDictionary)Activator.CreateInstance(t);
				foreach(DictionaryEntry e in d)
					n[e.Key] = CopyValue(e.Value, map);
				return n;
			}
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, n = (IList)Activator.CreateInstance(t);
				foreach(object o in l)
					n.Add(CopyValue(o, map));
				return n;
			}
			if(t.IsSerializable && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System."))
			{
				// Reusing the copy from map keeps a shared reference shared in the clone. Unity's
				// serializer stores plain serializable classes inline, so one instance referenced
				// from two fields becomes two separate copies there.
				if(map.ContainsKey(v))
					return map[v];
				object n = t.IsValueType ? v : Activator.CreateInstance(t, true);
				if(!t.IsValueType)
					map[v] = n;
				for(Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach(FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(!f.IsInitOnly && !f.IsNotSerialized)
							f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}

		static Object CloneAsset(Object original)
		{
			Object n = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, n, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			n.name = original.name + "(Clone)";
			return n;
		}
	}
}
