// Stand-in for the engine's built-in components and assets (UnityEngine): Animator, AudioSource, AudioClip, ParticleSystem, renderers, Material, Shader, Texture, Sprite, TextMesh, Camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Keeps bool and float parameters; nothing is animated.</summary>
	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
		internal readonly Dictionary<string, float> Floats = new Dictionary<string, float>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { Bools[name] = value; }
		public bool GetBool(string name) { return Bools.TryGetValue(name, out bool v) && v; }
		public void SetFloat(string name, float value) { Floats[name] = value; }
		public float GetFloat(string name) { return Floats.TryGetValue(name, out float v) ? v : 0f; }

		/// <summary>The parameters set so far, bools then floats.</summary>
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				return Bools.Keys.Select(n => new AnimatorControllerParameter(n, AnimatorControllerParameterType.Bool))
					.Concat(Floats.Keys.Select(n => new AnimatorControllerParameter(n, AnimatorControllerParameterType.Float))).ToArray();
			}
		}
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		internal AnimatorControllerParameter(string name, AnimatorControllerParameterType type)
		{
			this.name = name;
			this.type = type;
		}

		public string name { get; }
		public AnimatorControllerParameterType type { get; }
	}

	public class AudioClip : Object
	{
		AudioClip() { }

		/// <summary>Seconds.</summary>
		public float length { get; private set; }

		/// <summary>A silent clip lengthSamples / frequency seconds long.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays silently; isPlaying for the clip's length in game time.</summary>
	public class AudioSource : Behaviour
	{
		double playingUntil;

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return clip != null && World.time < playingUntil; } }

		public void Play()
		{
			if (clip != null)
				playingUntil = World.time + clip.length;
		}
	}

	public class ParticleSystem : Component
	{
		bool emitting = true;

		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// <summary>A view of its system: setting enabled changes the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public bool enabled
			{
				get { return system.emitting; }
				set { system.emitting = value; }
			}
		}
	}

	public class Renderer : Component
	{
		Material[] list = new Material[0];
		bool ownMaterial;

		/// <summary>A copy of the array; set a new array to change it.</summary>
		public Material[] materials
		{
			get { return (Material[])list.Clone(); }
			set { list = (Material[])value.Clone(); }
		}

		/// <summary>This renderer's own copy of its first material (a blank one when it has none).</summary>
		public Material material
		{
			get
			{
				if (list.Length == 0)
					list = new Material[1];
				if (!ownMaterial || list[0] == null)
				{
					list[0] = list[0] == null ? new Material { name = "Default-Material" } : new Material(list[0]);
					ownMaterial = true;
				}
				return list[0];
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		internal Material() { }

		public Material(Shader shader) { }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
		public string[] GetTexturePropertyNames() { return textures.Keys.ToArray(); }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled Camera of the first active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					var camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}
	}
}
