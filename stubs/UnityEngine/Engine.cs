// Stand-in for the game engine: the scene's object list, cloning, destroying, messages, coroutines, Invoke and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public int due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<(Object target, int due)> destroys = new List<(Object, int)>();
		internal static string pendingScene;
		internal static int pendingFrames;
		internal static AsyncOperation pendingOperation;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.prefab).ToArray(); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return LiveObjects().Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		/// <summary>The method of that name on the most derived type that declares it, any access level.</summary>
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
			return methods[(type, name)] = found;
		}

		internal static bool Send(Component c, string name, object value = null)
		{
			MethodInfo m = c is MonoBehaviour && !c.destroyed ? Method(c.GetType(), name) : null;
			if (m == null) return false;
			object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
			return true;
		}

		/// <summary>Copies the whole tree of the object; references inside the tree point at the copies.</summary>
		internal static Object Clone(Object original)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			foreach (Transform t in root.transform.Tree()) {
				// Copies keep the original's name, where Unity appends "(Clone)", and every field
				// is copied, private unserialized ones too, which Unity leaves at their defaults.
				GameObject g = (GameObject)t.gameObject.RawCopy();
				g.components = new List<Component>();
				g.prefab = false;
				map[t.gameObject] = g;
				objects.Add(g);
				foreach (Component c in t.gameObject.components) {
					Component copy = (Component)c.RawCopy();
					copy.gameObject = g;
					g.components.Add(copy);
					map[c] = copy;
					copies.Add(copy);
				}
			}
			foreach (Component copy in copies) {
				for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(copy);
						if (f.DeclaringType == typeof(Component) || v == null) continue;
						if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(copy, mapped);
						else if (v is Array a) {
							Array c2 = (Array)a.Clone();
							for (int i = 0; i < c2.Length; i++)
								if (c2.GetValue(i) is Object e && map.TryGetValue(e, out Object m2)) c2.SetValue(m2, i);
							f.SetValue(copy, c2);
						}
					}
				if (copy is Transform tr) tr.children = tr.children.Select(c => (Transform)map[c]).ToList();
				if (copy is MonoBehaviour b) b.started = false;
			}
			Transform top = ((GameObject)map[root]).transform;
			top.parentTransform = null;
			top.localPosition = root.transform.position;
			top.localRotation = root.transform.rotation;
			// Awake reaches copies on inactive objects too; Unity runs Awake only on objects
			// active in the hierarchy.
			foreach (Component copy in copies) Send(copy, "Awake");
			return map[original];
		}

		/// <summary>The frame at which a delay of game time has passed; counted in frames, so timing never depends on the clock's rounding.</summary>
		internal static int Due(float seconds) { return Time.frameCount + (int)Math.Ceiling(seconds / Time.deltaTime - 0.001f); }

		internal static void Destroy(Object obj, float delay)
		{
			if (obj) destroys.Add((obj, Due(delay)));
		}

		static void Kill(Object obj)
		{
			// No OnDisable or OnDestroy is sent, unlike Unity; destroying a Transform here kills
			// its whole object, which Unity refuses with an error.
			if (obj is Component c && !(obj is Transform)) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			foreach (Transform t in g.transform.Tree()) {
				t.gameObject.destroyed = true;
				foreach (Component k in t.gameObject.components) k.destroyed = true;
			}
			objects.RemoveAll(o => o.destroyed);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool Ready(object wait)
		{
			switch (wait) {
				case WaitForSeconds w: return Time.frameCount >= w.until;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				// Any other yield, a Coroutine included, resumes the next frame; Unity waits for a
				// yielded Coroutine to finish.
				default: return true;
			}
		}

		static void Step(Coroutine c)
		{
			// Only destroying the owner ends a routine; Unity also stops it when the object is
			// deactivated.
			if (c.owner && c.routine.MoveNext()) {
				c.waitFor = c.routine.Current;
				if (c.waitFor is WaitForSeconds w) w.until = Due(w.seconds);
				return;
			}
			coroutines.Remove(c);
		}

		/// <summary>One frame: scene load, Start, FixedUpdate, physics, coroutines and Invokes, Update, OnGUI, destroys, time.</summary>
		internal static void Frame()
		{
			if (pendingScene != null && pendingFrames-- <= 0) Load();
			for (bool more = true; more; ) {
				more = false;
				foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.enabled && !b.destroyed)) {
					b.started = more = true;
					Send(b, "Start");
				}
			}
			Each("FixedUpdate");
			Physics.Step();
			// Coroutines resume before Update here; Unity resumes yield null and WaitForSeconds
			// after Update.
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.owner) coroutines.Remove(c);
				else if (Ready(c.waitFor)) Step(c);
			foreach (Pending p in invokes.Where(p => p.due <= Time.frameCount).ToArray()) {
				invokes.Remove(p);
				if (p.owner) Method(p.owner.GetType(), p.method).Invoke(p.owner, null);
			}
			invokes.RemoveAll(p => !p.owner);
			Each("Update");
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			foreach (var d in destroys.Where(d => d.due <= Time.frameCount).ToArray()) {
				destroys.Remove(d);
				if (d.target) Kill(d.target);
			}
			Time.Advance();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled))
				if (!b.destroyed && b.gameObject.active) Send(b, message);
		}

		static void Load()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject g in objects.ToArray()) Kill(g);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics.Clear();
			Time.timeSinceLevelLoad = 0;
			Debug.Log("Loading scene " + scene);
			Host.SceneLoader(scene);
			if (pendingOperation != null) pendingOperation.isDone = true;
			pendingOperation = null;
		}
	}
}
