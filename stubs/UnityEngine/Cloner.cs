// Stand-in for the Unity engine: Object.Instantiate. A GameObject (or a component's GameObject) is
// copied with its whole child tree: names, tags, layers, active flags, transforms and every
// component with its serialized fields (public or [SerializeField], as Unity serializes them).
// References to objects inside the copied tree point to the copies; other references stay.
// The copy is a root object of the scene; Awake/OnEnable run on it at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcGo == null && srcComp != null)
				srcGo = srcComp.m_GameObject;
			if (srcGo == null)
				return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(srcGo, null, map, pairs);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> kv in pairs)
			{
				CopyFields(kv.Key, kv.Value, map);
				if (kv.Key is Animation)
					((Animation)kv.Value).CopyClipsFrom((Animation)kv.Key);
			}

			Transform rt = root.m_Transform;
			if (position.HasValue)
				rt.localPosition = position.Value;
			else
				rt.localPosition = srcGo.m_Transform.position;
			if (rotation.HasValue)
				rt.localRotation = rotation.Value;
			else
				rt.localRotation = srcGo.m_Transform.rotation;
			rt.localScale = srcGo.m_Transform.localScale;

			Scene.AddRoot(root);
			Scene.SetAssetFlag(root, false);

			if (srcComp != null)
			{
				Object mapped;
				return map.TryGetValue(srcComp, out mapped) ? mapped : null;
			}
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, true);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			Transform st = src.m_Transform;
			Transform dt = dst.m_Transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null)
			{
				dt.m_Parent = parent;
				parent.m_Children.Add(dt);
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = dst;
				Behaviour sb = c as Behaviour;
				if (sb != null)
					((Behaviour)copy).m_Enabled = sb.m_Enabled;
				dst.m_Components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_Children)
				if (!child.m_Destroyed)
					CopyTree(child.m_GameObject, dt, map, pairs);
			return dst;
		}

		// Copies a non-GameObject asset (Material, Texture, ...): a field-by-field copy.
		static Object CloneAsset(Object original)
		{
			Object copy;
			Material mat = original as Material;
			if (mat != null)
			{
				copy = new Material(mat);
			}
			else
			{
				// The copy is shallow: arrays and other reference fields are shared with the
				// original, unlike an asset instantiated in Unity, which gets its own data.
				copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				for (Type t = original.GetType(); t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Flags))
						if (!f.IsStatic)
							f.SetValue(copy, f.GetValue(original));
				copy.m_InstanceID = new Object().m_InstanceID;
				copy.m_Destroyed = false;
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (!engineType && !IsSerializableType(f.FieldType, 0))
						continue;
					list.Add(f);
				}
			}
			result = list.ToArray();
			s_Fields[type] = result;
			return result;
		}

		static bool IsSerializableType(Type t, int depth)
		{
			if (depth > 2)
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.IsValueType)
				return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object uo = value as Object;
			if (uo != null || value is Object)
			{
				Object mapped;
				if (!ReferenceEquals(uo, null) && map.TryGetValue(uo, out mapped))
					return mapped;
				return value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string)
				return value;
			if (depth > 7)
				return null;
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly)
				return value;
			object obj;
			try
			{
				obj = Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				obj = RuntimeHelpers.GetUninitializedObject(t);
			}
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(Flags))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (!IsSerializableType(f.FieldType, 0))
						continue;
					f.SetValue(obj, CopyValue(f.GetValue(value), map, depth + 1));
				}
			}
			return obj;
		}
	}
}
