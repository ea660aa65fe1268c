// Stand-in for the Unity engine: the running scene (root objects, live scripts), the lifecycle
// calls Awake/OnEnable/OnDisable/OnDestroy, destruction at end of frame and level loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scene
	{
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

		internal static void AddRoot(GameObject go)
		{
			if (!s_Roots.Contains(go))
				s_Roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			s_Roots.Remove(go);
		}

		internal static List<GameObject> Roots()
		{
			s_Roots.RemoveAll(g => g.m_Destroyed);
			return new List<GameObject>(s_Roots);
		}

		// ---- lifecycle ---------------------------------------------------------------

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			s_Behaviours.Add(mb);
			if (c.m_GameObject.activeInHierarchy)
				Activate(mb);
		}

		// Awake once, then OnEnable if enabled.
		static void Activate(MonoBehaviour mb)
		{
			if (mb.m_Destroyed)
				return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.CallLifecycle(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				Messages.CallLifecycle(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb, bool objectInactive)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Messages.CallLifecycle(mb, "OnDisable");
			}
			if (objectInactive)
				Coroutines.StopAll(mb);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_GameObject == null || mb.m_GameObject.m_IsAsset || mb.m_Destroyed)
				return;
			if (!mb.m_GameObject.activeInHierarchy)
				return;
			if (b.m_Enabled)
				Activate(mb);
			else
				Deactivate(mb, false);
		}

		// Records activeInHierarchy of go and all its descendants before a change.
		internal static List<KeyValuePair<GameObject, bool>> CaptureActive(GameObject go)
		{
			List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
			Capture(go, go.activeInHierarchy, list);
			return list;
		}

		static void Capture(GameObject go, bool active, List<KeyValuePair<GameObject, bool>> list)
		{
			list.Add(new KeyValuePair<GameObject, bool>(go, active));
			foreach (Transform child in go.m_Transform.m_Children)
				Capture(child.m_GameObject, active && child.m_GameObject.m_ActiveSelf, list);
		}

		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> kv in before)
			{
				GameObject go = kv.Key;
				if (go.m_Destroyed || go.m_IsAsset)
					continue;
				bool now = go.activeInHierarchy;
				if (now == kv.Value)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed)
						continue;
					if (now)
						Activate(mb);
					else
						Deactivate(mb, true);
				}
			}
		}

		// Moves an object tree into the scene (asset == false) or out of it.
		internal static void SetAssetFlag(GameObject go, bool asset)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
			{
				g.m_IsAsset = asset;
				foreach (Component c in g.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null)
						continue;
					if (asset)
						s_Behaviours.Remove(mb);
					else if (!s_Behaviours.Contains(mb))
						s_Behaviours.Add(mb);
				}
			}
			if (!asset)
			{
				foreach (GameObject g in all)
				{
					if (g.m_Destroyed || !g.activeInHierarchy)
						continue;
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour)
							Activate((MonoBehaviour)c);
				}
			}
		}

		internal static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectTree(child.m_GameObject, list);
		}

		// ---- destruction -------------------------------------------------------------

		internal static void QueueDestroy(Object obj, float delay)
		{
			float due = delay <= 0f ? float.MinValue : Time.time + delay;
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, due));
		}

		internal static void ProcessPendingDestroys()
		{
			if (s_PendingDestroy.Count == 0)
				return;
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
			{
				if (s_PendingDestroy[i].Value <= Time.time)
				{
					due.Add(s_PendingDestroy[i]);
					s_PendingDestroy.RemoveAt(i);
				}
			}
			for (int i = due.Count - 1; i >= 0; i--)
				if (!due[i].Key.m_Destroyed)
					DestroyNow(due[i].Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Transform tr = obj as Transform;
			if (tr != null)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.m_GameObject != null && !c.m_GameObject.m_IsAsset)
			{
				Deactivate(mb, true);
				if (mb.m_Awoken)
					Messages.CallLifecycle(mb, "OnDestroy");
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
			if (c.m_GameObject != null)
				c.m_GameObject.m_Components.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			if (!go.m_IsAsset)
			{
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour)
							Deactivate((MonoBehaviour)c, true);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
							Messages.CallLifecycle(mb, "OnDestroy");
					}
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
					if (c is MonoBehaviour)
						s_Behaviours.Remove((MonoBehaviour)c);
				}
				g.m_Destroyed = true;
			}
			Transform p = go.m_Transform.m_Parent;
			if (p != null)
				p.m_Children.Remove(go.m_Transform);
			else
				s_Roots.Remove(go);
		}

		// Application.LoadLevel: every root object not marked DontDestroyOnLoad goes away.
		internal static void UnloadScene()
		{
			foreach (GameObject go in Roots())
				if (!go.m_DontDestroyOnLoad && !go.m_Destroyed)
					DestroyNow(go);
		}

		// ---- finding -----------------------------------------------------------------

		internal static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in Roots())
				{
					if (root.name != first || !root.m_ActiveSelf)
						continue;
					if (slash < 0)
						return root;
					Transform t = root.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.activeInHierarchy)
						return t.m_GameObject;
				}
				if (name.StartsWith("/"))
					return null;
				foreach (GameObject go in AllActiveObjects())
				{
					Transform t = go.m_Transform.Find(path);
					if (t != null && t.m_GameObject.activeInHierarchy)
						return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in AllActiveObjects())
				if (go.name == name)
					return go;
			return null;
		}

		internal static List<GameObject> AllActiveObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in Roots())
				CollectActive(root, list);
			return list;
		}

		static void CollectActive(GameObject go, List<GameObject> list)
		{
			if (!go.m_ActiveSelf || go.m_Destroyed)
				return;
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectActive(child.m_GameObject, list);
		}

		internal static List<Object> FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in AllActiveObjects())
			{
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			return found;
		}

		// ---- arrays ------------------------------------------------------------------

		internal static Component[] ToTypedArray(Type type, List<Component> list)
		{
			if (!typeof(Component).IsAssignableFrom(type))
				return list.ToArray();
			Array arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				arr.SetValue(list[i], i);
			return (Component[])arr;
		}

		internal static T[] ToArray<T>(List<Component> list)
		{
			T[] arr = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				arr[i] = (T)(object)list[i];
			return arr;
		}

		// Clears the whole scene (used when the loop is started again, e.g. between runs).
		internal static void Reset()
		{
			foreach (GameObject go in Roots())
				DestroyNow(go);
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
			Coroutines.Reset();
		}
	}
}
