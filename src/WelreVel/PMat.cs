/*
 * Pools of procedural materials that resize model textures. On first use, and whenever a pool runs
 * dry, PMat loads 20 rgb and 20 rgba materials from asset bundles kept as byte arrays in PMat
 * assets under Resources. DupMaterial hands a material out, ReleasMaterial returns it, Rebuild
 * feeds image bytes in and regenerates textures, and Reset blanks them. PMatHolder keeps both
 * pools as stacks on a hidden, persistent GameObject, and destroys every pooled material when it
 * is destroyed.
 */
using UnityEngine;

namespace WelreVel
{
    /// <summary>
    /// procedural materail's instance
    /// </summary>
    public class PMat : ScriptableObject
    {
        const string ResizeRGBAName = "ResizeRGBA";
        const string ResizeRGBName = "ResizeRGB";
        [HideInInspector]
        public byte[] datas;

        static bool _inited;
        private static byte[] _rgbBytes;
        private static byte[] _rgbaBytes;
        private static Texture2D __tex_white;



        public static Texture2D tex_white { get { return __tex_white; } }


        /// <summary>
        /// Output size of the top pooled rgb material, read when the pools are filled;
        /// ModelTextureInstance uses it as its default size limit.
        /// </summary>
        public static Vector4 rgbSize;
        public static Vector4 rgbaSize;



        public static void ReleasMaterial(ProceduralMaterial mat, bool opacity)
        {
            Debug.LogWarning("----------------ReleasMaterial----------------------------------------------------------------------:" + opacity);
            PMatHolder.it.Push(mat, opacity);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="reqOpacityProcess">是否需要处理透明通道贴图</param>
        /// <param name="assets">释放时需要被清除的子资源列表</param>
        public static ProceduralMaterial DupMaterial(bool reqOpacityProcess, out UnityEngine.Object[] assets)
        {
            Debug.LogWarning("----------------DupMaterial----------------------------------------------------------------------");
            assets = new UnityEngine.Object[0];
            // On the first call, and whenever the requested pool is empty (all taken, or the holder
            // was destroyed), both pools get 20 more rgb and 20 more rgba materials loaded from
            // asset bundles in Resources.
            if (!_inited || PMatHolder.it.Peek(reqOpacityProcess) == null)
            {
                int maxsize = 20;
                for (int i = 0; i < maxsize; i++)
                {
                    var rgbBytes = (Resources.Load("PMats/" + ResizeRGBName + i) as PMat).datas;
                    // Unloading with false frees the bundle but keeps the material taken from it
                    // alive.
                    var tempab = AssetBundle.CreateFromMemoryImmediate(rgbBytes);
                    PMatHolder.it.Push(tempab.mainAsset as ProceduralMaterial, false);
                    tempab.Unload(false);
                }
                for (int i = 0; i < maxsize; i++)
                {
                    var rgbaBytes = (Resources.Load("PMats/" + ResizeRGBAName + i) as PMat).datas;
                    var tempab = AssetBundle.CreateFromMemoryImmediate(rgbaBytes);
                    PMatHolder.it.Push(tempab.mainAsset as ProceduralMaterial, true);
                    tempab.Unload(false);
                }




                // Sizes are read from the top of each pool after filling, and every later refill
                // overwrites them.
                rgbSize = PMatHolder.it.Peek(false).GetProceduralVector("$outputsize");
                rgbaSize = PMatHolder.it.Peek(true).GetProceduralVector("$outputsize");

                __tex_white = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                // White with zero alpha; Reset uses it as a blank input.
                __tex_white.SetPixel(0, 0, new Color(1, 1, 1, 0f));

                __tex_white.Apply(false, false);
                _inited = true;
            }
            // Pop logs a warning and returns null if the requested pool is still empty.
            return PMatHolder.it.Pop(reqOpacityProcess);
        }



        private static Texture2D LoadTexture2D(byte[] stream)
        {
            if (stream == null)
            {
                throw new System.ArgumentNullException("stream");
            }
            // The 0x0 size does not matter, because LoadImage resizes the texture to the image.
            var tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            tex.LoadImage(stream);
            return tex;
        }
        public static void Reset(ProceduralMaterial mat)
        {
            mat.SetProceduralTexture("tex_rgb", tex_white);
            mat.SetProceduralTexture("tex_a", tex_white);
            mat.SetProceduralVector("$outputsize", Vector2.one);
            mat.RebuildTextures();
            mat.ClearCache();
        }

        /// <summary>
        /// Sets the output size to the smaller of each image side's log2 (rounded up) and the
        /// limit, then rebuilds synchronously. Afterwards it unhooks and destroys the source
        /// textures, so only the generated textures remain. E.g. a 1000x300 image gives 10 and 9,
        /// and a limit of (8,11) gives an output of (8,9).
        /// </summary>
        public static void Rebuild(ProceduralMaterial mat, byte[] rgbBytes, byte[] aBytes, Vector2 limitSize)
        {
            var rgbTex = LoadTexture2D(rgbBytes);
            Vector4 vec = Vector4.zero;
            int w = Mathf.CeilToInt(Mathf.Log(rgbTex.width, 2));
            int h = Mathf.CeilToInt(Mathf.Log(rgbTex.height, 2));
            vec.x = Mathf.Min(w, limitSize.x);
            vec.y = Mathf.Min(h, limitSize.y);
            mat.SetProceduralVector("$outputsize", vec);
            mat.SetProceduralTexture("tex_rgb", rgbTex);

            Texture2D aTex = null;
            if (aBytes != null)
            {
                aTex = LoadTexture2D(aBytes);
                mat.SetProceduralTexture("tex_a", aTex);
            }
            mat.RebuildTexturesImmediately();
            // Inputs are cleared before the source textures are destroyed, so the material does
            // not keep references to destroyed textures.
            mat.SetProceduralTexture("tex_rgb", (Texture2D)null);
            mat.SetProceduralTexture("tex_a", (Texture2D)null);
            UnityEngine.Object.Destroy(rgbTex);
            if (aTex != null)
            {
                UnityEngine.Object.Destroy(aTex);
            }
        }

    }

}




public class PMatHolder : MonoBehaviour
{
    [SerializeField]
    ProceduralMaterial[] rgbs = new ProceduralMaterial[0];
    [SerializeField]
    ProceduralMaterial[] rgbas = new ProceduralMaterial[0];
    private static PMatHolder _it;

