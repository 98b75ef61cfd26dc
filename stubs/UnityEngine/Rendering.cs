// Stand-in for Unity's scene components that would draw, animate, play or simulate (Camera, Canvas, CanvasGroup, renderers, Animator, ParticleSystem, AudioSource, physics bodies, Light, TextMesh): they keep their values; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    public enum VerticalWrapMode
    {
        Truncate,
        Overflow
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_Depth;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
        [SerializeField] RenderTexture m_TargetTexture;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // Falls back to the lowest-depth enabled camera when none is tagged MainCamera,
                // unlike Unity, which then returns null.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public static Camera current
        {
            // Always gives the main camera here, while Unity gives the camera that is rendering at
            // the moment and null outside rendering.
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get
            {
                return PlayerLoop.SceneObjects().Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
            }
        }

        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }

        public int pixelWidth { get { return (int)(TargetWidth * m_Rect.width); } }
        public int pixelHeight { get { return (int)(TargetHeight * m_Rect.height); } }
        /// <summary>
        /// The setter ignores its value, unlike Unity, where setting pixelRect changes the camera's
        /// viewport.
        /// </summary>
        public Rect pixelRect { get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, pixelWidth, pixelHeight); } set { } }
        /// <summary>
        /// Setting aspect does nothing here, whereas in Unity it overrides the width-to-height
        /// ratio until ResetAspect is called.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }

        int TargetWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        int TargetHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        float HalfHeightAt(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : Math.Abs(distance) * (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);
        }

        // Projections ignore the camera's rotation: it looks down +Z from its position.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float hh = HalfHeightAt(d.z);
            float hw = hh * aspect;
            return new Vector3(hw == 0 ? 0.5f : 0.5f + d.x / (2 * hw), hh == 0 ? 0.5f : 0.5f + d.y / (2 * hh), d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z);
            float hw = hh * aspect;
            return transform.position + new Vector3((position.x - 0.5f) * 2 * hw, (position.y - 0.5f) * 2 * hh, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(pixelWidth == 0 ? 0 : position.x / pixelWidth, pixelHeight == 0 ? 0 : position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, near - transform.position == Vector3.zero ? Vector3.forward : near - transform.position);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return ScreenPointToRay(ViewportToScreenPoint(position));
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which renders the camera at once.
        /// </summary>
        public void Render()
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] int m_SortingOrder;
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] float m_PlaneDistance = 100f;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }

        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }

        /// <summary>
        /// Empty here, while Unity brings every canvas's layout and geometry up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool m_RendererEnabled = true;
        [SerializeField] internal Material[] m_Materials = new Material[0];
        [SerializeField] int m_SortingOrder;

        public bool enabled { get { return m_RendererEnabled; } set { m_RendererEnabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        /// <summary>
        /// True whenever the renderer is enabled on an active object, unlike Unity, which reports
        /// whether any camera sees it.
        /// </summary>
        public bool isVisible { get { return m_RendererEnabled && gameObject.activeInHierarchy; } }
        public bool receiveShadows { get; set; }
        /// <summary>
        /// A unit box at the transform's position, unlike Unity, which gives the world-space bounds
        /// of what is drawn.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material material
        {
            // Returns the shared material itself and creates one only when none is set, while
            // Unity's getter clones the shared material for this renderer on first use.
            get
            {
                if (sharedMaterial == null)
                {
                    sharedMaterial = new Material((Shader)null);
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }
        /// <summary>
        /// Gives a copy of the array that holds the same materials, whereas Unity's getter hands
        /// out per-renderer material instances.
        /// </summary>
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3>();

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
                if (m_Positions.Count > value)
                {
                    m_Positions.RemoveRange(value, m_Positions.Count - value);
                }
            }
        }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Count; i++)
            {
                m_Positions[i] = positions[i];
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_ColliderEnabled = true;

        public bool enabled { get { return m_ColliderEnabled; } set { m_ColliderEnabled = value; } }
        public bool isTrigger { get; set; }
        /// <summary>
        /// A unit box at the transform's position, unlike Unity, which uses the collider's shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public PhysicMaterial sharedMaterial { get; set; }

        /// <summary>
        /// Always misses, unlike Unity, which casts the ray against this collider.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Only Impulse and VelocityChange act, and they act at once. Force and Acceleration
            // change nothing here, while Unity applies them over the physics step.
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
            {
                velocity += mode == ForceMode.Impulse && mass > 0 ? force / mass : force;
            }
        }

        /// <summary>
        /// Ignored, unlike Unity, which changes the body's angular velocity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        /// <summary>
        /// Moves the transform at once, whereas Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] float m_Intensity = 1f;
        [SerializeField] Color m_Color = Color.white;

        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightType type { get; set; } = LightType.Directional;
        public float shadowStrength { get; set; } = 1f;
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] int m_FontSize;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public bool richText { get; set; } = true;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        bool playing;
        double startTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public bool ignoreListenerPause { get; set; }

        public float time
        {
            get { return playing ? (float)(Time.timeAsDouble - startTime) : 0f; }
            set { startTime = Time.timeAsDouble - value; }
        }

        // Plays for the clip's length on the frame clock (a blank clip has length 0), forever when looping.
        public bool isPlaying
        {
            get { return playing && (m_Loop || (m_Clip != null && Time.timeAsDouble - startTime < m_Clip.length)); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.timeAsDouble;
        }

        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity, which waits before
        /// starting.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        /// <summary>
        /// Does nothing here, while Unity plays the clip once alongside whatever is playing.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause makes time read 0, and UnPause keeps the old start, so time then also counts the
        /// paused span. Unity keeps the playback position across a pause.
        /// </summary>
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }

        /// <summary>
        /// Does nothing, unlike Unity, which creates a temporary object that plays the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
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

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal string stateName;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        /// <summary>
        /// Speed and loop are fixed here, both hashes are the same value, and IsTag always fails.
        /// Unity reports the state's own speed, loop setting, layer-qualified path hash and tag.
        /// </summary>
        public float speed { get { return 1f; } }
        public int fullPathHash { get { return hash; } }
        public int shortNameHash { get { return hash; } }
        public bool loop { get { return false; } }

        public bool IsName(string name)
        {
            return stateName == name || Animator.StringToHash(name) == hash;
        }

        public bool IsTag(string tag)
        {
            return false;
        }
    }

    // Records the parameters and states it is given; no clips are evaluated.
    public sealed class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly HashSet<int> triggers = new HashSet<int>();
        string state = "";
        double stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return m_Controller != null; } }
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "")
                {
                    h = (h ^ c) * 16777619;
                }
                return h;
            }
        }

        public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); }
        public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { object v; return parameters.TryGetValue(id, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        /// <summary>
        /// Sets the value at once and ignores the damping, unlike Unity, which moves toward the
        /// value over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v; return parameters.TryGetValue(id, out v) && v is float ? (float)v : 0f; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName ?? "";
            stateTime = Time.timeAsDouble;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            state = stateNameHash.ToString();
            stateTime = Time.timeAsDouble;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            // Switches state at once with no transition, so IsInTransition stays false, while
            // Unity blends over the given duration.
            Play(stateName, layer, normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // normalizedTime is the seconds since Play, with length fixed at 1. Unity gives the
            // fraction of the state's clip that has played.
            return new AnimatorStateInfo { hash = StringToHash(state), stateName = state, normalizedTime = (float)(Time.timeAsDouble - stateTime), length = 1f };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return default(AnimatorStateInfo);
        }

        public bool IsInTransition(int layerIndex) { return false; }
        public void Rebind() { }
        /// <summary>
        /// Evaluates nothing, unlike Unity, where a manual update advances the animation.
        /// </summary>
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
    }

    // Legacy animation: remembers what was played; a clip "plays" for its length on the frame clock.
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] bool m_PlayAutomatically = true;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playingName;
        double startTime;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    // An unknown name gets a new state that holds the default clip, whereas Unity
                    // returns null. GetClipCount and enumeration count these made-up states.
                    s = new AnimationState { name = name, clip = m_Clip };
                    states[name] = s;
                }
                return s;
            }
        }

        public bool isPlaying
        {
            get { return playingName != null && Time.timeAsDouble - startTime < this[playingName].length; }
        }

        public bool Play() { return Play(m_Clip != null ? m_Clip.name : "", PlayMode.StopSameLayer); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            playingName = animation ?? "";
            startTime = Time.timeAsDouble;
            // Always reports success, while Unity returns false when the animation cannot be
            // played.
            return true;
        }

        public bool Play(PlayMode mode) { return Play(); }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        /// <summary>
        /// Starts at once rather than after the current clip, as Unity would.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public void Stop() { playingName = null; }
        public void Stop(string name) { if (playingName == name) playingName = null; }
        public void Rewind() { startTime = Time.timeAsDouble; }
        public void Rewind(string name) { Rewind(); }
        public void Sample() { }
        public bool IsPlaying(string name) { return playingName == name && isPlaying; }
        public void AddClip(AnimationClip c, string newName) { this[newName].clip = c; }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public int GetClipCount() { return states.Count; }

        public IEnumerator GetEnumerator()
        {
            return states.Values.ToList().GetEnumerator();
        }
    }
}
