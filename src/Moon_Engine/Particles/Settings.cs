/*
 * Plain mutable fields with defaults, with most ranges given as Min/Max pairs that start equal.
 * Nothing here checks a value, so a caller may set anything. The engine test sets MaxParticles to
 * 4 on a manager's settings and only then calls LoadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Moon_Engine.Particles
{
    /// <summary>
    /// What a ParticleManager reads to load its effect and spawn its particles.
    /// </summary>
    class Settings
    {
        public int MaxParticles = 100;
        public string TextureName = "dust";
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float DurationRandomness = 0;
        public Vector3 Gravity = Vector3.Zero;
        public float EndVelocity = 1;
        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;
        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;
        public float MinStartSize = 1;
        public float MaxStartSize = 1;
        public float MinEndSize = 1;
        public float MaxEndSize = 1;
        public int TargetParticles = -1;
        public TimeSpan Pacing = TimeSpan.Zero;
        /// <summary>
        /// SourceAlpha with InverseSourceAlpha is the usual alpha blend: the result is source times
        /// its alpha plus destination times one minus that alpha.
        /// </summary>
        public Blend SourceBlend = Blend.SourceAlpha;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;
        public float EmitterVelocitySensitivity = 1;
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;
        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;
    }
}
