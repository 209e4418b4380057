//---Stand-in for the Unity engine, the host of these scripts: only the members they call, and
//---Engine.Play, the one stand-in-only call, which plays frames on a simulated clock as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void Destroy(Object obj)
		{
			// Removes the object from the scene at once and ignores anything but a GameObject,
			// while Unity destroys after the current frame and also removes single components.
			if (obj is GameObject go)
				Engine.scene.Remove(go);
		}

		/// <summary>
		/// Empty here, while Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		private bool started;
		private readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();
		private readonly List<IEnumerator> routines = new List<IEnumerator>();

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<float, string>(Engine.time + time, methodName));
		}

		//---Runs up to its first yield at once, then on later frames
		public void StartCoroutine(IEnumerator routine)
		{
			if (Resume(routine))
				routines.Add(routine);
		}

		private bool Resume(IEnumerator routine)
		{
			try
			{
				(routine.Current as WWW)?.Wait();
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return false;
			}
		}

		internal void Call(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		internal void Frame()
		{
			if (!started)
			{
				started = true;
				Call("Start");
			}
			foreach (KeyValuePair<float, string> due in invokes.Where(i => i.Key <= Engine.time).ToList())
			{
				invokes.Remove(due);
				Call(due.Value);
			}
			foreach (IEnumerator routine in routines.ToList())
				if (!Resume(routine))
					routines.Remove(routine);
		}
	}

	//---Plays the scene: every active object's behaviours, frame by frame; a download is waited for within its frame
	public static class Engine
	{
		private const float FRAME = 1f / 30;
		internal static float time;
		internal static readonly List<GameObject> scene = new List<GameObject>();

		public static void Play(float seconds)
		{
			for (int frames = (int)Math.Round(seconds / FRAME); frames > 0; frames--)
			{
				foreach (GameObject go in scene.ToList())
					foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
						if (go.activeInHierarchy && scene.Contains(go))
							behaviour.Frame();
				time += FRAME;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			// Only the flag changes, while Unity also calls OnEnable or OnDisable on the object's
			// behaviours.
			activeSelf = value;
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			// An object with no such method passes silently, while Unity logs an error by default
			// when a message finds no receiver.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
				behaviour.Call(methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	//---Assets under Resources/ beside the program; only animator controllers are asked for
	public static class Resources
	{
		public static Object Load(string path)
		{
			if (File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".controller")))
				return new RuntimeAnimatorController { name = Path.GetFileName(path) };
			return null;
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only and lost when the program exits, while Unity writes these values to
		/// disk.
		/// </summary>
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public static class Application
	{
		//---The game ships for Android
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-persistent")).FullName;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class WWWForm
	{
		private readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? string.Empty));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	//---A real HTTP POST, through the proxy that http_proxy names when it is set
	public class WWW
	{
		public string error;
		public string text;
		private readonly Task request;

		public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string>()) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			request = Post(url, postData, headers);
		}

		private async Task Post(string url, byte[] postData, Dictionary<string, string> headers)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			using HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) });
			HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			foreach (KeyValuePair<string, string> header in headers)
				message.Headers.TryAddWithoutValidation(header.Key, header.Value);
			try
			{
				HttpResponseMessage response = await client.SendAsync(message);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		internal void Wait()
		{
			request.Wait();
		}
	}

	//---The device's Java side: runOnUiThread runs the runnable, every other call is logged
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread")
				((AndroidJavaRunnable)args[0])();
			else
				Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Call(methodName, args);
		}

		public override string ToString()
		{
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}
}

