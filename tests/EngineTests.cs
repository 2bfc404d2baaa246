/*
 * Runs xUnit facts against the engine on top of the silent host, each fact building its own
 * MoonEngine, manager or Movement so that no fact sees another's objects. Most facts drive the
 * code under test with the shared one-frame GameTime and then assert on exact numbers, so a worked
 * value in a fact is the rule the engine must keep.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Moon_Engine;
using Moon_Engine.Particles;
using Xunit;

namespace FishListeningToRadio.Tests
{
    /// <summary>The engine rules the jobs rest on: the visual manager's queues, movement, fades, the camera, particles and fitted images.</summary>
    public class EngineTests
    {
        /// <summary>
        /// Every fact steps with this frame of 1/60 s elapsed and a total of zero, so only code
        /// that reads elapsed time sees it move.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        /// <summary>
        /// A Probe counts its updates and runs a hook from inside its own Update, so a fact can
        /// change the manager while the manager is in the middle of an update pass.
        /// </summary>
        class Probe : Renderable
        {
            public Action onUpdate = () => { };
            public int updates;
            public override void Update(GameTime gameTime) { updates++; onUpdate(); }
        }

        [Fact]
        public void ChangesMadeDuringAnUpdateWaitForItsEnd()
        {
            VisualElementManager vis = new VisualElementManager(new MoonEngine(new Game()));
            Probe a = new Probe(), b = new Probe();
            Assert.True(vis.register("a", a));
            Assert.True(vis.register("b", b));
            // Registering a name already taken must return false and leave the first entry in
            // place.
            Assert.False(vis.register("a", b));
            vis.activate("a");
            a.onUpdate = () =>
            {
                vis.activate("b");
                vis.unregister("a");
                // Inside the pass an unregistered entry must still be present, so removal waits
                // until the pass ends.
                Assert.True(vis.all_renderables.ContainsKey("a"));
            };

            vis.Update(frame);
            // An entry activated during a pass is not updated in that same pass, which is why b
            // still has zero updates.
            Assert.Equal(0, b.updates);
            Assert.True(vis.isActivated("b"));
            Assert.False(vis.isActivated("a"));
            Assert.False(vis.all_renderables.ContainsKey("a"));

            vis.deactivate_all();
            Assert.True(vis.isActivated("b"));
            vis.Update(frame);
            Assert.Equal(1, b.updates);
            Assert.False(vis.isActivated("b"));

            vis.activate("b");
            vis.register("c", new Probe());
            vis.register("d", new Probe());
            vis.activate("c");
            // Queued changes keep their order, so deactivate_all followed by activate("d") in one
            // pass leaves d active and b inactive.
            b.onUpdate = () => { vis.deactivate_all(); vis.activate("d"); };
            vis.Update(frame);
            Assert.False(vis.isActivated("b"));
            Assert.True(vis.isActivated("d"));
        }

        [Fact]
        public void CameraMovesRebuildTheViewAndTheTunnelKeepsItsFollowDistance()
        {
            Camera camera = new MoonEngine(new Game()).camera;
            camera.Initialize();
            camera.MoveXZ(5);
            // After MoveXZ the stored View must equal a fresh look-at built from Eye, Center and
            // Up, so every move has to rebuild it.
            Assert.Equal(Matrix.CreateLookAt(camera.Eye, camera.Center, camera.Up), camera.View);

            Movement followed = new Movement();
            followed.position = new Vector3(0, 0, 200);
            camera.SetFollow(followed);
            camera.SetFollowDistance(new Vector3(0, 0, 50));
            camera.Update(frame);
            // The followed object stands at z 200 and the follow distance is 50 on z, so one
            // Update must put the eye at 200 + 50 = 250.
            Assert.Equal(250, camera.Eye.Z);
        }

        [Fact]
        public void ParticlesExpireAndAreCountedAcrossTheQueuesWrap()
        {
            GameDriver driver = new GameDriver();
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "effect.fx"), "");
            // The host's ContentManager matches names with the extension dropped. So the empty
            // effect.fx answers "effect", and the copied PNG answers the default TextureName
            // "dust", of which only the size header is read.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Content", "radio.png"), Path.Combine(folder, "dust.png"));
            ParticleManager particles = new ParticleManager(driver.engine, "effect");
            particles.settings.MaxParticles = 4;
            particles.LoadContent(new ContentManager { RootDirectory = folder });
            // Two seconds is more than the default one-second Duration with no randomness, so
            // every particle is past its life by the next Update.
            GameTime late = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(2));

            for (int i = 0; i < 3; i++) { Assert.True(particles.AddParticle(Vector3.Zero, Vector3.Zero)); }
            particles.Draw(frame);
            particles.Update(late);
            Assert.Equal(0, particles.ParticleCount);

            for (int i = 0; i < 3; i++) { particles.Draw(frame); }
            particles.Update(frame);
            // Once the first three have expired, a fourth add into the four slots must still
            // succeed and be counted as the only live particle.
            Assert.True(particles.AddParticle(Vector3.Zero, Vector3.Zero));
            Assert.Equal(1, particles.ParticleCount);
        }

        [Fact]
        public void AFittedImageStaysInsideTheViewport()
        {
            guiTools gui = new MoonEngine(new Game()).gui;
            // 800x600 fits 1280x720 by the smaller scale, min(1280/800 = 1.6, 720/600 = 1.2) =
            // 1.2, giving 960x720. Then 1000x500 takes min(1.28, 1.44) = 1.28, giving 1280x640.
            Assert.Equal(new Vector2(960, 720), gui.resizeKeepAspectRatio(new Vector2(800, 600), new Vector2(1280, 720)));
            Assert.Equal(new Vector2(1280, 640), gui.resizeKeepAspectRatio(new Vector2(1000, 500), new Vector2(1280, 720)));
        }

        [Fact]
        public void DragStopsAtZeroAndLimitsHoldOnlyTheAxesTheyName()
        {
            Movement movement = new Movement();
            movement.drag = new Vector3(20, 30, 0);
            // With a drag of (20, 30, 0) over 0.1 s, x goes from 10 to 10 − 2 = 8, y goes from −10
            // to −10 + 3 = −7, and z with no drag keeps 5. Over 1 s both x and y would pass zero,
            // so they stop at 0.
            Assert.Equal(new Vector3(8, -7, 5), movement.ApplyDrag(0.1f, new Vector3(10, -10, 5)));
            Assert.Equal(Vector3.Zero, movement.ApplyDrag(1f, new Vector3(10, -10, 0)));

            Vector3 min = new Vector3(1, 20, 0), max = new Vector3(85, 80, 0);
            // x 100 is held to the maximum 85 and y 0 is raised to the minimum 20. z, whose limits
            // are both 0, keeps −50, so a zero pair leaves that axis unbounded.
            Assert.Equal(new Vector3(85, 20, -50), movement.EnforceLimits(min, max, new Vector3(100, 0, -50)));

            movement.minimumPositions = min;
            movement.maximumPositions = max;
            movement.position = new Vector3(84, 50, 0);
            movement.velocity = new Vector3(120, 0, 0);
            movement.Update(frame);
            // 84 + 120 × 1/60 = 86 passes the maximum of 85, so the position is held at 85 and the
            // x velocity is zeroed.
            Assert.Equal(85, movement.position.X);
            Assert.Equal(0, movement.velocity.X);
        }

        [Fact]
        public void ATimedFadeRisesHoldsAndFallsBackToNothing()
        {
            TimedColorFade fade = new TimedColorFade(0, 2, 3, 0.3f);
            // Across the four calls the fade gives 0 before it starts, 0.5 at time 1, 1 at time 3
            // and 0 again at time 6. With a fifth argument of 1 and a first of 2, the value at
            // time 3 is 0.5.
            Assert.Equal(0, fade.Evaluate(-1));
            Assert.Equal(0.5f, fade.Evaluate(1), 3);
            Assert.Equal(1, fade.Evaluate(3));
            Assert.Equal(0, fade.Evaluate(6));
            Assert.Equal(0.5f, new TimedColorFade(2, 2, 3, 0.3f, 1).Evaluate(3), 3);
        }
    }
}
