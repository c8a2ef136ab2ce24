// Plain stand-in for the Unity engine (not Unity): renderers, materials, meshes, cameras, textures, sound
// and animation as data that the scripts set and read. Nothing is rendered or heard.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine {

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		// Unity's origin is the bottom left; coordinates repeat.
		public Color GetPixel(int x, int y) {
			x = ((x % width) + width) % width;
			y = ((y % height) + height) % height;
			return pixels[y * width + x];
		}

		public bool LoadImage(byte[] data) {
			ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			// This stub never returns false, where Unity returns false for image data it cannot
			// decode.
			return true;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Material() {}
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
		/// <summary>
		/// The property name is ignored and the texture always becomes mainTexture, unlike Unity,
		/// which sets the named property.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		bool ownMaterial;

		// Each renderer gets its own copy of the material on first use, as in Unity.
		public Material material {
			get {
				if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		internal override void OnClone() { ownMaterial = false; }

		/// <summary>
		/// Built from the transform's position and lossy scale rather than the mesh, unlike Unity's
		/// renderer bounds.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		// In the main camera's orthographic view.
		public bool isVisible {
			get {
				Camera cam = Camera.main;
				if (cam == null || !enabled) return enabled;
				Vector3 c = cam.transform.position;
				float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
				Bounds view = new Bounds(new Vector3(c.x, c.y, 0), new Vector3(2 * w, 2 * h, float.MaxValue));
				Bounds b = bounds;
				b.center.z = 0;
				return view.Intersects(b);
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		/// <summary>
		/// Empty here, while Unity recomputes the mesh bounds from its vertices.
		/// </summary>
		public void RecalculateBounds() {}
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main {
			get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); }
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing ends playback here, so isPlaying stays true until Stop. In Unity it turns false
		/// when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationClip : Object {
		public float length = 1;
	}

	public class AnimationState {
		public string name;
		public float time, speed = 1, length;
	}

	// Plays one clip at a time on scaled time, forwards or backwards as its state's speed says.
	public class Animation : Behaviour {
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName, length = clip.length }; }
		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name) && clip != null && clip.name == name) AddClip(clip, name);
				return states.TryGetValue(name, out AnimationState s) ? s : null;
			}
		}
		public bool isPlaying { get { return playing != null; } }

		public bool Play() { return Play(clip.name); }
		public bool Play(string name) {
			playing = this[name];
			if (playing.speed >= 0 && playing.time >= playing.length) playing.time = 0;
			if (playing.speed < 0 && playing.time <= 0) playing.time = playing.length;
			return true;
		}

		internal void Step(float dt) {
			if (playing == null) return;
			playing.time += dt * playing.speed;
			if (playing.time > playing.length || playing.time < 0) {
				playing.time = Mathf.Clamp(playing.time, 0, playing.length);
				playing = null;
			}
		}

		internal override void OnClone() {
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in states.Values) copy[s.name] = new AnimationState { name = s.name, time = s.time, speed = s.speed, length = s.length };
			states = copy;
			playing = null;
		}
	}
}