    void Awake()
    {
        // Hidden and kept across scene loads, so the pools survive scene changes.
        gameObject.hideFlags = HideFlags.HideInHierarchy;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Creates the holder lazily; after it is destroyed, the next access creates an empty one, and
    /// PMat then refills the pools.
    /// </summary>
    public static PMatHolder it
    {
        get
        {
            if (_it == null)
            {
                _it = new GameObject("_pmat").AddComponent<PMatHolder>();
            }
            return _it;
        }
    }
    /// <summary>
    /// Appends to the chosen pool by growing its array by one; null materials are skipped with a
    /// warning.
    /// </summary>
    public void Push(ProceduralMaterial mat, bool alpha)
    {
        if (mat == null)
        {
            Debug.LogWarning("the mat is dead!");
            return;
        }
        ProceduralMaterial[] arr = alpha ? rgbas : rgbs;
        System.Array.Resize(ref arr, arr.Length + 1);
        arr[arr.Length - 1] = mat;

        if (alpha)
        {
            rgbas = arr;
        }
        else
        {
            rgbs = arr;
        }
    }

    /// <summary>
    /// Takes from the end, so the most recently pushed material is handed out first.
    /// </summary>
    public ProceduralMaterial Pop(bool alpha)
    {
        ProceduralMaterial[] arr = alpha ? rgbas : rgbs;
        if (arr.Length == 0)
        {
            Debug.LogWarning("the mat with alpha:" + alpha + " is overflow");
            return null;
        }

        var mat = arr[arr.Length - 1];
        System.Array.Resize(ref arr, arr.Length - 1);

        if (alpha)
        {
            rgbas = arr;
        }
        else
        {
            rgbs = arr;
        }
        return mat;
    }
    public ProceduralMaterial Peek(bool alpha)
    {
        ProceduralMaterial[] arr = alpha ? rgbas : rgbs;
        if (arr.Length == 0) return null;
        return arr[arr.Length - 1];
    }

    /// <summary>
    /// Destroys the pooled materials only; materials handed out and not yet returned are left
    /// alone.
    /// </summary>
    void OnDestroy()
    {
        ProceduralMaterial[][] arrs = new ProceduralMaterial[][] { this.rgbs, this.rgbas };
        foreach (var procarr in arrs)
        {
            foreach (var proc in procarr)
            {
                GameObject.Destroy(proc);
            }
        }
        rgbas = new ProceduralMaterial[0];
        rgbs = new ProceduralMaterial[0];
    }
}
