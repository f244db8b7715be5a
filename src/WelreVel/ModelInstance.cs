/*
 * Reference counting that ties pooled procedural materials to renderers. Setting mat_ins on a
 * ModelTextureUsed component references a shared ModelTextureInstance. Enabling the component
 * marks it in use, disabling releases that use, and destroying it drops the reference. The
 * instance rebuilds its textures when its first user appears, resets them to blank when the last
 * user leaves, and returns its material to the pool when no references remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelreVel
{
    public class ModelTextureUsed : MonoBehaviour
    {
        private ModelTextureInstance _mat_ins;

        public ModelTextureInstance mat_ins
        {
            set
            {
                // Switching to another instance first releases this component's use of the old
                // one.
                if (_mat_ins != value)
                {
                    if (_mat_ins != null)
                    {
                        _mat_ins.Release(this);

                    }
                    _mat_ins = value;
                    if (value != null)
                    {
                        // The material is set and the reference recorded either way; an inactive
                        // object gets its textures built by OnEnable when it becomes active.
                        if (gameObject.activeInHierarchy)
                        {
                            var timeBef = Time.realtimeSinceStartup;
                            renderer.sharedMaterial = _mat_ins.material;
                            _mat_ins.Reference(this);
                            // Reference must run before ReUse, because ReUse ignores callers that
                            // are not in the reference list.
                            _mat_ins.ReUse(this);
                            Debug.Log(Time.realtimeSinceStartup - timeBef);
                        }
                        else
                        {
                            renderer.sharedMaterial = _mat_ins.material;
                            _mat_ins.Reference(this);
                        }

                    }
                }
            }
            get
            {
                return _mat_ins;
            }
        }
        /// <summary>
        /// Re-enabling rebuilds the textures if no other user has them at the moment.
        /// </summary>
        private void OnEnable()
        {
            if (_mat_ins != null)
            {
                _mat_ins.ReUse(this);
            }
        }
        /// <summary>
        /// Disabling only drops the use; the reference stays, so OnEnable can rebuild later.
        /// </summary>
        private void OnDisable()
        {
            if (_mat_ins != null)
            {
                _mat_ins.Release(this);
            }
        }

        /// <summary>
        /// This is the only place that drops a reference, and the last one returns the material to
        /// the pool.
        /// </summary>
        private void OnDestroy()
        {
            if (_mat_ins != null)
            {
                _mat_ins.Unreference(this);
            }
        }
    }

    /// <summary>
    /// 模型贴图实例
    /// </summary>
    public class ModelTextureInstance
    {
        /// <summary>
        /// Size cap passed to Rebuild; when it is null, _mat_size (the pooled material's output
        /// size) is used instead.
        /// </summary>
        private Vector2? _limitsize;
        private byte[] _texRgb;
        private byte[] _texOpacity;
        private Vector2 _mat_size;
        private ProceduralMaterial _material;
        private UnityEngine.Object[] _assets;
        /// <summary>
        /// Objects that hold this instance; _used lists those that are currently enabled.
        /// </summary>
        private List<object> _references = new List<object>();
        private List<object> _used = new List<object>();

        public ModelTextureInstance() { }

        public ProceduralMaterial material
        {
            get { return _material; }
        }
        public void SetData(byte[] rgbStream)
        {
            SetData(rgbStream, (Vector2?)null);
        }


        /// <summary>
        /// 设置输出贴图大小限制
        /// </summary>
        /// <param name="limitsize"></param>
        public void SetData(byte[] rgbStream, Vector2? limitsize)
        {
            SetData(rgbStream, limitsize, null);
        }

        /// <summary>
        /// 设置输出贴图大小限制
        /// </summary>
        /// <param name="limitsize"></param>
        public void SetData(byte[] rgbStream, Vector2? limitsize, Shader shader)
        {
            SetData(rgbStream, null, limitsize, shader);
        }

        public void SetData(byte[] rgbStream, byte[] aStream)
        {
            SetData(rgbStream, aStream, null);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="rgbStream"></param>
        /// <param name="limitsize">贴图大小限制</param>
        public void SetData(byte[] rgbStream, byte[] aStream, Vector2? limitsize)
        {
            SetData(rgbStream, aStream, limitsize, null);
        }

        /// <summary>
        /// A non-empty alpha array picks the rgba pool and its output size, and anything else picks
        /// the rgb pool. Textures are not built here but on the first ReUse.
        /// </summary>
        public void SetData(byte[] rgbStream, byte[] aStream, Vector2? limitsize, Shader shader)
        {
            if (rgbStream == null)
            {
                throw new ArgumentNullException("rgbStream");
            }
            _limitsize = limitsize;
            _texRgb = rgbStream;
            _texOpacity = aStream;
            bool opacity = _texOpacity != null && _texOpacity.Length != 0;
            var mat = PMat.DupMaterial(opacity, out _assets);
            mat.shader = shader;
            if (opacity)
            {
                _mat_size = PMat.rgbaSize;
            }
            else
            {
                _mat_size = PMat.rgbSize;
            }
            _material = mat;
        }



        /// <summary>
        /// 添加引用
        /// </summary>
        /// <param name="reference"></param>
        public void Reference(UnityEngine.Object reference)
        {
            if (!_references.Contains(reference))
            {
                _references.Add(reference);
            }
        }

        /// <summary>
        /// 移除引用
        /// </summary>
        /// <param name="reference"></param>
        public void Unreference(UnityEngine.Object reference)
        {
            // Removing an unknown reference does nothing. When the last reference goes, the
            // material goes back to the pool matching the alpha test made in SetData, and this
            // instance has no material after that.
            _references.Remove(reference);
            _used.Remove(reference);
            if (_references.Count == 0)
            {
                _used.Clear();
                PMat.ReleasMaterial(_material, _texOpacity != null && _texOpacity.Length != 0);
                _assets = null;
                _material = null;
            }
        }

        public void ReUse(object reference)
        {
            if (_references.Contains(reference))
            {
                if (_used.Count == 0)
                {
                    // Only the first user triggers a rebuild; e.g. two renderers enabled one after
                    // the other rebuild once.
                    Vector2 size = _limitsize == null ? _mat_size : _limitsize.Value;
                    PMat.Rebuild(_material, _texRgb, _texOpacity, size);
                }
                _used.Add(reference);
            }

        }

        public void Release(object reference)
        {
            if (_references.Contains(reference))
            {
                _used.Remove(reference);
                if (_used.Count == 0)
                {
                    // When the last user leaves, the material's textures are reset to the white
                    // input and cleared, while the material stays with this instance.
                    PMat.Reset(_material);
                }
            }
        }
    }
}
