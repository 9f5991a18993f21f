// Stand-in for UnityEngine's built-in components: Camera, renderers, colliders, physics bodies,
// Animator, AudioSource and Canvas.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        [SerializeField] float m_OrthographicSize = 5;
        [SerializeField] Color m_BackgroundColor;
        public Camera() { all.Add(this); }

        /// <summary>The first enabled camera on an active scene object.</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                // Unity's Camera.main returns the first enabled camera tagged MainCamera; here any
                // enabled camera on an active, non-asset object qualifies, with no tag check.
                return all.FirstOrDefault(c => c.gameObject != null && !c.gameObject.asset && c.enabled && c.gameObject.activeInHierarchy);
            }
        }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            var p = transform.position;
            // This treats the camera as orthographic and unrotated whatever its settings; Unity
            // also applies the camera's rotation and, for a perspective camera, its projection.
            return new Vector3((world.x - p.x) / (2 * HalfWidth) + 0.5f, (world.y - p.y) / (2 * orthographicSize) + 0.5f, world.z - p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var p = transform.position;
            return new Vector3(p.x + (screen.x / Screen.width - 0.5f) * 2 * HalfWidth, p.y + (screen.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + screen.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>World size of what is drawn (stand-in: meshes have no geometry here).</summary>
        public Vector3 size;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Unity computes renderer bounds from the drawn geometry; here they come from the size
        /// field scaled by lossyScale, centred on the transform, with rotation ignored.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Abs(Vector3.Scale(transform.lossyScale, size)));
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] int m_SortingOrder;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public override Bounds bounds => sprite == null ? new Bounds(transform.position, Vector3.zero)
            : new Bounds(transform.position + Vector3.Scale(transform.lossyScale, sprite.bounds.center), Abs(Vector3.Scale(transform.lossyScale, sprite.bounds.size)));
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        [SerializeField] Vector2 m_Offset;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Bounds bounds => new Bounds(transform.position + Vector3.Scale(transform.lossyScale, offset), Renderer.Abs(Vector3.Scale(transform.lossyScale, size)));
        internal bool Holds(Vector3 p)
        {
            var b = bounds;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Unity applies MovePosition and MoveRotation during the next physics step; here the
        /// transform changes at once.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Joint : Component
    {
        public Vector3 connectedAnchor;
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    /// <summary>Parameters plus clips attached in code; a clip's events call methods by SendMessage.</summary>
    public class Animator : Behaviour
    {
        [Serializable]
        class Clip
        {
            public string condition;
            public float length;
            public AnimationEvent[] events;
        }

        [SerializeField] List<Clip> m_Clips = new List<Clip>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        Clip _current;
        float _time;
        bool _entered;

        /// <summary>Stand-in API: condition is a bool or trigger name, or null for the entry clip.</summary>
        public void AddClip(string condition, float length, params AnimationEvent[] events) =>
            m_Clips.Add(new Clip { condition = condition, length = length, events = events });

        public bool GetBool(string name) => _bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value)
        {
            var was = GetBool(name);
            _bools[name] = value;
            if (value && !was) Play(name);
        }
        public void SetTrigger(string name) => Play(name);

        void Play(string condition)
        {
            var clip = m_Clips.Find(c => c.condition == condition);
            if (clip == null) return;
            _current = clip;
            _time = -1;
        }

        internal void Step(float dt)
        {
            if (!_entered)
            {
                _entered = true;
                if (_current == null) Play(null);
            }
            var clip = _current;
            if (clip == null) return;
            float from = _time, to = Math.Max(_time, 0) + dt;
            _time = to;
            foreach (var e in clip.events)
            {
                if (_current != clip || destroyed) return;
                if (e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter);
            }
            if (_current == clip && to >= clip.length) _current = null;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1;
        [SerializeField] float m_Pitch = 1;
        public float volume { get => m_Volume; set => m_Volume = value; }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        /// <summary>
        /// Only logs the call; unlike Unity, no sound is played.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log($"[audio] {gameObject?.name}: {clip?.name} (volume {volume:0.##}, pitch {pitch:0.##})");
        }
    }

    public class Canvas : Behaviour { }
    public class CanvasRenderer : Component { }
}
