// Part of the stand-in for the Unity engine: renderers, materials, text, particles, bodies, sound and the camera (no device behind any).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool own;

		/// This renderer's own material: the shared one is copied on first use, as Unity does.
		public Material material
		{
			get
			{
				if (!own) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); own = true; }
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		/// Stand-in only: the line's points, for the host to show.
		public List<Vector3> vertices = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			if (count < vertices.Count) vertices.RemoveRange(count, vertices.Count - count);
			while (vertices.Count < count) vertices.Add(Vector3.zero);
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < vertices.Count) vertices[index] = position;
			else Debug.LogError("SetPosition index out of bounds!");
		}
	}

	/// Only the main colour ("_Color") and the texture tiling are kept.
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material() { name = "Default-Material"; }
		public Material(Material source) { name = source.name; color = source.color; mainTextureScale = source.mainTextureScale; }
		public void SetColor(string property, Color c) { color = c; }
	}

	public class Sprite : Object { }
	public class TextAsset : Object { public string text { get; internal set; } }

	public class TextMesh : Component { public string text; }

	public class ParticleSystem : Component
	{
		/// Starts playing, as a system that plays on awake.
		public bool isPlaying { get; private set; } = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class Rigidbody : Component
	{
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	/// No sound device: keeps what it was told to play.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// Stand-in only: names of the clips played, newest last.
		public List<string> played = new List<string>();

		public void PlayOneShot(AudioClip c) { played.Add(c.name); }
		public void Play() { isPlaying = true; played.Add(clip.name); }
		public void Stop() { isPlaying = false; }
	}

	/// Orthographic only: screen pixels map to world units around the camera's x, y.
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main { get { return Host.Live<Camera>().Find(c => c.enabled); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}
	}
}
