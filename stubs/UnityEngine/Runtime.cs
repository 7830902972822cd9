// Stand-in for the Unity engine (UnityEngine), not Unity itself: saved prefs, screen, time, input,
// the application and sound, set by the host through EngineHost. What the player would see or hear
// (a sound, an address opened, quitting) is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Kept in a file of key=value lines, read at first use and written on each change.</summary>
	public static class PlayerPrefs
	{
		internal static string path = "PlayerPrefs.txt";
		internal static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(path)
						? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				return values;
			}
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Write();
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Write();
		}

		static void Write() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
	}

	/// <summary>A fixed portrait phone screen.</summary>
	public static class Screen
	{
		public static int width => 1080;
		public static int height => 2160;
		public static bool fullScreen { get; set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum TouchPhase { Ended = 3 }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public TouchPhase phase;
	}

	/// <summary>The touches and keys that the host set for this frame; Escape is the phone's back key.</summary>
	public static class Input
	{
		public static int touchCount => EngineHost.touches.Count;
		public static Touch GetTouch(int index) => EngineHost.touches[index];
		public static bool GetKeyDown(KeyCode key) => EngineHost.keys.Contains(key);
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static NetworkReachability internetReachability => EngineHost.Network;
		public static void OpenURL(string url) => Console.WriteLine("opened " + url);

		public static void Quit()
		{
			Console.WriteLine("the game quit");
			EngineHost.HasQuit = true;
		}
	}

	/// <summary>Plays nothing while disabled or inactive; otherwise prints the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (enabled && gameObject.activeInHierarchy)
				Console.WriteLine("sound: " + clip.name);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
