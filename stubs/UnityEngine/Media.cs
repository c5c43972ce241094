// Stand-in for the Unity engine (UnityEngine): animation clips, audio, textures, materials,
// renderers, resources, PlayerPrefs, the application, GUI labels, the screen and the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float length, time;
		public bool loop;
		internal bool playing;
		public float normalizedTime { get { return time / length; } }
	}

	/// <summary>Clips of a set length; one plays at a time, and one that is not looped stops after its end.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(string clipName, float length, bool loop)
		{
			states[clipName] = new AnimationState { name = clipName, length = length, loop = loop };
		}

		public AnimationState this[string clipName] { get { AnimationState state; return states.TryGetValue(clipName, out state) ? state : null; } }

		public bool IsPlaying(string clipName) { AnimationState state = this[clipName]; return state != null && state.playing; }

		public void CrossFade(string clipName)
		{
			AnimationState state = this[clipName];
			if (state == null || state.playing) return;
			foreach (AnimationState other in states.Values) { other.playing = false; other.time = 0; }
			state.playing = true;
		}

		internal void Step(float dt)
		{
			foreach (AnimationState state in states.Values.Where(s => s.playing))
			{
				if (!state.loop && state.time >= state.length) { state.playing = false; state.time = 0; }
				else state.time = state.loop ? (state.time + dt) % state.length : state.time + dt;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays for the clip's length; the clips played once are kept in oneShots.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		bool playing;
		float startedAt;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip oneShot) { oneShots.Add(oneShot); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads a PNG's size from its header; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader = new Shader { name = "Diffuse" };
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	/// <summary>
	/// Assets from the Resources folder beside the build: textures (.png), materials (.mat) and
	/// physic materials (.physicMaterial, "bounciness: N"); each path loads once. Prefabs are the
	/// builders that the host registers.
	/// </summary>
	public static class Resources
	{
		public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (loaded.TryGetValue(type.Name + ":" + path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (typeof(Texture).IsAssignableFrom(type) && File.Exists(file + ".png"))
			{
				Texture2D texture = new Texture2D(1, 1) { name = Path.GetFileName(path) };
				texture.LoadImage(File.ReadAllBytes(file + ".png"));
				asset = texture;
			}
			else if (type == typeof(Material) && File.Exists(file + ".mat"))
			{
				asset = new Material { name = Path.GetFileName(path) };
			}
			else if (type == typeof(PhysicMaterial) && File.Exists(file + ".physicMaterial"))
			{
				string bounciness = File.ReadAllLines(file + ".physicMaterial").First(l => l.StartsWith("bounciness:")).Substring(11);
				asset = new PhysicMaterial { name = Path.GetFileName(path), bounciness = float.Parse(bounciness, System.Globalization.CultureInfo.InvariantCulture) };
			}
			return loaded[type.Name + ":" + path] = asset;
		}
	}

	/// <summary>Kept in PlayerPrefs.txt in Application.persistentDataPath, one KEY=value a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				loadedFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
						values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return values;
			}
		}

		public static string GetString(string key) { string value; return Values.TryGetValue(key, out value) ? value : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Application
	{
		/// <summary>The folder that the host chooses.</summary>
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static int loadedLevel;

		/// <summary>Unloads every object and builds the level that the host registered for that index.</summary>
		public static void LoadLevel(int index)
		{
			Engine.Unload();
			loadedLevel = index;
			Action build;
			if (Engine.levels.TryGetValue(index, out build)) build();
		}
	}

	public enum FontStyle { Normal, Bold }

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Labels are kept for the frame that drew them.</summary>
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text) { labels.Add(text + " at (" + position.x + ", " + position.y + ")"); }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	/// <summary>Looks straight down: a world point's x and z give its screen point around the centre.</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get { GameObject obj = GameObject.FindGameObjectWithTag("MainCamera"); return obj == null ? null : obj.GetComponent<Camera>(); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(Screen.width / 2 + offset.x, Screen.height / 2 + offset.z, offset.magnitude);
		}
	}
}
