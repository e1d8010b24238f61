// Stand-in for the Unity engine, written for this project: camera mapping, and rendering and sound
// classes that keep what is set on them and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera centred on its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			// The first active camera found counts as main here, unlike Unity, which returns the
			// first enabled camera tagged MainCamera.
			get { return Object.FindObjectOfType(typeof(Camera)) as Camera; }
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float scale = Screen.height / (orthographicSize * 2f);
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * scale + Screen.width / 2f, (p.y - c.y) * scale + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float scale = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) * scale + c.x, (p.y - Screen.height / 2f) * scale + c.y, p.z + c.z);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
		public Rect rect;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		/// <summary>
		/// These three are empty here, unlike Unity, where they recompute the normals and bounds
		/// and reorder the mesh data.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1;
		public void SetAlpha(float value) { alpha = value; }
		public float GetAlpha() { return alpha; }
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	/// <summary>Emits for lifetimeFrames frames after it is made, or until Stop.</summary>
	public class ParticleSystem : Component
	{
		public int lifetimeFrames = 30;
		[System.NonSerialized] int startFrame = Engine.FrameCount;
		[System.NonSerialized] bool stopped;
		public int particleCount { get { return !stopped && Engine.FrameCount - startFrame < lifetimeFrames ? 1 : 0; } }
		public void Stop() { stopped = true; }
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Plays nothing; every clip it is asked to play is added to Played.</summary>
	public class AudioSource : Behaviour
	{
		public static List<string> Played = new List<string>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; Played.Add(clip == null ? "" : clip.name); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { Played.Add(oneShot == null ? "" : oneShot.name); }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
