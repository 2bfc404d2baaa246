// Stand-in for the XNA Framework 3.1 host: its math types, handed on to System.Numerics where it has them.
using System;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float X, Y, Z;
        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal Num.Vector3 ToNumerics() { return new Num.Vector3(X, Y, Z); }

        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(Num.Vector3.Cross(a.ToNumerics(), b.ToNumerics())); }
        public static Vector3 Transform(Vector3 v, Matrix m) { return new Vector3(Num.Vector3.Transform(v.ToNumerics(), m.value)); }
        public float LengthSquared() { return ToNumerics().LengthSquared(); }
        public void Normalize() { this = new Vector3(Num.Vector3.Normalize(ToNumerics())); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 v) { return new Vector3(-v.X, -v.Y, -v.Z); }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.X * f, v.Y * f, v.Z * f); }
        public static Vector3 operator *(float f, Vector3 v) { return v * f; }
        public static Vector3 operator /(Vector3 v, float f) { return new Vector3(v.X / f, v.Y / f, v.Z / f); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.Equals(b); }
        public static bool operator !=(Vector3 a, Vector3 b) { return !a.Equals(b); }
        public bool Equals(Vector3 other) { return X == other.X && Y == other.Y && Z == other.Z; }
        public override bool Equals(object obj) { return obj is Vector3 v && Equals(v); }
        public override int GetHashCode() { return HashCode.Combine(X, Y, Z); }
    }

    /// <summary>Row-vector, right-handed, as System.Numerics.Matrix4x4 keeps them.</summary>
    public struct Matrix
    {
        internal Num.Matrix4x4 value;
        Matrix(Num.Matrix4x4 value) { this.value = value; }

        public Vector3 Translation { get { return new Vector3(value.Translation); } }

        public static Matrix CreateLookAt(Vector3 eye, Vector3 target, Vector3 up) { return new Matrix(Num.Matrix4x4.CreateLookAt(eye.ToNumerics(), target.ToNumerics(), up.ToNumerics())); }
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float near, float far) { return new Matrix(Num.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, near, far)); }
        public static Matrix CreateTranslation(Vector3 position) { return new Matrix(Num.Matrix4x4.CreateTranslation(position.ToNumerics())); }
        public static Matrix CreateRotationX(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateRotationZ(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationZ(radians)); }
        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle) { return new Matrix(Num.Matrix4x4.CreateFromAxisAngle(axis.ToNumerics(), angle)); }
        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.value * b.value); }
    }

    public static class MathHelper
    {
        public const float TwoPi = MathF.PI * 2;
        public static float ToRadians(float degrees) { return degrees * MathF.PI / 180f; }
        /// <summary>
        /// Math.Clamp throws when min is greater than max. XNA's MathHelper.Clamp does not check
        /// this and returns min in that case.
        /// </summary>
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Lerp(float value1, float value2, float amount) { return value1 + (value2 - value1) * amount; }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;
        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        public bool Intersects(Rectangle other)
        {
            return new System.Drawing.Rectangle(X, Y, Width, Height).IntersectsWith(new System.Drawing.Rectangle(other.X, other.Y, other.Width, other.Height));
        }
    }
}
