// Stand-in for Unity's audio, animation, rendering and camera parts (UnityEngine). Each keeps the
// state it is given; audio plays for the clip's length; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank clip of a length: missing art is a blank placeholder.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;
        public bool playOnAwake = true;
        float startedAt = float.NaN;

        /// <summary>Until the clip has run out, unless it loops.</summary>
        public bool isPlaying => clip != null && !float.IsNaN(startedAt) && (loop || Time.time - startedAt < clip.length);

        public void Play() => startedAt = Time.time;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip != null ? clip.length : 0f);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here; Unity keeps only the parameters defined in its controller and
        /// warns on others.
        /// </summary>
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Linear between keys, held flat past the ends; 0 with no keys.</summary>
        public float Evaluate(float time)
        {
            // Unity blends keys through each key's tangents, a cubic curve; these straight lines
            // differ between keys.
            if (keys.Length == 0) return 0f;
            Keyframe[] k = keys.OrderBy(x => x.time).ToArray();
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
            {
                if (time <= k[i].time) return Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / (k[i].time - k[i - 1].time));
            }
            return k[k.Length - 1].value;
        }
    }

    public class Light : Behaviour
    {
        public float range = 10f;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>
        /// Any non-empty name gives a shader here; Unity's Find returns null when no shader by that
        /// name is loaded.
        /// </summary>
        public static Shader Find(string name) => string.IsNullOrEmpty(name) ? null : new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!ids.ContainsKey(name)) ids[name] = ids.Count + 1;
            return ids[name];
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader { get; }

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Once played, isPlaying stays true here; Unity's ends after the duration unless the
        /// system loops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
