// Stand-in for the Unity engine: UnityEngine.Object (null once destroyed, Destroy, Instantiate, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";
		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string v) { objName = v; }
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add((obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) Engine.MoveToScene(go.transform.root.gameObject, SceneManagement.SceneManager.dontDestroy);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		// Copies a GameObject hierarchy (or a component's), field values included; references into the copied
		// hierarchy are pointed at the copies. Other objects (materials...) are copied field by field.
		static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			var root = CopyTree(src, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.name = src.name + "(Clone)";
			var t = root.transform;
			t.localPosition = pos ?? src.transform.position; t.localRotation = rot ?? src.transform.rotation;
			Engine.MoveToScene(root, Engine.NewObjectScene());
			Engine.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> pairs) {
			var go = new GameObject(src.name, false);
			go.tag = src.tag; go.layer = src.layer; go.SetActiveState(src.activeSelf);
			map[src] = go;
			foreach (var c in src.comps) {
				var d = c is Transform ? go.ReplaceTransform(c.GetType()) : go.AddRaw(c.GetType());
				if (c is Transform st) { d.transform.localPosition = st.localPosition; d.transform.localRotation = st.localRotation; d.transform.localScale = st.localScale; }
				if (c is Behaviour b) ((Behaviour)d).en = b.en;
				map[c] = d; pairs.Add(c); pairs.Add(d);
			}
			foreach (var ch in src.transform.children) CopyTree(ch.gameObject, map, pairs).transform.Attach(go.transform);
			return go;
		}

		static readonly HashSet<Type> baseTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		/// <summary>
		/// Every instance field below the engine base types is copied, private and non-serialized
		/// ones too, whereas Unity's Instantiate copies only serialized fields and leaves the rest
		/// at their field initializer values.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			for (var t = src.GetType(); t != null && !baseTypes.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Object) return v;
			// Delegates are carried over here, with targets inside the copied hierarchy rebound to
			// their copies, whereas Unity does not serialize plain delegate fields, so its clones
			// do not get them.
			if (v is Delegate d) {
				Delegate r = null;
				foreach (var x in d.GetInvocationList())
					r = Delegate.Combine(r, x.Target is Object o && map.TryGetValue(o, out var to) ? Delegate.CreateDelegate(x.GetType(), to, x.Method) : x);
				return r;
			}
			if (v is Array a) {
				var na = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) nl.Add(CopyValue(x, map));
				return nl;
			}
			// Unity does not serialize dictionaries or sets, so its clones do not get their
			// contents; here they get a shallow copy, or share the original when the type has no
			// copying constructor.
			if (v is IEnumerable && t.Namespace != null && t.Namespace.StartsWith("System.Collections"))
				try { return Activator.CreateInstance(t, v); } catch (Exception) { return v; }  // other collections: a shallow new copy
			if (!Serializable(t)) return v;
			var copy = t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[v] = copy;
			for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
				foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
		// A class of the game or the engine marked [Serializable] (itself or a base class): copied deep.
		static bool Serializable(Type t) {
			for (; t != null && t.Assembly != typeof(object).Assembly; t = t.BaseType)
				if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
			return false;
		}
	}
}
