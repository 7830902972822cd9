// Stand-in for the Unity engine, not Unity itself: the host's entry. It loads a scene built in code,
// runs its frames with Unity's lifecycle (Awake, Start, Update, Destroy at the end of the frame), and
// takes each frame's touches and keys, the network setting and the PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.SceneManagement
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static bool running;
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly List<KeyCode> keys = new List<KeyCode>();

		public static NetworkReachability Network = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool HasQuit { get; internal set; }

		public static string PrefsPath
		{
			get => PlayerPrefs.path;
			set
			{
				PlayerPrefs.path = value;
				PlayerPrefs.values = null;
			}
		}

		/// <summary>
		/// Starts the game afresh: the running scene's objects are gone, build creates the next one,
		/// then each object active in hierarchy is woken (Awake on its scripts) in creation order.
		/// </summary>
		public static void LoadScene(Action build)
		{
			running = false;
			HasQuit = false;
			objects.ForEach(Gone);
			objects.Clear();
			doomed.Clear();
			build();
			running = true;
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					Wake(go);
			Flush();
		}

		/// <summary>A touch in this phase, seen during the next frame only.</summary>
		public static void Touch(TouchPhase phase) => touches.Add(new Touch { phase = phase });

		/// <summary>A key pressed down for the next frame only.</summary>
		public static void Press(KeyCode key) => keys.Add(key);

		/// <summary>One frame: Start on scripts not yet started, then Update, then what was destroyed goes.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var scene = objects.ToArray();
			foreach (var go in scene)
				foreach (var script in Scripts(go))
					if (!script.started && Live(script))
					{
						script.started = true;
						Call(script, "Start");
					}
			foreach (var go in scene)
				foreach (var script in Scripts(go))
					if (script.started && Live(script))
						Call(script, "Update");
			Flush();
			touches.Clear();
			keys.Clear();
		}

		static MonoBehaviour[] Scripts(GameObject go) => go.components.OfType<MonoBehaviour>().ToArray();
		static bool Live(MonoBehaviour script) => script.enabled && !script.destroyed && script.gameObject.activeInHierarchy;

		internal static void Created(GameObject go) => objects.Add(go);

		internal static void Added(Component component)
		{
			if (running && component is MonoBehaviour script && component.gameObject.activeInHierarchy)
				Wake(script);
		}

		internal static void Activated(GameObject go)
		{
			if (running && go.activeInHierarchy)
				WakeTree(go);
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			Wake(go);
			foreach (var child in go.transform.children.ToArray())
				WakeTree(child.gameObject);
		}

		static void Wake(GameObject go)
		{
			foreach (var script in Scripts(go))
				Wake(script);
		}

		static void Wake(MonoBehaviour script)
		{
			if (script.awoken)
				return;
			script.awoken = true;
			Call(script, "Awake");
		}

		/// <summary>Calls the script's method of that name, if it has one, as Unity's messages do.</summary>
		internal static void Call(MonoBehaviour script, string method, params object[] args)
		{
			var types = args.Select(a => a.GetType()).ToArray();
			MethodInfo found = null;
			for (var type = script.GetType(); found == null && type != null; type = type.BaseType)
				found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
			try
			{
				found?.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Destroy(Object obj) => doomed.Add(obj);

		static void Flush()
		{
			foreach (var obj in doomed)
			{
				if (obj is GameObject go)
				{
					go.transform.SetParent(null, false);
					Gone(go);
				}
				else if (obj is Component component)
				{
					component.gameObject.components.Remove(component);
					component.destroyed = true;
				}
			}
			doomed.Clear();
			objects.RemoveAll(go => go.destroyed);
		}

		static void Gone(GameObject go)
		{
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
			foreach (var child in go.transform.children)
				Gone(child.gameObject);
		}

		internal static T Find<T>() where T : Object
		{
			foreach (var go in objects)
				if (!go.destroyed && go.activeInHierarchy && go.GetComponent<T>() is T found)
					return found;
			return null;
		}

		/// <summary>
		/// Copies the tree with its components, then points each copy's references to objects inside
		/// the tree at their copies; the copy is woken when active.
		/// </summary>
		internal static GameObject Instantiate(GameObject original)
		{
			var copies = new Dictionary<Object, Object>();
			var copy = Copy(original, copies);
			foreach (var component in copies.Values.OfType<Component>())
				for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						if (value is Object obj && copies.TryGetValue(obj, out Object pointed))
							field.SetValue(component, pointed);
						else if (value is Object[] array)
						{
							var pointedArray = (Object[])array.Clone();
							for (int i = 0; i < array.Length; i++)
								if (array[i] is Object item && copies.TryGetValue(item, out Object pointedItem))
									pointedArray[i] = pointedItem;
							field.SetValue(component, pointedArray);
						}
					}
			Activated(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(original.name) { active = original.active };
			var from = (RectTransform)original.transform;
			var to = (RectTransform)copy.transform;
			to.anchorMin = from.anchorMin;
			to.anchorMax = from.anchorMax;
			to.anchoredPosition = from.anchoredPosition;
			to.sizeDelta = from.sizeDelta;
			to.localScale = from.localScale;
			copies[original] = copy;
			copies[from] = to;
			foreach (var component in original.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)component.Clone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour script)
					script.awoken = script.started = false;
				copy.components.Add(clone);
				copies[component] = clone;
			}
			foreach (var child in original.transform.children)
				Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
			return copy;
		}
	}
}
