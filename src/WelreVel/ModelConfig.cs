/*
 * Serializable set of per-model settings, with Load building one from a fixed binary layout. The
 * layout is two length prefixes, eight 32-bit integer fields, four vectors, and then UTF-8 name
 * and color strings whose byte counts the prefixes give. Load rejects a stream whose total length
 * is not the fixed part plus the two string lengths.
 */
using System.IO;
using UnityEngine;
using System;
using System.Text;

namespace WelreVel
{
    [Serializable]
    public class ModelConfig
    {
        /// <summary>
        /// The fixed part holds ten 32-bit integers (40 bytes), which leaves 48 bytes, 12 per
        /// vector, for the four vectors.
        /// </summary>
        public const int BaseSize = 88;
        public ModelType modelType;

        public AvatarType avatarType;
        public string name;
        public int layer;
        public bool istop;
        public int footangle;
        public string colorname;

        public AutoSkinType autoskintype;

        public bool retainUnderware;
        public ShaderType shaderType;
        /// <summary>
        /// 模型位置偏移1
        /// </summary>
        public Vector3 offset1 = Vector3.zero;

        /// <summary>
        /// 模型位置偏移2
        /// </summary>
        public Vector3 offset2 = Vector3.zero;
        /// <summary>
        /// 模型旋转1
        /// </summary>
        public Vector3 rotate1 = Vector3.zero;
        /// <summary>
        /// 模型旋转2
        /// </summary>
        public Vector3 rotate2 = Vector3.zero;

        public static ModelConfig Load(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            int nameLen = reader.ReadInt32();
            int colorLen = reader.ReadInt32();
            // The check uses the stream's whole Length, not the bytes remaining, so the stream
            // must hold exactly one record read from its start; e.g. nameLen 4 and colorLen 3
            // require a length of 95.
            if (stream.Length != BaseSize + nameLen + colorLen)
            {
                throw new ArgumentException("stream is not validate buffer", "stream");
            }
            AvatarType type = (AvatarType)reader.ReadInt32();
            int layer = reader.ReadInt32();
            // Flags are stored as 32-bit integers, and any nonzero value counts as true.
            bool istop = reader.ReadInt32() != 0;
            int footangle = reader.ReadInt32();
            AutoSkinType skinType = (AutoSkinType)reader.ReadInt32();
            bool retainUnderware = reader.ReadInt32() != 0;
            ShaderType shaderType = (ShaderType)reader.ReadInt32();
            ModelType modeltype = (ModelType)reader.ReadInt32();
            Vector3 offset1 = Utils.ReadVector3(reader);
            Vector3 offset2 = Utils.ReadVector3(reader);
            Vector3 rotate1 = Utils.ReadVector3(reader);
            Vector3 rotate2 = Utils.ReadVector3(reader);
            string name = null;
            string colorname = null;
            // A zero length leaves the string null rather than empty.
            if (nameLen != 0)
            {
                var nameBuffer = reader.ReadBytes(nameLen);
                name = Encoding.UTF8.GetString(nameBuffer);
            }
            if (colorLen != 0)
            {
                var colorBuffer = reader.ReadBytes(colorLen);
                colorname = Encoding.UTF8.GetString(colorBuffer);
            }
            var config = new ModelConfig()
            {
                name = name,
                colorname = colorname,
                avatarType = type,
                layer = layer,
                istop = istop,
                footangle = footangle,
                autoskintype = skinType,
                retainUnderware = retainUnderware,
                shaderType = shaderType,
                modelType = modeltype,
                offset1 = offset1,
                offset2 = offset2,
                rotate1 = rotate1,
                rotate2 = rotate2
            };
            return config;
        }
    }
}
