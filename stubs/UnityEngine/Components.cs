// Stand-in for the Unity engine (UnityEngine): transform, look, camera, physics and audio components.
// Nothing is drawn and no sound is played; bounds treat every mesh as a unit cube scaled by the transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local values, so children follow it from then on.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            // Unity's parent setter keeps the world position by changing the local values. This
            // one keeps the local values instead, so the world position can jump.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion localRotation { get { return localRot; } set { localRot = value.normalized; } }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value.normalized; }
        }

        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRot * Quaternion.Euler(eulerAngles); }

        Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
        }

        internal Bounds bounds
        {
            get
            {
                Vector3 s = lossyScale;
                return new Bounds(position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];

        /// <summary>The first material; one is made when there is none.</summary>
        public Material material
        {
            // Unity's getter gives the renderer its own copy of a shared material. This one hands
            // back the first material itself, still shared with anything else that holds it.
            get { if (materials.Length == 0) materials = new[] { new Material() }; return materials[0]; }
            set { if (materials.Length == 0) materials = new[] { value }; else materials[0] = value; }
        }

        public Bounds bounds { get { return transform.bounds; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, whereas a Unity system that doesn't loop stops after its
        /// duration.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Bounds bounds { get { return transform.bounds; } }
    }

    /// <summary>An orthographic camera over Screen.width by Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        float? fixedAspect;
        /// <summary>
        /// Starts at 1 here, whereas a new Unity camera starts at 5.
        /// </summary>
        public float orthographicSize = 1;
        public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }

        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }

        /// <summary>
        /// Always projects orthographically, whereas a Unity camera uses perspective unless it is
        /// set to orthographic.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            var offset = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing, but keeps the time: a source that doesn't loop stops once its clip has played.</summary>
    public class AudioSource : Behaviour
    {
        float vol = 1;
        float playedTime;
        bool paused;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

        /// <summary>Starts the clip, or goes on from where Pause left it; a disabled source doesn't play.</summary>
        public void Play()
        {
            if (!enabled || clip == null) return;
            if (isPlaying || !paused) playedTime = 0;
            isPlaying = true;
            paused = false;
        }

        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void Stop() { isPlaying = false; paused = false; playedTime = 0; }

        internal void Advance(float seconds)
        {
            if (!isPlaying) return;
            playedTime += seconds;
            if (!loop && playedTime >= clip.length) Stop();
        }
    }
}
