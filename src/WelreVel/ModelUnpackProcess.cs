/*
 * Unpacks a model package in steps. ParseHeader reads four 32-bit section lengths from the first
 * 16 bytes. DecodeBuffer replaces the whole buffer by undoing EncryptStream's byte change and then
 * BZip2-decompressing the result. The Read methods cut the config, mesh and texture sections out
 * of the buffer at offsets built from those lengths. ParseHeader must therefore run before any
 * Read method, on a buffer whose first 16 bytes hold the lengths.
 */
using System.Linq;
using ICSharpCode.SharpZipLib.BZip2;
using System.IO;

namespace WelreVel
{
    class ModelUnpackProcess : IModelUnpackProcess
    {
        const int HEAD_SIZE = 16;
        int _cfgLen;
        int _meshLen;
        int _texRgbLen;
        int _texALen;
        byte[] _datas;
        public ModelUnpackProcess(byte[] datas)
        {
            _datas = datas;
        }

        public void ParseHeader()
        {

            using (var reader = new BinaryReader(new MemoryStream(_datas, 0, HEAD_SIZE, false)))
            {
                this._cfgLen = reader.ReadInt32();
                this._meshLen = reader.ReadInt32();
                this._texRgbLen = reader.ReadInt32();
                this._texALen = reader.ReadInt32();
            }

        }

        public void DecodeBuffer()
        {
            // The memory stream is wrapped so bytes are restored before the decompressor sees
            // them; IsStreamOwner makes disposing the BZip2 stream close the inner streams too.
            using (var istream = new BZip2InputStream(new EncryptStream(new MemoryStream(_datas))))
            {
                istream.IsStreamOwner = true;
                using (var ms = new MemoryStream())
                {
                    byte[] buffer = new byte[4096];
                    int length = 0;
                    while ((length = istream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        ms.Write(buffer, 0, length);
                    }
                    ms.Flush();
                    this._datas = ms.ToArray();
                }
            }
        }

        public ModelConfig ReadConfig()
        {
            if (_cfgLen != 0)
            {
                using (var iStream = new MemoryStream(_datas, HEAD_SIZE, _cfgLen, false))
                {
                    return ModelConfig.Load(iStream);
                }
            }
            return null;
        }

        public ObjMesh ReadMesh()
        {
            if (_meshLen != 0)
            {
                using (MemoryStream iStream = new MemoryStream(_datas, HEAD_SIZE + _cfgLen, _meshLen, false))
                {
                    return ObjMesh.Load(iStream);
                }
            }
            // An empty mesh section yields a default ObjMesh whose arrays are null.
            return new ObjMesh();
        }

        public void ReadTexture(out Stream rgb, out Stream alpha)
        {
            if (_texRgbLen != 0)
            {
                // Sections follow in the order config, mesh, rgb, alpha; e.g. lengths 100, 2000
                // and 500 put the alpha section at 16+100+2000+500 = 2616. These streams share
                // _datas and do not copy it.
                rgb = new MemoryStream(_datas, HEAD_SIZE + _cfgLen + _meshLen, _texRgbLen, false);
            }
            else
            {
                rgb = null;
            }
            if (_texALen != 0)
            {
                alpha = new MemoryStream(_datas, HEAD_SIZE + _cfgLen + _meshLen + _texRgbLen, _texALen, false);
            }
            else
            {
                alpha = null;
            }
        }
    }
}
