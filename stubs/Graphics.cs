// Stand-in for the XNA Framework 3.1 host: a silent renderer. Its calls are accepted and nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }
        /// <summary>Each channel is clamped to 0..1 first.</summary>
        public Color(float r, float g, float b, float a) : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a)) { }

        static byte ToByte(float channel) { return (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f); }
        public Vector4 ToVector4() { return new Vector4(R / 255f, G / 255f, B / 255f, A / 255f); }
    }

    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteSortMode { Immediate }
    public enum SaveStateMode { SaveState }
    [Flags] public enum SpriteEffects { None = 0, FlipHorizontally = 1 }
    public enum Blend { SourceAlpha, InverseSourceAlpha }
    public enum BlendFunction { Add }
    public enum CompareFunction { Greater }
    public enum PrimitiveType { PointList }
    [Flags] public enum BufferUsage { None = 0, WriteOnly = 1, Points = 2 }
    public enum SetDataOptions { None, NoOverwrite }
    public enum VertexElementFormat { Single, Vector3, Color }
    public enum VertexElementMethod { Default }
    public enum VertexElementUsage { Position, Normal, Color, TextureCoordinate }

    public class DisplayMode
    {
        /// <summary>
        /// These values are fixed, while XNA reports the mode the desktop is actually in.
        /// </summary>
        public int Width { get; } = 1920;
        public int Height { get; } = 1080;
    }

    /// <summary>The desktop is 1920x1080.</summary>
    public class GraphicsAdapter
    {
        public static GraphicsAdapter DefaultAdapter { get; } = new GraphicsAdapter();
        public DisplayMode CurrentDisplayMode { get; } = new DisplayMode();
    }

    public struct Viewport
    {
        public int Width { get; }
        public int Height { get; }
        public float AspectRatio { get { return (float)Width / Height; } }
        public Viewport(int width, int height) { Width = width; Height = height; }
    }

    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool PointSpriteEnable { get; set; }
        public float PointSizeMax { get; set; }
        public BlendFunction AlphaBlendOperation { get; set; }
        public bool AlphaTestEnable { get; set; }
        public CompareFunction AlphaFunction { get; set; }
        public int ReferenceAlpha { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
    }

    public class VertexStream
    {
        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride) { }
    }

    public class VertexStreamCollection
    {
        /// <summary>
        /// Every read gives a fresh VertexStream whose SetSource does nothing, so no buffer stays
        /// bound. In XNA the stream at that index keeps the source set on it.
        /// </summary>
        public VertexStream this[int index] { get { return new VertexStream(); } }
    }

    public class GraphicsDevice
    {
        public Viewport Viewport { get; set; }
        public bool IsFullScreen { get; internal set; }
        public RenderState RenderState { get; } = new RenderState();
        public VertexStreamCollection Vertices { get; } = new VertexStreamCollection();
        public VertexDeclaration VertexDeclaration { get; set; }
        public void Clear(Color color) { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
    }

    public class Texture { }

    public class Texture2D : Texture
    {
        public int Width { get; }
        public int Height { get; }
        Texture2D(int width, int height) { Width = width; Height = height; }

        /// <summary>Width and height stand big-endian at bytes 16 and 20 of a PNG.</summary>
        internal static Texture2D FromPng(string path)
        {
            byte[] header = new byte[24];
            // Only the 24-byte header is read, and the eight-byte PNG signature is never checked.
            // Pixels are never decoded, so the texture has a size and no image. A file shorter
            // than 24 bytes makes ReadExactly throw.
            using (FileStream file = File.OpenRead(path)) { file.ReadExactly(header); }
            return new Texture2D(ReadInt(header, 16), ReadInt(header, 20));
        }
        static int ReadInt(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }

    public class SpriteFont { }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }
        public void End() { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }
    }

    public class EffectParameter
    {
        public void SetValue(float value) { }
        public void SetValue(int value) { }
        public void SetValue(Vector2 value) { }
        public void SetValue(Vector3 value) { }
        public void SetValue(Vector4 value) { }
        public void SetValue(Matrix value) { }
        public void SetValue(Texture value) { }
    }

    public class EffectParameterCollection
    {
        readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();
        /// <summary>
        /// Any name gives a parameter, made and kept on first use, and its SetValue ignores the
        /// value. In XNA a name the effect does not define gives null.
        /// </summary>
        public EffectParameter this[string name] { get { return parameters.TryGetValue(name, out EffectParameter p) ? p : parameters[name] = new EffectParameter(); } }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        public List<EffectPass> Passes { get; } = new List<EffectPass> { new EffectPass() };
    }

    public class EffectTechniqueCollection
    {
        /// <summary>
        /// Any name gives a new technique with one empty pass, whereas XNA gives null for a
        /// technique the effect does not define.
        /// </summary>
        public EffectTechnique this[string name] { get { return new EffectTechnique(); } }
    }

    public class Effect
    {
        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();
        public EffectTechniqueCollection Techniques { get; } = new EffectTechniqueCollection();
        public EffectTechnique CurrentTechnique { get; set; }
        public Effect Clone(GraphicsDevice device) { return new Effect(); }
        public void Begin() { }
        public void End() { }
    }

    public class VertexElement
    {
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex) { }
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public class VertexBuffer
    {
        public void SetData<T>(T[] data) where T : struct { }
    }

    public class DynamicVertexBuffer : VertexBuffer
    {
        /// <summary>
        /// This is always false here, while in XNA it turns true after the device is lost and the
        /// data must be set again.
        /// </summary>
        public bool IsContentLost { get { return false; } }
        public DynamicVertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) { }
        public void SetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride, SetDataOptions options) where T : struct { }
    }
}
