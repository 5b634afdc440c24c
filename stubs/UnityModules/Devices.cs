// Stand-in for the Unity engine: rendering, assets, audio, animation and timeline components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed, unlike Unity, which reports the current window or display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private float m_FieldOfView = 60;
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(m_FieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + l.x * f / l.z, Screen.height / 2f + l.y * f / l.z, l.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// The bounds are a zero-size box at the object's position, while Unity's renderer bounds
        /// enclose the drawn mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class AnimationClip : Object { }
    public class AudioClip : Object { public float length { get; set; } = 1; }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }

    public class AudioSource : Behaviour
    {
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private AudioClip m_Clip;
        private float playStart = float.NaN;
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        /// <summary>
        /// Playing lasts one clip length after Play even when loop is set, unlike Unity, where a
        /// looping source keeps reporting isPlaying until stopped.
        /// </summary>
        public bool isPlaying => m_Clip != null && Time.unscaledTime - playStart < m_Clip.length;

        public void Play()
        {
            if (m_Clip == null) return;
            playStart = Time.unscaledTime;
            Console.WriteLine("♪ " + gameObject.name + ": " + m_Clip.name);
        }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Console.WriteLine("♪ " + gameObject.name + ": " + clip.name);
        }
        public void Stop() => playStart = float.NaN;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        internal static void ResetState() => volume = 1;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();
        private Quaternion root = Quaternion.identity;
        [SerializeField] private RuntimeAnimatorController m_Controller;
        public Quaternion rootRotation { get => root; set => root = value; }
        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public string stateName { get; private set; }

        /// <summary>The parameters set so far, in the order they were first set.</summary>
        public AnimatorControllerParameter[] parameters => values.Select(p => new AnimatorControllerParameter
            { name = p.Key, type = p.Value is float ? AnimatorControllerParameterType.Float : AnimatorControllerParameterType.Bool }).ToArray();

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        /// <summary>
        /// A trigger here stays true until it is set again, while Unity resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void Play(string stateName) => this.stateName = stateName;
    }

    public enum AnimatorControllerParameterType { Float = 1, Bool = 4 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public double time { get; set; }
        public PlayState state { get; private set; }
        /// <summary>
        /// Only the state changes and time never advances, unlike Unity, where a playing director
        /// moves its time forward each frame.
        /// </summary>
        public void Play() => state = PlayState.Playing;
        public void Pause() => state = PlayState.Paused;
    }
}
