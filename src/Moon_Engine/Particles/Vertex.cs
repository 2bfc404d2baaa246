/*
 * Lays out one particle vertex for the GPU, with field order matching the byte offsets in
 * VertexElements.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Moon_Engine.Particles
{
    struct Vertex
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Offsets are 0, 12, 24 and 28 bytes: two Vector3 fields of 12 bytes each, then the 4-byte
        /// packed Color, then Time. Velocity is exposed under the Normal usage and Time under
        /// TextureCoordinate 0.
        /// </summary>
        public static readonly

        VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3,
                              VertexElementMethod.Default,
                              VertexElementUsage.Position, 0),

            new VertexElement(0, sizeof(float) * 3, 
                              VertexElementFormat.Vector3,
                              VertexElementMethod.Default,
                              VertexElementUsage.Normal, 0),

            new VertexElement(0, sizeof(float) * 6,
                              VertexElementFormat.Color,
                              VertexElementMethod.Default,
                              VertexElementUsage.Color, 0),
 
            new VertexElement(0, sizeof(float) * 7,
                              VertexElementFormat.Single,
                              VertexElementMethod.Default,
                              VertexElementUsage.TextureCoordinate, 0),
        };

        /// <summary>
        /// Two Vector3 fields, a 4-byte Color and a float add up to 32 bytes, the same as 8 floats.
        /// </summary>
        public const int SizeInBytes = 8 * sizeof(float);
    }

}
