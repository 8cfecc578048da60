// Stand-in for the engine's media components: legacy Animation, AudioSource/AudioClip, ParticleSystem,
// Renderer/Material, Texture2D, Camera, colliders and TextMesh. Nothing is drawn or heard; each keeps
// the time and state that the game reads.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queue = new List<string>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip.name == newName ? clip : new AnimationClip(newName, clip.length) });
		}

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		// Stops the other clips; a clip that is already playing goes on without rewinding.
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				Debug.LogError("The animation state " + name + " could not be played because it couldn't be found on " + this.name);
				return false;
			}
			foreach (AnimationState s in states) if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}

		public void PlayQueued(string name)
		{
			if (isPlaying) queue.Add(name); else Play(name);
		}

		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
		}

		// A clip that reaches its end (or its start when played backwards) stops and rewinds, unless its speed is 0.
		internal override void Tick(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled || s.speed == 0) continue;
				s.time += dt * s.speed;
				// Every clip stops and rewinds at its end in this stub; Unity keeps a clip whose
				// wrap mode is Loop playing.
				if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queue.Count > 0)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				Play(next);
			}
		}

		internal void Activated()
		{
			if (playAutomatically && clip != null) Play(clip.name);
		}

		internal override void CopyFrom(Component src, Func<Object, Object> remap)
		{
			base.CopyFrom(src, remap);
			foreach (AnimationState s in ((Animation)src).states) AddClip(s.clip, s.name);
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;
		public bool isReadyToPlay = true;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		bool playing, paused;

		public bool isPlaying { get { return playing && !paused; } }

		// Starts the clip from the beginning, or goes on from where Pause left it.
		public void Play()
		{
			if (clip == null) return;
			if (playing && paused) paused = false;
			else
			{
				time = 0;
				Player.Log("sound: " + clip.name);
			}
			playing = true;
		}

		public void Pause() { if (playing) paused = true; }
		public void Stop() { playing = paused = false; time = 0; }

		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else Stop();
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 2f;
		public float time { get; private set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (isPlaying) return;
			time = 0;
			isPlaying = true;
		}

		public void Stop() { isPlaying = false; }

		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			time = Math.Min(time + dt, duration);
			if (time >= duration) isPlaying = false;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0f; }
	}

	public class Renderer : Component
	{
		Material shared, instance;
		public bool enabled = true;

		public Material sharedMaterial { get { return instance ?? shared; } set { shared = value; instance = null; } }

		// The first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (instance == null && shared != null) instance = new Material(shared);
				return instance;
			}
			set { shared = instance = value; }
		}

		internal override void CopyFrom(Component src, Func<Object, Object> remap)
		{
			base.CopyFrom(src, remap);
			shared = ((Renderer)src).sharedMaterial;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public sealed class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			// The format and mipmap arguments are ignored: each texture stores three bytes per
			// pixel and EncodeToPNG writes RGB without alpha, whereas Unity keeps the requested
			// format and writes alpha for RGBA32.
			pixels = new byte[width * height * 3];
		}

		// Reads from the screen, which the stand-in renderer leaves black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				Array.Clear(pixels, ((destY + y) * width + destX) * 3, Math.Min((int)source.width, width - destX) * 3);
		}

		/// <summary>
		/// Does nothing in this stub; Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, ms);
				return ms.ToArray();
			}
		}

		// Takes the size from a PNG's header; the pixels themselves are never shown.
		public bool LoadImage(byte[] data)
		{
			// Only data with a PNG signature is accepted here; Unity's LoadImage also decodes JPG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			pixels = new byte[width * height * 3];
			return true;
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public static Camera main
		{
			get
			{
				foreach (Component c in Player.ActiveComponents(typeof(Camera)))
					if (c.tag == "MainCamera" && ((Camera)c).enabled) return (Camera)c;
				return null;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider { }

	public sealed class TextMesh : Component
	{
		string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text != value && value != "") Player.Log("text " + name + ": " + value);
				m_Text = value;
			}
		}
	}
}
