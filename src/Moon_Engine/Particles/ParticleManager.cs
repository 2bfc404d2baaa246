using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Moon_Engine.Particles
{
    /// <summary>
    /// Point-sprite particles kept in one circular array. Four indices split it into regions that
    /// always follow each other in this order: active, new, free, retired. One slot always stays
    /// unused, so a full queue never looks the same as an empty one. That means at most
    /// MaxParticles - 1 particles can be live at once.
    /// </summary>
    class ParticleManager
    {
        #region member variables
        Vertex[] particles;

        DynamicVertexBuffer vertexBuffer;
        VertexDeclaration vertexDeclaration;

        MoonEngine engine;
        ContentManager content;

        public Settings settings;
        int targetNumber;
        static Random random = new Random();

        Effect particleEffect;
        EffectParameter effectViewParameter;
        EffectParameter effectProjectionParameter;
        EffectParameter effectViewportHeightParameter;
        EffectParameter effectTimeParameter;

        // Indices into the circular particles array; each one wraps around to zero
        int firstActiveParticle;
        /// <summary>
        /// Slots from firstNewParticle up to firstFreeParticle have been filled in the array but
        /// not uploaded yet. Draw uploads them and then makes them active.
        /// </summary>
        int firstNewParticle;
        int firstFreeParticle;
        /// <summary>
        /// Slots from firstRetiredParticle up to firstActiveParticle have expired. They stay
        /// unusable until enough draws have passed that the GPU is done with them.
        /// </summary>
        int firstRetiredParticle;

        // Running total of seconds, recorded in each new particle so we know how old it is
        float currentTime;

        /// <summary>
        /// Counts Draw calls. A retired particle stores this value in its Time field, so its age is
        /// measured in frames rather than seconds.
        /// </summary>
        int drawCounter;
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the effect name. Nothing is loaded until LoadContent, so settings can still
        /// be changed before then.
        /// </summary>
        public ParticleManager(MoonEngine engine, string EffectName)
        {
            this.engine = engine;
            settings = new Settings();
            this.EffectName = EffectName;
        }
        #endregion

        #region LoadContent
        public void LoadContent(ContentManager content)
        {
            this.content = content;
            // Array and vertex buffer are both sized from MaxParticles at this point. Changing
            // MaxParticles later has no effect on either.
            particles = new Vertex[settings.MaxParticles];
            // Replaces any TextureName set earlier, because LoadParticleEffect below reads it.
            settings.TextureName = "dust";
            // Must come after content is assigned, since LoadParticleEffect loads through it.
            LoadParticleEffect();
            vertexDeclaration = new VertexDeclaration(engine.game.GraphicsDevice, Vertex.VertexElements);
            int bufferSizeInBytes = Vertex.SizeInBytes * particles.Length;
            // The size is in bytes, e.g. 1000 particles at a 32-byte stride gives 32000. Points
            // matches the PointList draws.
            vertexBuffer = new DynamicVertexBuffer(engine.game.GraphicsDevice, bufferSizeInBytes, BufferUsage.WriteOnly | BufferUsage.Points);
        }
        #endregion

        #region Set Parameter

        /// <summary>
        /// The name must exist in the loaded effect.
        /// </summary>
        public void SetParameter(string param, Vector3 value)
        {
            particleEffect.Parameters[param].SetValue(value);
        }

        public void SetParameter(string param, int value)
        {
            particleEffect.Parameters[param].SetValue(value);
        }
        #endregion

        #region Load Effect
        string EffectName;
        public void LoadParticleEffect()
        {
            Effect effect = content.Load<Effect>(EffectName);
            // ContentManager hands every caller the same cached Effect. Cloning keeps this
            // manager's parameter values apart from other users of that effect.
            particleEffect = effect.Clone(engine.game.GraphicsDevice);
            EffectParameterCollection parameters = particleEffect.Parameters;
            effectViewParameter = parameters["View"];
            effectProjectionParameter = parameters["Projection"];
            effectViewportHeightParameter = parameters["ViewportHeight"];
            effectTimeParameter = parameters["CurrentTime"];

            // These settings are copied into the effect only once. Changing them afterwards needs
            // LoadParticleEffect again or SetParameter.
            parameters["Duration"].SetValue((float)settings.Duration.TotalSeconds);
            parameters["DurationRandomness"].SetValue(settings.DurationRandomness);
            parameters["Gravity"].SetValue(settings.Gravity);
            parameters["EndVelocity"].SetValue(settings.EndVelocity);
            parameters["MinColor"].SetValue(settings.MinColor.ToVector4());
            parameters["MaxColor"].SetValue(settings.MaxColor.ToVector4());

            parameters["RotateSpeed"].SetValue(
                new Vector2(settings.MinRotateSpeed, settings.MaxRotateSpeed));

            parameters["StartSize"].SetValue(
                new Vector2(settings.MinStartSize, settings.MaxStartSize));
            parameters["EndSize"].SetValue(
                new Vector2(settings.MinEndSize, settings.MaxEndSize));

            // Load the particle texture, and set it onto the effect.
            Texture2D texture = content.Load<Texture2D>(settings.TextureName);
            parameters["Texture"].SetValue(texture);

            // Choose the appropriate effect technique. We support two versions,
            // one with rotation baked directly into the vertex buffer, and a
            // slower version that measures elapsed time and calculates rotation
            // inside the vertex shader. If all your particles have the same
            // rotation speed, you can specify the speed in the Settings class,
            // set the MinRotateSpeed and MaxRotateSpeed members to the same
            // value, and it will select the faster baked rotation technique.
            // If you want particles to rotate at different speeds, specify
            // a range of different speeds in your Settings object, then the
            // code below will automatically switch to the shader-based
            // rotation effect.
            string techniqueName;

            // Exact comparison: any nonzero value on either side selects the rotating technique.
            if ((settings.MinRotateSpeed == 0) &&
                (settings.MaxRotateSpeed == 0))
            {
                techniqueName = "NonRotatingParticles";
            }
            else
            {
                techniqueName = "RotatingParticles";
            }

            particleEffect.CurrentTechnique = particleEffect.Techniques[techniqueName];
        }

        #endregion

        #region Update and Retire
        /// <summary>
        /// Updates the particle system.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (gameTime == null) { throw new ArgumentNullException("gameTime"); }

            // Age is measured against this running total of seconds. Each new particle stores its
            // current value.
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Retire before freeing, so slots retired this frame still have to wait their frames
            // before reuse.
            RetireActiveParticles();
            FreeRetiredParticles();

            // If we let our timer go on increasing forever, it would eventually
            // run out of floating point precision, at which point the particles
            // would render incorrectly. An easy way to prevent this is to notice
            // that the time value doesn't matter when no particles are being
            // drawn, so we can reset it back to zero any time the active queue
            // is empty.
            if (firstActiveParticle == firstFreeParticle)
            {
                currentTime = 0;
            }

            // Once no retired particles remain, no stored frame stamps depend on drawCounter, so
            // it can restart at zero.
            if (firstRetiredParticle == firstActiveParticle)
            {
                drawCounter = 0;
            }
            // A TargetParticles of -1 turns automatic spawning off. At most one particle is added
            // per Update, at the origin with no emitter velocity. With none alive it spawns at
            // once. Otherwise it waits until Pacing has accumulated, e.g. Pacing 0.5 s at 60 fps
            // gives about two per second.
            if (settings.TargetParticles > -1 && ParticleCount < settings.TargetParticles)
            {
                if (ParticleCount > 0 && lastAutoCreatedTime < settings.Pacing.TotalSeconds)
                {
                    lastAutoCreatedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    return;
                }
                else
                {
                    lastAutoCreatedTime = 0f;
                    AddParticle(Vector3.Zero, Vector3.Zero);
                }
            }
        }

        float lastAutoCreatedTime;
        /// <summary>
        /// Counts active plus not-yet-uploaded particles; retired ones are excluded. Wrapped
        /// example: with Length 10, firstActive 8 and firstFree 3, the count is (10 - 8) + 3 = 5.
        /// </summary>
        public int ParticleCount
        {
            get
            {
                if (firstActiveParticle < firstFreeParticle)
                {
                    return firstFreeParticle - firstActiveParticle;
                }
                if (firstActiveParticle != firstFreeParticle)
                {
                    return (particles.Length - firstActiveParticle) + firstFreeParticle;
                }
                return 0;
            }
        }

        /// <summary>
        /// Helper for checking when active particles have reached the end of
        /// their life. It moves old particles from the active area of the queue
        /// to the retired section.
        /// </summary>
        void RetireActiveParticles()
        {
            float particleDuration = (float)settings.Duration.TotalSeconds;

            // Retiring only runs while more particles are alive than targetNumber.
            if (targetNumber < ParticleCount)
            {
                // Stops at firstNewParticle, so particles not yet uploaded are never retired. The
                // queue is in spawn order, so the first particle that is still young ends the
                // scan.
                while (firstActiveParticle != firstNewParticle)
                {

                    // Is this particle old enough to retire?
                    float particleAge = currentTime - particles[firstActiveParticle].Time;

                    if (particleAge < particleDuration)
                        break;

                    // Remember the time at which we retired this particle.
                    particles[firstActiveParticle].Time = drawCounter;

                    // Move the particle from the active to the retired queue.
                    firstActiveParticle++;

                    // Wrap around to keep the index inside the array.
                    if (firstActiveParticle >= particles.Length)
                    {
                        firstActiveParticle = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Helper for checking when retired particles have been kept around long
        /// enough that we can be sure the GPU is no longer using them. It moves
        /// old particles from the retired area of the queue to the free section.
        /// </summary>
        void FreeRetiredParticles()
        {
            while (firstRetiredParticle != firstActiveParticle)
            {
                // Has this particle been unused long enough that
                // the GPU is sure to be finished with it?
                int age = drawCounter - (int)particles[firstRetiredParticle].Time;

                // The GPU is never supposed to get more than 2 frames behind the CPU.
                // We add 1 to that, just to be safe in case of buggy drivers that
                // might bend the rules and let the GPU get further behind.
                if (age < 3)
                    break;

                // Move the particle from the retired to the free queue.
                firstRetiredParticle++;

                // Wrap around to keep the index inside the array.
                if (firstRetiredParticle >= particles.Length)
                {
                    firstRetiredParticle = 0;
                }
            }
        }

        #endregion

        #region Draw
        /// <summary>
        /// Draws the particle system.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            GraphicsDevice device = engine.game.GraphicsDevice;

            // Restore the vertex buffer contents if the graphics device was lost.
            if (vertexBuffer.IsContentLost)
                vertexBuffer.SetData(particles);

            // If there are any particles waiting in the newly added queue,
            // we'd better upload them to the GPU ready for drawing.
            if (firstNewParticle != firstFreeParticle)
            {
                // Upload before drawing so particles added since the last frame appear this frame.
                AddNewParticlesToVertexBuffer();
            }

            // If there are any active particles, draw them now!
            if (firstActiveParticle != firstFreeParticle)
            {
                SetParticleRenderStates(device.RenderState);

                // Set an effect parameter describing the viewport size. This is
                // needed to convert particle sizes into screen space point sizes.
                effectViewportHeightParameter.SetValue(device.Viewport.Height);

                // effectTimeParameter is used by vertex shaders to control the motion
                // of particles. By updating it several times per frame, we can
                // slow down the apparent speed of particle motion, which is useful
                // for creating slow-motion effects.

                effectTimeParameter.SetValue(currentTime);

                // Set the particle vertex and index buffer.
                device.Vertices[0].SetSource(vertexBuffer, 0, Vertex.SizeInBytes);
                // The stream source and declaration must be set before the effect passes draw from
                // them.
                device.VertexDeclaration = vertexDeclaration;

                // Activate the particle effect.
                particleEffect.Begin();

                foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    // A non-wrapped range takes one draw. A wrapped range takes two, e.g. with
                    // Length 10, firstActive 7 and firstFree 3, it draws points 7–9 and then 0–2.
                    if (firstActiveParticle < firstFreeParticle)
                    {

                        device.DrawPrimitives(PrimitiveType.PointList,
                            firstActiveParticle,
                            firstFreeParticle - firstActiveParticle);
                    }
                    else
                    {

                        device.DrawPrimitives(PrimitiveType.PointList,
                            firstActiveParticle,
                            particles.Length - firstActiveParticle);

                        // If the queue wraps around, we must use a second call to
                        // handle whatever pieces fall before the queue start point.
                        if (firstFreeParticle > 0)
                        {
                            device.DrawPrimitives(PrimitiveType.PointList, 0, firstFreeParticle);
                        }
                    }

                    pass.End();
                }

                particleEffect.End();

                // Only these two states are put back. The alpha blend and alpha test states set
                // for particles stay in force after Draw.
                device.RenderState.PointSpriteEnable = false;
                device.RenderState.DepthBufferWriteEnable = true;
            }

            // Increments on every Draw, even when nothing was drawn, so retired particles keep
            // aging.
            drawCounter++;
        }



        /// <summary>
        /// Helper for uploading new particles from our managed
        /// array to the GPU vertex buffer.
        /// </summary>
        void AddNewParticlesToVertexBuffer()
        {
            // Byte offsets are index times stride, e.g. index 5 at a 32-byte stride starts at byte
            // 160. NoOverwrite is only valid because the retired-region delay keeps the GPU off
            // slots being rewritten.
            int baseStride = Vertex.SizeInBytes;
            if (firstNewParticle < firstFreeParticle)
            {
                // If the new particles are all in one consecutive range,
                // we can upload them all in a single call.
                vertexBuffer.SetData(
                    firstNewParticle * baseStride,
                    particles,
                    firstNewParticle,
                    firstFreeParticle - firstNewParticle,
                    baseStride,
                    SetDataOptions.NoOverwrite);
            }
            else
            {
                // If the new particle range wraps past the end of the queue
                // back to the start, we must split them over two upload calls.
                vertexBuffer.SetData(
                    firstNewParticle * baseStride,
                    particles,
                    firstNewParticle,
                    particles.Length - firstNewParticle,
                    baseStride,
                    SetDataOptions.NoOverwrite);

                // The second upload only happens when the wrapped range continues past index zero.
                if (firstFreeParticle > 0)
                {
                    vertexBuffer.SetData(
                        0,
                        particles,
                        0,
                        firstFreeParticle,
                        baseStride,
                        SetDataOptions.NoOverwrite);
                }
            }

            // Move the particles we just uploaded from the new to the active queue.
            firstNewParticle = firstFreeParticle;
        }




        /// <summary>
        /// Helper for setting the correct connection of Render States
        /// </summary>
        void SetParticleRenderStates(RenderState renderState)
        {
            // Depth testing stays on so scene geometry still hides particles. Depth writes are off
            // so overlapping translucent particles don't clip each other. The alpha test skips
            // fully transparent texels.
            renderState.PointSpriteEnable = true;
            renderState.PointSizeMax = 256;
            renderState.AlphaBlendEnable = true;
            renderState.AlphaBlendOperation = BlendFunction.Add;
            renderState.SourceBlend = settings.SourceBlend;
            renderState.DestinationBlend = settings.DestinationBlend;
            renderState.AlphaTestEnable = true;
            renderState.AlphaFunction = CompareFunction.Greater;
            renderState.ReferenceAlpha = 0;
            renderState.DepthBufferEnable = true;
            renderState.DepthBufferWriteEnable = false;
        }




        #endregion

        #region Handle Camera
        /// <summary>
        /// Needs LoadContent first, because the parameters are looked up there. Call it before Draw
        /// so points land in the right place.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            effectViewParameter.SetValue(view);
            effectProjectionParameter.SetValue(projection);
        }
        #endregion

        #region Set Internal Particle Information
        /// <summary>
        /// Sets the internal number of particles that is targetted to be alive at any time
        /// </summary>
        /// <param name="target">The number of particles that should attempt to be alive</param>
        public void SetTargetNumber(int target)
        {
            targetNumber = target;
        }
        #endregion
        /// <summary>
        /// Adds a new particle to the system.
        /// </summary>
        public bool AddParticle(Vector3 position, Vector3 velocity)
        {
            // Figure out where in the circular queue to allocate the new particle.
            int nextFreeParticle = firstFreeParticle + 1;

            if (nextFreeParticle >= particles.Length)
                nextFreeParticle = 0;

            // If there are no free particles, we just have to give up.
            if (nextFreeParticle == firstRetiredParticle)
                return false;

            // Adjust the input velocity based on how much
            // this particle system wants to be affected by it.
            velocity *= settings.EmitterVelocitySensitivity;

            // Add in some random amount of horizontal velocity.
            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity,
                                                       settings.MaxHorizontalVelocity,
                                                       (float)random.NextDouble());

            // A uniform angle across a full turn spreads the horizontal push evenly around the Y
            // axis.
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;

            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);

            // Add in some random amount of vertical velocity.
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity,
                                          settings.MaxVerticalVelocity,
                                          (float)random.NextDouble());

            // Choose four random control values. These will be used by the vertex
            // shader to give each particle a different size, rotation, and color.
            Color randomValues = new Color((byte)random.Next(255),
                                           (byte)random.Next(255),
                                           (byte)random.Next(255),
                                           (byte)random.Next(255));

            // Fill the slot before advancing firstFreeParticle, so Draw never uploads a
            // half-written particle.
            particles[firstFreeParticle].Position = position;
            particles[firstFreeParticle].Velocity = velocity;
            particles[firstFreeParticle].Random = randomValues;
            // Spawn time is read back by RetireActiveParticles and compared with CurrentTime in
            // the shader.
            particles[firstFreeParticle].Time = currentTime;

            firstFreeParticle = nextFreeParticle;
            return true;
        }
    }
}
