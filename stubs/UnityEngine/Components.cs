// Stand-in for the Unity engine's built-in components. Sound and drawing only keep their state:
// there is no audio device or renderer here, and no physics engine behind the colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Pause()
		{
			isPlaying = false;
		}
	}

	public class AnimationState
	{
		public float length;
	}

	/// <summary>
	/// A clip plays for its length in scaled time; the host gives each clip its length.
	/// </summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float playedAt;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name))
				{
					states[name] = new AnimationState();
				}
				return states[name];
			}
		}

		public void Play(string animation)
		{
			playing = animation;
			playedAt = Time.time;
		}

		public bool IsPlaying(string name)
		{
			return playing == name && Time.time - playedAt < this[name].length;
		}

		public void Stop()
		{
			playing = null;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.ContainsKey(name) && bools[name];
		}
	}

	/// <summary>
	/// A sphere of the given radius around its object's position.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;

		public void Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>
		/// Hits the nearest active collider whose sphere the segment from start to end crosses.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 line = end - start;
			float nearest = float.MaxValue;
			foreach (var collider in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
			{
				Vector3 center = collider.transform.position;
				float along = System.Math.Clamp(Vector3.Dot(center - start, line) / Vector3.Dot(line, line), 0, 1);
				if ((start + line * along - center).magnitude <= collider.radius && along < nearest)
				{
					nearest = along;
					hitInfo.transform = collider.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1;
		public float startSpeed = 5;
		public float startLifetime = 5;
		public bool isPlaying { get; private set; }
		bool emitting = true;

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled
			{
				get { return system.emitting; }
				set { system.emitting = value; }
			}
		}

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		public void Clear()
		{
		}

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class MeshRenderer : Behaviour
	{
	}

	public class SkinnedMeshRenderer : Behaviour
	{
	}

	public class Material : Object
	{
	}
}
