// Stand-in for Unity's rendering, particles and audio (see README.md): they hold their state (enabled, colour, emission, isPlaying, the clip) and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Material keeps only a colour and a name, and a Renderer holds one Material that both
	/// material and sharedMaterial return, created empty on first read; Unity's material getter
	/// instead gives the renderer its own copy, so a colour change there reaches no other renderer
	/// sharing the material.
	/// </summary>
	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		[SerializeField]
		private Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isVisible
		{
			// True whenever enabled and active; Unity's isVisible is true only while some camera
			// sees the renderer.
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}

		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
				}
				return m_Material;
			}
			set { m_Material = value; }
		}

		public Material sharedMaterial
		{
			get { return material; }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		[SerializeField]
		private Vector3[] m_Positions = new Vector3[0];
		[SerializeField]
		private float m_StartWidth = 1f;
		[SerializeField]
		private float m_EndWidth = 1f;
		[SerializeField]
		private Color m_StartColor = Color.white;
		[SerializeField]
		private Color m_EndColor = Color.white;

		public void SetWidth(float start, float end)
		{
			m_StartWidth = start;
			m_EndWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			m_StartColor = start;
			m_EndColor = end;
		}

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_Positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Works as if every camera were orthographic and unrotated, whatever orthographic and
			// the rotation say; Unity's conversion uses both.
			float unitsPerPixel = orthographicSize * 2f / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width * 0.5f) * unitsPerPixel, p.y + (position.y - Screen.height * 0.5f) * unitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) * pixelsPerUnit + Screen.width * 0.5f, (position.y - p.y) * pixelsPerUnit + Screen.height * 0.5f, position.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(position);
			origin.z = transform.position.z;
			return new Ray(origin, transform.forward);
		}
	}

	// Particles are emitted while it plays (emissionRate a second, and by Emit), move by their velocity and die when their lifetime runs out;
	// a system that does not loop stops emitting after its duration.
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float lifetime;
			public float startLifetime;
			public float size;
			public Color32 color;
		}

		static List<ParticleSystem> all = new List<ParticleSystem>();

		public float duration = 5f;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool loop = true;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float playbackSpeed = 1f;
		private bool playing;
		private bool paused;
		private float elapsed;
		private float toEmit;
		private List<Particle> particles = new List<Particle>();

		public ParticleSystem()
		{
			all.Add(this);
		}

		internal static void StepAll(float deltaTime)
		{
			all.RemoveAll(delegate(ParticleSystem p) { return p.isDestroyed; });
			foreach (ParticleSystem p in all.ToArray())
			{
				if (!p.gameObject.isAsset && p.gameObject.activeInHierarchy)
				{
					p.Step(deltaTime * p.playbackSpeed);
				}
			}
		}

		void Step(float deltaTime)
		{
			if (paused)
			{
				return;
			}
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.lifetime -= deltaTime;
				p.position += p.velocity * deltaTime;
				if (p.lifetime <= 0f)
				{
					particles.RemoveAt(i);
				}
				else
				{
					particles[i] = p;
				}
			}
			if (!playing)
			{
				return;
			}
			elapsed += deltaTime;
			bool emitting = loop || elapsed < duration;
			if (emitting && enableEmission)
			{
				toEmit += emissionRate * deltaTime;
				int count = (int)toEmit;
				toEmit -= count;
				Emit(count);
			}
			if (!emitting && particles.Count == 0)
			{
				playing = false;
			}
		}

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		public bool isPaused
		{
			get { return paused; }
		}

		public bool isStopped
		{
			get { return !playing && !paused; }
		}

		public int particleCount
		{
			get { return particles.Count; }
		}

		public void Play()
		{
			if (!playing)
			{
				elapsed = 0f;
			}
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Clear()
		{
			particles.Clear();
		}

		public void Simulate(float t)
		{
			Step(t);
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Velocity stays zero, so emitted particles never move, where Unity starts them at
				// startSpeed.
				Particle p = new Particle();
				p.position = transform.position;
				p.lifetime = startLifetime;
				p.startLifetime = startLifetime;
				p.size = startSize;
				p.color = startColor;
				particles.Add(p);
			}
		}

		public int GetParticles(Particle[] into)
		{
			int n = Math.Min(into.Length, particles.Count);
			particles.CopyTo(0, into, 0, n);
			return n;
		}

		public void SetParticles(Particle[] from, int size)
		{
			particles.Clear();
			for (int i = 0; i < size && i < from.Length; i++)
			{
				particles.Add(from[i]);
			}
		}
	}

	public class AudioClip : Object
	{
		private float m_Length;

		public float length
		{
			get { return m_Length; }
		}

		// A silent clip of the given length in samples.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			// isPlaying then stays true until Stop or Pause, even after a clip that does not loop
			// would end, where Unity's turns false at the clip's end; PlayOneShot below plays
			// nothing.
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;

		public bool Play()
		{
			// Returns true even with no clip, where Unity returns false.
			isPlaying = true;
			return true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
