/*
 * Holds one unpacked model (its config, mesh and optional rgb and alpha texture streams) and turns
 * it into scene objects. Instantiate builds the mesh hierarchy and attaches the config. It then
 * picks a shader, loads both texture streams into byte arrays, and hands them to one
 * ModelTextureInstance that every renderer under the new object references. Dispose closes the
 * texture streams, and Instantiate throws after that.
 */
using System;
using UnityEngine;
using System.IO;

namespace WelreVel
{
    public class ModelData:IDisposable
    {
        private ModelConfig _config;
        private ObjMesh _mesh;
        private Stream _texture_rgb;
        private Stream _texture_alpha;
        private bool _isDisposed;

        public ModelData(ModelConfig config, ObjMesh mesh, Stream rgb, Stream a)
        {
            _config = config;
            _mesh = mesh;
            _texture_alpha = a;
            _texture_rgb = rgb;
        }

        public ModelConfig config
        {
            get { return _config; }
        }

        public ObjMesh mesh
        {
            get { return _mesh; }
        }

        public Stream textureRgb
        {
            get { return _texture_rgb; }
        }

        public Stream textureAlpha
        {
            get { return _texture_alpha; }
        }

        public bool isOpacity
        {
            get { return _texture_alpha != null && (config.shaderType == ShaderType.CullAlpha || config.shaderType == ShaderType.DoubleAlpha || config.modelType == ModelType.Hair); }
        }
        /// <summary>
        /// Shader table shared by all instances, filled on the first Instantiate and indexed by the
        /// ShaderType value; hair models do not use it.
        /// </summary>
        private static Shader[] __shaders;
        public GameObject Instantiate()
        {
            return Instantiate(-1, -1);
        }
        /// <summary>
        /// A width or height that is not positive means no size limit, so the pooled material's own
        /// output size is used later.
        /// </summary>
        public GameObject Instantiate(int limitWidth , int limitHeight)
        {
            if (_isDisposed) throw new InvalidOperationException();
            GameObject obj = _mesh.Instantiate(config.name);
            var comp = obj.AddComponent<ModelConfigComponet>();
            comp.config = _config;
            if (__shaders == null)
            {
                __shaders = new Shader[]{
                 Resources.Load<Shader>("Shaders/Unlit-RemainN-2-side"),
                    Resources.Load<Shader>("Shaders/Unlit-RemainN-2-side"),
                 Shader.Find("Transparent/Cutout/Soft Edge Unlit"),Shader.Find("Transparent/Cutout/Soft Edge Unlit")
                };
            }

            Shader shader = null;
            if (config.modelType == ModelType.Hair)
            {
                shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
            }
            else
            {
                // The table has four entries, so ShaderType values must fall in 0..3.
                shader = __shaders[(int)config.shaderType];
            }
            // The streams are rewound because each Instantiate call reads them again from the
            // start. A package without an rgb texture gets no texture instance.
            if (_texture_rgb != null)
            {
                _texture_rgb.Position = 0;
            }
            byte[] alphaDatas = null;
            if (_texture_alpha != null)
            {
                _texture_alpha.Position = 0;
                // The alpha bytes are loaded into an array with Utils.LoadDataFromStream.
                alphaDatas = Utils.LoadDataFromStream(_texture_alpha, 4096);
            }
            Vector2? limitSize = null;
            if (limitWidth > 0 && limitHeight > 0)
            {
                limitSize = new Vector2(limitWidth, limitHeight);
            }
            var renders = obj.GetComponentsInChildren<Renderer>();
            // One texture instance is shared by all renderers of the object, so its material is
            // built once and kept while any of them is enabled; an object with no renderers gets
            // none.
            if (renders.Length != 0 && _texture_rgb != null)
            {
                ModelTextureInstance instance = new ModelTextureInstance();
                instance.SetData(Utils.LoadDataFromStream(_texture_rgb, 4096), alphaDatas, limitSize, shader);
                if (config.modelType == ModelType.Hair)
                {
                    // Hair gets a high alpha cut-off on the shared material after SetData has
                    // picked it.
                    instance.material.SetFloat("_Cutoff", 0.9f);
                }
                foreach (var render in renders)
                {
                    ModelTextureUsed use = render.gameObject.AddComponent<ModelTextureUsed>();
                    use.mat_ins = instance;
                }
            }
            return obj;
        }

        public void Dispose()
        {
            // The guard makes repeated Dispose calls harmless; the mesh and config are not
            // released.
            if (!_isDisposed)
            {
                if (_texture_alpha != null)
                {
                    _texture_alpha.Dispose();
                }
                if (_texture_rgb != null)
                {
                    _texture_rgb.Dispose();
                }
                _isDisposed = true;
            }
        }
    }
}
