// Stand-in for the engine's player loop (UnityEngine): World runs the frames, scenes and prefabs; Resources, SceneManager and AsyncOperation load them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The one running game: its objects, frame loop, scenes, prefabs and assets.</summary>
	public static class World
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static string pendingScene;
		static bool pendingAsync;

		internal static double time, sinceLevelLoad;
		internal static int frame;
		static bool stepping;

		/// <summary>The frame a one-frame wait resumes in: the next one, or the coming one when asked between frames.</summary>
		internal static int NextFrame { get { return stepping ? frame + 1 : frame; } }

		/// <summary>Raised at the start of every Step, after a pending scene load and before the Start calls.</summary>
		public static event Action FrameStarted;
		public static string SceneName { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }

		/// <summary>The build index is the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!sceneBuilders.ContainsKey(name))
				sceneNames.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Resources.Load(path) returns a template named after the path's last part; Instantiate runs build.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabs[path] = new GameObject(path.Substring(path.LastIndexOf('/') + 1), build);
		}

		public static void RegisterResource(string path, Object asset)
		{
			if (string.IsNullOrEmpty(asset.name))
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		internal static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject template))
				return template;
			return assets.TryGetValue(path, out Object asset) ? asset : null;
		}

		public static void LoadScene(string name) { RequestLoad(name); }

		/// <summary>A load takes effect at the start of the next Step; an async one first reports progress 0.9 for one frame.</summary>
		internal static AsyncOperation RequestLoad(string name, bool async = false)
		{
			if (!sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			pendingScene = name;
			pendingAsync = async;
			var operation = new AsyncOperation();
			loading.Add(operation);
			return operation;
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var template = original as GameObject;
			// Unlike Unity, whose Instantiate clones any Object, this stub copies only GameObjects
			// made by RegisterPrefab, by running their build function again; anything else throws
			// NotSupportedException.
			if (template == null || template.build == null)
				throw new NotSupportedException("Instantiate: " + original.name + " is not a registered prefab");
			GameObject copy = template.build();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name = template.name + "(Clone)";
			return copy;
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !doomed.Contains(obj))
				doomed.Add(obj);
		}

		/// <summary>Enabled behaviours on active objects, in creation order.</summary>
		internal static IEnumerable<MonoBehaviour> ActiveBehaviours()
		{
			return components.OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			stepping = true;
			Input.BeginFrame();
			if (pendingScene != null && pendingAsync)
			{
				pendingAsync = false;
				foreach (AsyncOperation operation in loading)
					operation.progress = 0.9f;
			}
			else if (pendingScene != null)
				LoadPendingScene();
			FrameStarted?.Invoke();
			StartPass();
			TriggerPass();
			foreach (MonoBehaviour b in Updatable())
				Run(b, "Update");
			foreach (NavMeshAgent agent in components.OfType<NavMeshAgent>().ToList())
				if (agent.enabled && agent.gameObject.activeInHierarchy)
					agent.Walk();
			CoroutinePass();
			InvokePass();
			foreach (MonoBehaviour b in Updatable())
				Run(b, "LateUpdate");
			foreach (Object o in doomed.ToList())
				DestroyNow(o);
			doomed.Clear();
			Sweep();
			time += Time.deltaTime;
			sinceLevelLoad += Time.deltaTime;
			frame++;
			Input.EndFrame();
			stepping = false;
		}

		/// <summary>For tests: destroys every object and clears all running state, keeping the registrations.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				DestroyNow(go);
			Sweep();
			doomed.Clear();
			coroutines.Clear();
			invocations.Clear();
			touching.Clear();
			loading.Clear();
			pendingScene = null;
			pendingAsync = false;
			Input.Clear();
			TouchControlsKit.TCKInput.Clear();
			SceneManager.ClearHandlers();
			AdsManager.Requests.Clear();
			Time.timeScale = 1f;
			time = sinceLevelLoad = 0;
			frame = 0;
			stepping = false;
			SceneName = "";
			QuitRequested = false;
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null && !go.keep)
					DestroyNow(go);
			Sweep();
			SceneName = name;
			sinceLevelLoad = 0;
			sceneBuilders[name]();
			foreach (AsyncOperation operation in loading)
				operation.progress = 1f;
			loading.Clear();
			SceneManager.RaiseLoaded(new Scene(sceneNames.IndexOf(name)), LoadSceneMode.Single);
		}

		/// <summary>Start for every enabled, not yet started behaviour on an active object; repeats for objects made meanwhile.</summary>
		static void StartPass()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				{
					if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
						continue;
					b.started = true;
					any = true;
					Run(b, "Start");
				}
			}
		}

		static List<MonoBehaviour> Updatable()
		{
			return components.OfType<MonoBehaviour>().Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy).ToList();
		}

		static void Run(MonoBehaviour b, string method)
		{
			if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
				return;
			var m = Messages.Parameterless(b.GetType(), method);
			if (m != null)
				Safely(() => Messages.Call(m, b, null));
		}

		static void Safely(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		/// <summary>A character controller newly overlapping a trigger sends OnTriggerEnter to both objects, once per entry.</summary>
		static void TriggerPass()
		{
			touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed
				|| !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
			var live = components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy).ToList();
			// Only CharacterControllers entering trigger colliders are detected, and only
			// OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit and detects
			// triggers for Rigidbody-driven colliders.
			foreach (CharacterController controller in live.OfType<CharacterController>())
				foreach (Collider trigger in live.Where(c => c.isTrigger && c.gameObject != controller.gameObject))
				{
					if (!controller.Overlaps(trigger))
						touching.Remove((controller, trigger));
					else if (touching.Add((controller, trigger)))
					{
						SendTrigger(trigger.gameObject, controller);
						SendTrigger(controller.gameObject, trigger);
					}
				}
		}

		static void SendTrigger(GameObject target, Collider other)
		{
			foreach (Component c in target.components.ToList())
				Safely(() => Messages.Invoke(c, "OnTriggerEnter", new object[] { other }));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object value)
		{
			var m = Messages.Find(owner.GetType(), name).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && x.GetParameters().Length <= 1);
			object[] args = null;
			if (m != null && m.GetParameters().Length == 1)
			{
				if (!Messages.TryConvert(value, m.GetParameters()[0].ParameterType, out object arg))
					m = null;
				else
					args = new[] { arg };
			}
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			var co = new Coroutine(owner, name, (IEnumerator)Messages.Call(m, owner, args));
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner) && co.name == name)
					co.done = true;
		}

		/// <summary>Runs a coroutine to its next yield: WaitForSeconds waits scaled game time, anything else one frame.</summary>
		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				more = false;
			}
			if (!more)
				co.done = true;
			if (co.done)
				return;
			co.resumeFrame = NextFrame;
			// Yielding a nested Coroutine or an AsyncOperation resumes after one frame here,
			// whereas Unity waits for that coroutine or operation to finish.
			co.resumeTime = co.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
		}

		static void CoroutinePass()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed)
					co.done = true;
				// A coroutine on an inactive object is only paused here and resumes once the
				// object is active again, while Unity stops coroutines when their GameObject is
				// deactivated.
				if (co.done || !co.owner.gameObject.activeInHierarchy || frame < co.resumeFrame || time + 1e-6 < co.resumeTime)
					continue;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		static void InvokePass()
		{
			foreach (Invocation call in invocations.ToList())
			{
				if (call.owner.destroyed)
				{
					invocations.Remove(call);
					continue;
				}
				if (!call.owner.gameObject.activeInHierarchy || frame < call.firstFrame || time + 1e-6 < call.due)
					continue;
				var m = Messages.Parameterless(call.owner.GetType(), call.name);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
				else
					Safely(() => Messages.Call(m, call.owner, null));
				if (m != null && call.rate > 0f)
					call.due += call.rate;
				else
					invocations.Remove(call);
			}
		}

		/// <summary>Marks the object (with its children and components) destroyed; Sweep then drops them.</summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				go.transform.Detach();
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			else if (obj is Transform)
			{
				obj.destroyed = false;
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		static void Sweep()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return World.Load(path); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = World.Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return World.Load(path) as T; }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>0 when asked, 0.9 while an async load waits a frame, 1 once loaded.</summary>
		public float progress { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public Scene(int buildIndex)
		{
			this.buildIndex = buildIndex;
		}

		public int buildIndex { get; }
	}

	/// <summary>Loads happen at the start of the next World.Step (async ones a frame later); only single loads.</summary>
	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static AsyncOperation LoadSceneAsync(string sceneName) { return World.RequestLoad(sceneName, true); }
		/// <summary>
		/// The mode argument is ignored and every load replaces the scene, while Unity's
		/// LoadSceneMode also offers Additive loading.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return World.RequestLoad(sceneName, true); }
		public static void LoadScene(string sceneName) { World.RequestLoad(sceneName); }

		internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
		internal static void ClearHandlers() { sceneLoaded = null; }
	}
}
