// Stand-in for UnityEngine's built-in components (Animation, AnimationState, Camera, Collider, BoxCollider, Renderer, MeshRenderer,
// MeshFilter, ParticleSystem, ParticleEmitter, AudioSource, AudioListener, TextMesh, Collision); engine not available here: state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public float time { get; set; }
	}

	// No animation clips exist in this build: Play finds nothing and returns false, nothing ever plays.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public bool isPlaying { get { return false; } }
		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public void Stop() { }

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name gets a new, empty state here. Unity instead gives null for a
				// clip the Animation does not have.
				if (!m_States.TryGetValue(name, out AnimationState s)) m_States[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Half the view size at distance z from the camera.
		Vector2 HalfExtent(float z)
		{
			float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			return new Vector2(h * aspect, h);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtent(position.z);
			var local = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; } = Vector3.zero;
	}

	public class Renderer : Component
	{
		Material m_Material;
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material { name = "Default-Material" }); }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Clear does nothing here. In Unity it removes the system's live particles.
		/// </summary>
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public void ClearParticles() { }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		// Clips played with PlayOneShot, most recent last.
		public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Only records the clip in OneShots, and isPlaying is left as it was. Unity plays the clip
		/// at once.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
	}
}
