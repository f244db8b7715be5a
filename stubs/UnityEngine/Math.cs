// Stand-in for the Unity engine's maths types (vectors, quaternions, matrices, colours, rects, bounds, rays, Mathf, Random): own code, members the project calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public bool Equals(Vector2 other) => x.Equals(other.x) && y.Equals(other.y);
        public override bool Equals(object obj) => obj is Vector2 other && Equals(other);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => Normalize(this);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        public static Vector3 Normalize(Vector3 v)
        {
            float mag = v.magnitude;
            return mag > 1e-5f ? v / mag : zero;
        }

        public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 9.999999e-11f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        public override bool Equals(object obj) => obj is Vector3 other && Equals(other);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public Quaternion normalized
        {
            get
            {
                float mag = (float)Math.Sqrt(Dot(this, this));
                return mag < Mathf.Epsilon ? identity : new Quaternion(x / mag, y / mag, z / mag, w / mag);
            }
        }

        // Unity's order: z first, then x, then y (q = qy * qx * qz).
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = normalized;
                double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
                double m00 = 1 - 2 * (qy * qy + qz * qz);
                double m02 = 2 * (qx * qz + qw * qy);
                double m10 = 2 * (qx * qy + qw * qz);
                double m11 = 1 - 2 * (qx * qx + qz * qz);
                double m12 = 2 * (qy * qz - qw * qx);
                double m20 = 2 * (qx * qz - qw * qy);
                double m22 = 1 - 2 * (qx * qx + qy * qy);
                // Rotation matrix Ry(b) * Rx(a) * Rz(c): m12 = -sin(a).
                double a, b, c;
                if (Math.Abs(m12) > 0.999999)
                {
                    // Gimbal lock (x = +-90): only y and z combined are defined, put it all in y.
                    a = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
                    b = Math.Atan2(-m20, m00);
                    c = 0;
                }
                else
                {
                    a = Math.Asin(-m12);
                    b = Math.Atan2(m02, m22);
                    c = Math.Atan2(m10, m11);
                }
                return new Vector3(WrapDegrees(a), WrapDegrees(b), WrapDegrees(c));
            }
        }

        private static float WrapDegrees(double radians)
        {
            double deg = radians * (180.0 / Math.PI) % 360.0;
            if (deg < 0)
                deg += 360.0;
            else if (deg == 0)
                deg = 0; // no negative zero
            float result = (float)deg;
            return result >= 360f ? 0f : result;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f)
                return identity;
            double half = angle * (Math.PI / 360.0);
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float sqr = Dot(q, q);
            if (sqr < Mathf.Epsilon)
                return identity;
            return new Quaternion(-q.x / sqr, -q.y / sqr, -q.z / sqr, q.w / sqr);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized;
            Vector3 to = toDirection.normalized;
            if (from.sqrMagnitude == 0f || to.sqrMagnitude == 0f)
                return identity;
            float d = Vector3.Dot(from, to);
            if (d >= 1f - 1e-6f)
                return identity;
            if (d <= -1f + 1e-6f)
            {
                // Opposite: turn 180 degrees about any axis perpendicular to from.
                Vector3 axis = Vector3.Cross(Vector3.right, from);
                if (axis.sqrMagnitude < 1e-6f)
                    axis = Vector3.Cross(Vector3.up, from);
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(from, to);
            return new Quaternion(c.x, c.y, c.z, 1f + d).normalized;
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward gives identity here without any message; Unity also returns identity
            // but logs that the look rotation viewing vector is zero.
            if (f.sqrMagnitude == 0f)
                return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-12f)
                return FromToRotation(Vector3.forward, f);
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        // Quaternion of the rotation matrix whose columns are the given orthonormal axes.
        private static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            double m00 = r.x, m10 = r.y, m20 = r.z;
            double m01 = u.x, m11 = u.y, m21 = u.z;
            double m02 = f.x, m12 = f.y, m22 = f.z;
            double trace = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1) * 2;
                qw = s / 4; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
                qw = (m21 - m12) / s; qx = s / 4; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
                qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = s / 4; qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
                qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = s / 4;
            }
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw).normalized;
        }

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + w * t + u x t, with u = (x, y, z) and t = 2 * (u x v).
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public bool Equals(Quaternion other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        public override bool Equals(object obj) => obj is Quaternion other && Equals(other);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }

    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        // Row/column naming as Unity: mRC.
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 zero => new Matrix4x4();

        // Column-major index as Unity: index = row + column * 4.
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00;
                    case 1: return m10;
                    case 2: return m20;
                    case 3: return m30;
                    case 4: return m01;
                    case 5: return m11;
                    case 6: return m21;
                    case 7: return m31;
                    case 8: return m02;
                    case 9: return m12;
                    case 10: return m22;
                    case 11: return m32;
                    case 12: return m03;
                    case 13: return m13;
                    case 14: return m23;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index " + index);
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break;
                    case 1: m10 = value; break;
                    case 2: m20 = value; break;
                    case 3: m30 = value; break;
                    case 4: m01 = value; break;
                    case 5: m11 = value; break;
                    case 6: m21 = value; break;
                    case 7: m31 = value; break;
                    case 8: m02 = value; break;
                    case 9: m12 = value; break;
                    case 10: m22 = value; break;
                    case 11: m32 = value; break;
                    case 12: m03 = value; break;
                    case 13: m13 = value; break;
                    case 14: m23 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index " + index);
                }
            }
        }

        public float this[int row, int column]
        {
            get => this[row + column * 4];
            set => this[row + column * 4] = value;
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Quaternion n = q.normalized;
            float x = n.x, y = n.y, z = n.z, w = n.w;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1f - 2f * (y * y + z * z)) * s.x;
            m.m10 = 2f * (x * y + w * z) * s.x;
            m.m20 = 2f * (x * z - w * y) * s.x;
            m.m01 = 2f * (x * y - w * z) * s.y;
            m.m11 = (1f - 2f * (x * x + z * z)) * s.y;
            m.m21 = 2f * (y * z + w * x) * s.y;
            m.m02 = 2f * (x * z + w * y) * s.z;
            m.m12 = 2f * (y * z - w * x) * s.z;
            m.m22 = (1f - 2f * (x * x + y * y)) * s.z;
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
            m00 * p.x + m01 * p.y + m02 * p.z + m03,
            m10 * p.x + m11 * p.y + m12 * p.z + m13,
            m20 * p.x + m21 * p.y + m22 * p.z + m23);

        // The general inverse, by System.Numerics; zero matrix if singular.
        public Matrix4x4 inverse
        {
            get
            {
                System.Numerics.Matrix4x4 n = new System.Numerics.Matrix4x4(
                    m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
                if (!System.Numerics.Matrix4x4.Invert(n, out n))
                    return zero;
                return new Matrix4x4
                {
                    m00 = n.M11, m01 = n.M12, m02 = n.M13, m03 = n.M14,
                    m10 = n.M21, m11 = n.M22, m12 = n.M23, m13 = n.M24,
                    m20 = n.M31, m21 = n.M32, m22 = n.M33, m23 = n.M34,
                    m30 = n.M41, m31 = n.M42, m32 = n.M43, m33 = n.M44
                };
            }
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                        sum += a[r, k] * b[k, c];
                    m[r, c] = sum;
                }
            }
            return m;
        }

        public bool Equals(Matrix4x4 other)
        {
            for (int i = 0; i < 16; i++)
                if (!this[i].Equals(other[i]))
                    return false;
            return true;
        }

        public override bool Equals(object obj) => obj is Matrix4x4 other && Equals(other);

        public override int GetHashCode()
        {
            int h = 17;
            for (int i = 0; i < 16; i++)
                h = h * 31 + this[i].GetHashCode();
            return h;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
            m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
    }

    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Color32 : IEquatable<Color32>
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        private static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        public bool Equals(Color32 other) => r == other.r && g == other.g && b == other.b && a == other.a;
        public override bool Equals(object obj) => obj is Color32 other && Equals(other);
        public override int GetHashCode() => r | (g << 8) | (b << 16) | (a << 24);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public struct Rect : IEquatable<Rect>
    {
        private float m_x;
        private float m_y;
        private float m_width;
        private float m_height;

        public Rect(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        /// <summary>
        /// These four getters are read-only in this stub, whereas Unity's Rect also lets x, y,
        /// width and height be set.
        /// </summary>
        public float x { get => m_x; }
        public float y { get => m_y; }
        public float width { get => m_width; }
        public float height { get => m_height; }

        /// <summary>
        /// The min and max getters here order the two ends, so a negative width or height still
        /// gives xMin below xMax. Unity's xMin is x itself and its xMax is x plus width, so for an
        /// inverted rect the two disagree, and so does Contains.
        /// </summary>
        public float xMin
        {
            get => Math.Min(m_x, m_x + m_width);
        }

        public float xMax
        {
            get => Math.Max(m_x, m_x + m_width);
        }

        public float yMin
        {
            get => Math.Min(m_y, m_y + m_height);
        }

        public float yMax
        {
            get => Math.Max(m_y, m_y + m_height);
        }

        public Vector2 center
        {
            get => new Vector2(m_x + m_width / 2f, m_y + m_height / 2f);
        }

        public bool Contains(Vector2 point) =>
            point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

        public bool Equals(Rect other) =>
            m_x.Equals(other.m_x) && m_y.Equals(other.m_y) && m_width.Equals(other.m_width) && m_height.Equals(other.m_height);
        public override bool Equals(object obj) => obj is Rect other && Equals(other);
        public override int GetHashCode() =>
            m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
    }

    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 m_center;
        private Vector3 m_extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_center = center;
            m_extents = size * 0.5f;
        }

        public Vector3 min { get => m_center - m_extents; }
        public Vector3 max { get => m_center + m_extents; }

        private void SetMinMax(Vector3 min, Vector3 max)
        {
            m_extents = (max - min) * 0.5f;
            m_center = min + m_extents;
        }

        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        public bool Equals(Bounds other) => m_center.Equals(other.m_center) && m_extents.Equals(other.m_extents);
        public override bool Equals(object obj) => obj is Bounds other && Equals(other);
        public override int GetHashCode() => m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2);

        public override string ToString() => "Center: " + m_center + ", Extents: " + m_extents;
    }

    public struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 origin { get => m_origin; }
        public Vector3 direction { get => m_direction; }

        public Vector3 GetPoint(float distance) => m_origin + m_direction * distance;

        public override string ToString() => "Origin: " + m_origin + ", Dir: " + m_direction;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);

        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Max(params float[] values)
        {
            if (values == null || values.Length == 0)
                return 0f;
            float m = values[0];
            for (int i = 1; i < values.Length; i++)
                if (values[i] > m)
                    m = values[i];
            return m;
        }

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    /// <summary>
    /// Unity seeds its generator differently at each start unless Random.InitState is called; this
    /// stub has no InitState, so every run draws the same sequence.
    /// </summary>
    public static class Random
    {
        // One shared generator with a fixed seed, so runs are repeatable.
        private static readonly System.Random generator = new System.Random(20240601);

        // In [0, 1], both ends included.
        public static float value
        {
            get
            {
                lock (generator)
                    return (float)(generator.Next() / (double)(int.MaxValue - 1));
            }
        }

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
