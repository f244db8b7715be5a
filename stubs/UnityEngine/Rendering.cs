// Stand-in for the Unity engine's rendering data: meshes, renderers, materials, shaders and
// textures as plain data (nothing is drawn), cameras with their real projection, and the
// animation component with its timing, the audio and line components. Own code; images decode through
// StbImageSharp and encode through StbImageWriteSharp.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Vector3[] _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        int[] _triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set
            {
                // Only the index range is checked. A length that is not a multiple of three is
                // stored as given, while Unity rejects it.
                foreach (int i in value)
                {
                    if (i < 0 || i >= _vertices.Length) throw new ArgumentException("Mesh.triangles: index out of bounds");
                }
                _triangles = (int[])value.Clone();
            }
        }
        public Bounds bounds { get; set; }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                Vector3 face = Vector3.Cross(_vertices[_triangles[i + 1]] - _vertices[_triangles[i]], _vertices[_triangles[i + 2]] - _vertices[_triangles[i]]);
                n[_triangles[i]] += face;
                n[_triangles[i + 1]] += face;
                n[_triangles[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            _normals = n;
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Bounds b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices) b.Encapsulate(v);
            bounds = b;
        }

        internal Mesh Copy()
        {
            Mesh m = (Mesh)MemberwiseClone();
            m.name = name + " Instance";
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool _own_mesh;

        // The first read gives this filter its own copy of the shared mesh, as the engine does.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && !_own_mesh)
                {
                    sharedMesh = sharedMesh.Copy();
                    _own_mesh = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                _own_mesh = true;
            }
        }

        internal override void OnCloned() { _own_mesh = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool _own_material;

        public Material material
        {
            get
            {
                if (!_own_material)
                {
                    // The copy keeps the source's name here, while Unity names the instanced
                    // material with an added " (Instance)".
                    sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Diffuse")) : new Material(sharedMaterial);
                    _own_material = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                _own_material = true;
            }
        }

        internal override void OnCloned() { _own_material = false; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        // Copies the mesh as it stands; this stand-in does no skinning.
        public void BakeMesh(Mesh target)
        {
            target.vertices = sharedMesh.vertices;
            target.normals = sharedMesh.normals;
            target.uv = sharedMesh.uv;
            target.triangles = sharedMesh.triangles;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            lock (_shaders)
            {
                Shader s;
                if (!_shaders.TryGetValue(name, out s)) _shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "Material" : shader.name;
        }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _properties = new Dictionary<string, object>(source._properties);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { _properties[name] = value; }
        public Color GetColor(string name) { object v; return _properties.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetFloat(string name, float value) { _properties[name] = value; }
        public float GetFloat(string name) { object v; return _properties.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetTexture(string name, Texture value) { _properties[name] = value; }
        public Texture GetTexture(string name) { object v; return _properties.TryGetValue(name, out v) ? (Texture)v : null; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    // Pixels are stored row by row from the bottom row up, as the engine stores them.
    public class Texture2D : Texture
    {
        Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// Format and mipmap are ignored, so every texture keeps a full Color per pixel, alpha
        /// included, even as RGB24.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            _pixels = new Color[w * h];
        }

        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = c; }
        /// <summary>
        /// Apply does nothing here, while in Unity it uploads the pixel changes to the graphics
        /// card.
        /// </summary>
        public void Apply() { }

        // The screen of this player is never drawn: what is read is its blank frame.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    _pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }

        // A PNG of the pixels, 8-bit RGBA rows from the top, written by StbImageWriteSharp.
        public byte[] EncodeToPNG()
        {
            byte[] rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = _pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    rgba[i] = c.r;
                    rgba[i + 1] = c.g;
                    rgba[i + 2] = c.b;
                    rgba[i + 3] = c.a;
                }
            }
            System.IO.MemoryStream png = new System.IO.MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class Font : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.InverseTransformPoint(world);
            float h = HalfHeight, depth = orthographic ? 1f : p.z;
            float nx = p.x / (depth * h * aspect), ny = p.y / (depth * h);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float h = HalfHeight, depth = orthographic ? 1f : screen.z;
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            return transform.TransformPoint(new Vector3(nx * depth * h * aspect, ny * depth * h, screen.z));
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            float h = HalfHeight;
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            if (orthographic)
                return new Ray(transform.TransformPoint(new Vector3(nx * h * aspect, ny * h, 0)), transform.forward);
            // The perspective ray starts at the camera's position, while Unity starts it on the
            // near clip plane.
            return new Ray(transform.position, transform.TransformDirection(new Vector3(nx * h * aspect, ny * h, 1f)));
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    // Plays named clips for their length in simulated time; there is no pose to sample.
    public class Animation : Behaviour
    {
        readonly List<AnimationClip> _clips = new List<AnimationClip>();
        AnimationClip _playing;
        float _started;

        public void AddClip(AnimationClip clip, string name)
        {
            clip.name = name;
            _clips.Add(clip);
        }

        public bool Play(string name)
        {
            AnimationClip clip = _clips.Find(c => c.name == name);
            if (clip == null) return false;
            _playing = clip;
            _started = Time.time;
            return true;
        }
        public bool IsPlaying(string name) { return isPlaying && _playing.name == name; }
        /// <summary>
        /// A clip counts as playing only for one length after Play. There is no wrap mode here, so
        /// it never loops as a looping Unity clip would.
        /// </summary>
        public bool isPlaying { get { return _playing != null && Time.time < _started + _playing.length; } }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Play and Stop do nothing here and no sound is made, while Unity starts and stops the
        /// clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// The position is ignored here, while Unity stores it as a point of the drawn line.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { }
    }
}
