// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip and Animator.
// Nothing moves; a state exists for each clip added (or the default clip); it keeps its settings,
// and a played non-looping state counts as playing until its length (1 second unless set) has
// passed in game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public class Motion : Object
	{
	}

	public class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public int intParameter;
		public float floatParameter;
		public string stringParameter = "";
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Motion
	{
		float m_Length = 1f;
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length
		{
			get { return m_Length; }
		}

		internal void SetLength(float length)
		{
			m_Length = length;
		}

		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
		public Bounds localBounds { get; set; }

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set
			{
				m_Events.Clear();
				if (value != null)
					m_Events.AddRange(value);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			if (evt != null)
				m_Events.Add(evt);
		}

		/// <summary>
		/// Empty in this stub, so it poses nothing; Unity samples the clip at that time onto the
		/// object's transforms.
		/// </summary>
		public void SampleAnimation(GameObject go, float time)
		{
		}
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists)
		{
			return !ReferenceEquals(exists, null);
		}

		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y)
		{
			return !ReferenceEquals(x, y);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal AnimationClip m_Clip;
		internal float m_StartTime;
		internal bool m_Playing;
		float m_Speed = 1f;

		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public AnimationClip clip
		{
			get { return m_Clip; }
		}

		public float length
		{
			get { return m_Clip != null ? m_Clip.length : 1f; }
		}

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public float time
		{
			get { return m_Playing ? (Time.time - m_StartTime) * m_Speed : 0f; }
			set { m_StartTime = Time.time - (m_Speed != 0f ? value / m_Speed : 0f); }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? m_Speed / length : 0f; }
			set { m_Speed = value * length; }
		}

		internal bool IsPlaying
		{
			get
			{
				if (!m_Playing)
					return false;
				if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever)
					return true;
				if (m_Speed == 0f)
					return true;
				return (Time.time - m_StartTime) * Math.Abs(m_Speed) < length;
			}
		}

		public void AddMixingTransform(Transform mix)
		{
		}

		public void AddMixingTransform(Transform mix, bool recursive)
		{
		}

		public void RemoveMixingTransform(Transform mix)
		{
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		WrapMode m_WrapMode;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public bool animatePhysics;
		public AnimationCullingType cullingType;

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set
			{
				m_WrapMode = value;
				foreach (AnimationState s in m_States.Values)
					s.wrapMode = value;
			}
		}

		// The state of a clip added under that name (or of the default clip), or null.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (name == null)
					return null;
				if (!m_States.TryGetValue(name, out s) && clip != null && clip.name == name)
					s = AddState(clip, name);
				return s;
			}
		}

		AnimationState AddState(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.m_Clip = clip;
			s.name = name;
			s.wrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_WrapMode;
			m_States[name] = s;
			return s;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States.Values)
					if (s.IsPlaying)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return name != null && m_States.TryGetValue(name, out s) && s.IsPlaying;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			if (!m_States.ContainsKey(clip.name))
				AddState(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(PlayMode mode)
		{
			return Play();
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			foreach (AnimationState o in m_States.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer))
					o.m_Playing = false;
			s.m_Playing = true;
			s.enabled = true;
			s.m_StartTime = Time.time;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// The fade length is ignored and the state starts at once at full weight; Unity fades it
		/// in over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		/// <summary>
		/// Empty in this stub: the weight does not change and nothing plays, unlike Unity, which
		/// blends the state toward targetWeight.
		/// </summary>
		public void Blend(string animation)
		{
		}

		public void Blend(string animation, float targetWeight)
		{
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
		}

		/// <summary>
		/// Plays the state at once, not after the others end as Unity queues it, and returns the
		/// stored state rather than a new queued copy.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			Play(animation);
			return this[animation];
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return PlayQueued(animation);
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			return PlayQueued(animation);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			return PlayQueued(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States.Values)
			{
				s.m_Playing = false;
				s.enabled = false;
			}
		}

		public void Stop(string name)
		{
			AnimationState s;
			if (name != null && m_States.TryGetValue(name, out s))
			{
				s.m_Playing = false;
				s.enabled = false;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_States.Values)
				s.m_StartTime = Time.time;
		}

		public void Rewind(string name)
		{
			AnimationState s;
			if (name != null && m_States.TryGetValue(name, out s))
				s.m_StartTime = Time.time;
		}

		public void Sample()
		{
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null || newName == null)
				return;
			AddState(clip, newName);
		}

		// Instantiate: the copy holds the same clips under the same names (each with its own state).
		internal void CopyClipsFrom(Animation src)
		{
			foreach (AnimationState s in src.m_States.Values)
				AddState(s.m_Clip, s.name);
		}

		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
		{
			AddClip(clip, newName);
		}

		public void RemoveClip(string clipName)
		{
			if (clipName != null)
				m_States.Remove(clipName);
		}

		public void RemoveClip(AnimationClip clip)
		{
			List<string> names = new List<string>();
			foreach (KeyValuePair<string, AnimationState> kv in m_States)
				if (kv.Value.m_Clip == clip)
					names.Add(kv.Key);
			foreach (string n in names)
				m_States.Remove(n);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s;
			return name != null && m_States.TryGetValue(name, out s) ? s.m_Clip : null;
		}

		public int GetClipCount()
		{
			return m_States.Count;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States.Values).GetEnumerator();
		}
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;
		internal float m_Weight;

		public AnimationClip clip
		{
			get { return m_Clip; }
		}

		public float weight
		{
			get { return m_Weight; }
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_NameHash;
		internal float m_NormalizedTime;
		internal float m_Length;

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == m_NameHash;
		}

		public int nameHash { get { return m_NameHash; } }
		public int shortNameHash { get { return m_NameHash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return false; } }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		AnimationClip m_Clip;
		string m_State = "";
		float m_StateStart;

		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode;
		public AnimatorUpdateMode updateMode;

		AnimationClip CurrentClip
		{
			get
			{
				if (m_Clip == null)
				{
					m_Clip = new AnimationClip();
					m_Clip.name = m_State;
				}
				return m_Clip;
			}
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			return new AnimatorClipInfo[] { new AnimatorClipInfo { m_Clip = CurrentClip, m_Weight = 1f } };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float len = CurrentClip.length;
			return new AnimatorStateInfo
			{
				m_NameHash = StringToHash(m_State),
				m_Length = len,
				m_NormalizedTime = len > 0f ? (Time.time - m_StateStart) * speed / len : 1f
			};
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName ?? "";
			m_Clip = null;
			m_StateStart = Time.time - normalizedTime * CurrentClip.length;
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName);
		}

		/// <summary>
		/// A trigger stays set until ResetTrigger, since no transition consumes it here; in Unity a
		/// transition that uses a trigger resets it.
		/// </summary>
		public void SetTrigger(string name) { m_Bools[name] = true; }
		public void ResetTrigger(string name) { m_Bools[name] = false; }
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { bool b; return m_Bools.TryGetValue(name, out b) && b; }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		public int GetInteger(string name) { int i; return m_Ints.TryGetValue(name, out i) ? i : 0; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }

		public void Rebind()
		{
		}

		/// <summary>
		/// Empty in this stub, so deltaTime is ignored and state times follow Time.time alone;
		/// Unity advances the animator by deltaTime.
		/// </summary>
		public void Update(float deltaTime)
		{
		}

		/// <summary>
		/// Uses string.GetHashCode, which can differ between runs; Unity gives the same hash for a
		/// name in every run.
		/// </summary>
		public static int StringToHash(string name)
		{
			return name == null ? 0 : name.GetHashCode();
		}
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}
}
