// Stand-in for Unity's prefab assets and Object.Instantiate. A prefab is a plain-text description:
// line 1 the root component type, further lines `child/path Component.Type ...`; public fields of
// Component or GameObject type left null are filled with the descendant named after the field
// (created if absent). Instantiate deep-clones a hierarchy and remaps references inside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Builds GameObject trees from plain-text prefab files and deep-copies them. Load puts the
	/// first line's type on a new root, disabling it if it is a Behaviour, then walks or creates
	/// each later line's slash path and adds the listed types. Fill repeats passes until no
	/// component is new, because filling can add children and components. Instantiate clones the
	/// tree while mapping each source to its copy, remaps references through that map, fills,
	/// activates if active, and returns the copy of the given object.
	/// </summary>
	internal static class Prefabs
	{
		internal static GameObject Load(string file)
		{
			var lines = File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
			var root = new GameObject(Path.GetFileNameWithoutExtension(file), true);
			var view = root.AddComponent(_Type(lines[0]));
			var behaviour = view as Behaviour;
			if (behaviour != null) behaviour.enabled = false;
			foreach (var line in lines.Skip(1))
			{
				var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				var go = root;
				foreach (var name in parts[0].Split('/'))
				{
					var child = go.transform.FindChild(name);
					go = child != null ? child.gameObject : _NewChild(go, name);
				}
				foreach (var typeName in parts.Skip(1)) go.AddComponent(_Type(typeName));
			}
			Fill(root);
			return root;
		}

		/// <summary>Fills the still-null public Component/GameObject fields of every component below root.</summary>
		internal static void Fill(GameObject root)
		{
			var done = new HashSet<Component>();
			bool more = true;
			while (more)
			{
				more = false;
				foreach (var go in Engine.Hierarchy(root).ToList())
					foreach (var c in go.components.ToList())
						if (done.Add(c)) { _FillFields(c); more = true; }
			}
		}

		private static void _FillFields(Component c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				bool isGameObject = f.FieldType == typeof(GameObject);
				if (!isGameObject && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
				if (!ReferenceEquals(f.GetValue(c), null)) continue;
				var go = Engine.Hierarchy(c.gameObject).Skip(1).FirstOrDefault(o => o.name == f.Name) ?? _NewChild(c.gameObject, f.Name);
				if (f.Name.StartsWith("Prefab")) go.template = true;
				if (isGameObject) { f.SetValue(c, go); continue; }
				var type = f.FieldType.IsAbstract ? typeof(UI.Image) : f.FieldType;
				f.SetValue(c, go.GetComponent(f.FieldType) ?? go.AddComponent(type));
			}
		}

		private static GameObject _NewChild(GameObject parent, string name)
		{
			var go = new GameObject(name, parent.asset);
			go.transform.SetParentRaw(parent.transform);
			return go;
		}

		private static Type _Type(string name)
		{
			var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
			if (t == null) throw new Exception("Prefab: unknown component type " + name);
			return t;
		}

		internal static Object Instantiate(Object original)
		{
			var sourceGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = _CloneTree(sourceGo, map);
			foreach (var c in map.Values.OfType<Component>()) _Remap(c, map);
			Fill(clone);
			if (clone.activeInHierarchy) Engine.Activate(clone);
			return map[original];
		}

		private static GameObject _CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false);
			if (!source.activeSelf) go.SetActive(false);
			go.template = source.template && map.Count > 0;
			map[source] = go;
			var st = (RectTransform)source.transform;
			var t = (RectTransform)go.transform;
			t.anchoredPosition3D = st.anchoredPosition3D;
			t.sizeDelta = st.sizeDelta;
			t.localScale = st.localScale;
			t.localRotation = st.localRotation;
			map[st] = t;
			foreach (var c in source.components.Skip(1))
			{
				var copy = (Component)c.CloneRaw();
				copy.gameObject = go;
				var b = copy as Behaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children.ToList())
				_CloneTree(child.gameObject, map).transform.SetParentRaw(t);
			return go;
		}

		private static void _Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					Object mapped;
					var o = v as Object;
					if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					else if (v is UnityEventBase) f.SetValue(c, Activator.CreateInstance(v.GetType()));
					else if (v is RectOffset)
					{
						var r = (RectOffset)v;
						f.SetValue(c, new RectOffset(r.left, r.right, r.top, r.bottom));
					}
					else if (v is Object[] && ((Object[])v).Any(x => !ReferenceEquals(x, null) && map.ContainsKey(x)))
					{
						var arr = (Object[])((Array)v).Clone();
						for (int i = 0; i < arr.Length; i++)
							if (!ReferenceEquals(arr[i], null) && map.ContainsKey(arr[i])) arr[i] = map[arr[i]];
						f.SetValue(c, arr);
					}
				}
			}
		}
	}
}
