// Stand-in for the Unity engine's downloads and asset bundles: WWW and WWWForm over http(s) and
// file URLs (the constructor waits up to two seconds for the reply; a slower one leaves the request
// unfinished, and its bytes unreadable, until it comes), and AssetBundle reading this
// stand-in's own plain bundle format. Own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<Tuple<string, byte[], string, string>> _files = new List<Tuple<string, byte[], string, string>>();
        readonly string _boundary = "----stand-in-" + Guid.NewGuid().ToString("N");

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            _files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = _files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + _boundary;
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream s = new MemoryStream();
                Action<string> write = text => { byte[] b = Encoding.UTF8.GetBytes(text); s.Write(b, 0, b.Length); };
                foreach (Tuple<string, byte[], string, string> f in _files)
                {
                    write("--" + _boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    s.Write(f.Item2, 0, f.Item2.Length);
                    write("\r\n");
                }
                write("--" + _boundary + "--\r\n");
                return s.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        Task _fetch;
        byte[] _bytes;
        string _error;

        public string url { get; private set; }
        public byte[] bytes { get { if (!isDone) throw new InvalidOperationException("WWW is not ready downloading yet"); return _bytes; } }
        public string error { get { return isDone ? _error : null; } }
        public bool isDone { get { return _fetch.IsCompleted; } }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (bytes != null) t.LoadImage(bytes);
                return t;
            }
        }

        public WWW(string url) { Start(url, null, null); }
        public WWW(string url, WWWForm form) { Start(url, form.data, form.headers); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Start(url, postData, headers); }

        void Start(string url, byte[] post, Dictionary<string, string> headers)
        {
            this.url = url;
            _fetch = Task.Factory.StartNew(() => Fetch(url, post, headers), TaskCreationOptions.LongRunning);
            // Unity's WWW constructor starts the download and returns at once; here the calling
            // thread blocks until the reply comes or the two seconds pass.
            _fetch.Wait(TimeSpan.FromSeconds(2));
        }

        void Fetch(string url, byte[] post, Dictionary<string, string> headers)
        {
            _bytes = new byte[0];
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                    if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                    else _error = "Couldn't open file " + path;
                }
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    HttpRequestMessage request = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (post != null)
                    {
                        request.Content = new ByteArrayContent(post);
                        foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                        {
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                                request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            else
                                request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    HttpResponseMessage response = _client.Send(request);
                    _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                {
                    _error = "<url> malformed";
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        /// <summary>
        /// This Dispose does nothing, so a running fetch goes on to the end; Unity's Dispose aborts
        /// a download still in progress and frees it.
        /// </summary>
        public void Dispose() { }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // The stand-in's bundle: Wavefront OBJ text. Faces before the first "o" or "g" line belong
    // to the root, each "o"/"g" starts a child; a child or the root with faces gets a MeshFilter
    // and a MeshRenderer. Extra lines: "bundle NAME" names the root, and for the current object
    // "tag TAG", "shader NAME", "pos X Y Z" (local position) and "rot X Y Z" (local angles).
    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.mainAsset = Read(Encoding.UTF8.GetString(binary));
            // The request is already done when it is returned because the parse ran synchronously,
            // while Unity's CreateFromMemory loads in the background and finishes on a later
            // frame.
            return new AssetBundleCreateRequest { assetBundle = bundle, isDone = true };
        }

        /// <summary>
        /// Unload(false) does nothing here, and the bundle stays as it was; in Unity either call
        /// also releases the bundle itself, so nothing more can be loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) DestroyImmediate(mainAsset);
        }

        class Part
        {
            public GameObject go;
            public string shader = "Diffuse";
            public List<string[]> faces = new List<string[]>();
        }

        static GameObject Read(string text)
        {
            List<Vector3> v = new List<Vector3>(), vn = new List<Vector3>();
            List<Vector2> vt = new List<Vector2>();
            GameObject root = EngineLoop.MakeAsset(new GameObject("bundle"));
            Part current = new Part { go = root };
            List<Part> parts = new List<Part> { current };
            foreach (string raw in text.Split('\n'))
            {
                string[] w = raw.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                string rest = raw.Trim().Substring(w[0].Length).Trim();
                switch (w[0])
                {
                    case "bundle": root.name = rest; break;
                    case "o":
                    case "g":
                        GameObject child = new GameObject(rest);
                        child.transform.SetParent(root.transform, false);
                        current = new Part { go = child };
                        parts.Add(current);
                        break;
                    case "tag": current.go.tag = rest; break;
                    case "shader": current.shader = rest; break;
                    case "pos": current.go.transform.localPosition = Vec(w); break;
                    case "rot": current.go.transform.localEulerAngles = Vec(w); break;
                    case "v": v.Add(Vec(w)); break;
                    case "vn": vn.Add(Vec(w)); break;
                    case "vt": vt.Add(new Vector2(Num(w[1]), Num(w[2]))); break;
                    case "f": current.faces.Add(w.Skip(1).ToArray()); break;
                }
            }
            foreach (Part p in parts.Where(p => p.faces.Count > 0)) Build(p, v, vt, vn);
            return root;
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        static Vector3 Vec(string[] w) { return new Vector3(Num(w[1]), Num(w[2]), Num(w[3])); }

        // One mesh vertex per distinct v/vt/vn corner; polygons are fanned into triangles.
        static void Build(Part p, List<Vector3> v, List<Vector2> vt, List<Vector3> vn)
        {
            Dictionary<string, int> index = new Dictionary<string, int>();
            List<Vector3> verts = new List<Vector3>(), norms = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            bool has_normals = true;
            foreach (string[] face in p.faces)
            {
                int[] corners = new int[face.Length];
                for (int i = 0; i < face.Length; i++)
                {
                    if (!index.TryGetValue(face[i], out corners[i]))
                    {
                        string[] ids = face[i].Split('/');
                        corners[i] = index[face[i]] = verts.Count;
                        verts.Add(v[int.Parse(ids[0]) - 1]);
                        uvs.Add(ids.Length > 1 && ids[1] != string.Empty ? vt[int.Parse(ids[1]) - 1] : Vector2.zero);
                        has_normals &= ids.Length > 2;
                        norms.Add(ids.Length > 2 ? vn[int.Parse(ids[2]) - 1] : Vector3.zero);
                    }
                }
                for (int i = 1; i + 1 < corners.Length; i++) tris.AddRange(new[] { corners[0], corners[i], corners[i + 1] });
            }
            Mesh mesh = new Mesh { name = p.go.name };
            mesh.vertices = verts.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = tris.ToArray();
            if (has_normals) mesh.normals = norms.ToArray();
            else mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            p.go.AddComponent<MeshFilter>().sharedMesh = mesh;
            p.go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find(p.shader));
        }
    }
}
