using System;
using Microsoft.Xna.Framework;
using Moon_Engine;
using Xunit;

namespace FishListeningToRadio.Tests
{
    /// <summary>The engine rules the jobs rest on: the visual manager's queues, movement and fades.</summary>
    public class EngineTests
    {
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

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
            Assert.False(vis.register("a", b));
            vis.activate("a");
            a.onUpdate = () =>
            {
                vis.activate("b");
                vis.unregister("a");
                Assert.True(vis.all_renderables.ContainsKey("a"));
            };

            vis.Update(frame);
            Assert.Equal(0, b.updates);
            Assert.True(vis.isActivated("b"));
            Assert.False(vis.isActivated("a"));
            Assert.False(vis.all_renderables.ContainsKey("a"));

            vis.deactivate_all();
            Assert.True(vis.isActivated("b"));
            vis.Update(frame);
            Assert.Equal(1, b.updates);
            Assert.False(vis.isActivated("b"));
        }

        [Fact]
        public void DragStopsAtZeroAndLimitsHoldOnlyTheAxesTheyName()
        {
            Movement movement = new Movement();
            movement.drag = new Vector3(20, 30, 0);
            Assert.Equal(new Vector3(8, -7, 5), movement.ApplyDrag(0.1f, new Vector3(10, -10, 5)));
            Assert.Equal(Vector3.Zero, movement.ApplyDrag(1f, new Vector3(10, -10, 0)));

            Vector3 min = new Vector3(1, 20, 0), max = new Vector3(85, 80, 0);
            Assert.Equal(new Vector3(85, 20, -50), movement.EnforceLimits(min, max, new Vector3(100, 0, -50)));

            movement.minimumPositions = min;
            movement.maximumPositions = max;
            movement.position = new Vector3(84, 50, 0);
            movement.velocity = new Vector3(120, 0, 0);
            movement.Update(frame);
            Assert.Equal(85, movement.position.X);
            Assert.Equal(0, movement.velocity.X);
        }

        [Fact]
        public void ATimedFadeRisesHoldsAndFallsBackToNothing()
        {
            TimedColorFade fade = new TimedColorFade(0, 2, 3, 0.3f);
            Assert.Equal(0, fade.Evaluate(-1));
            Assert.Equal(0.5f, fade.Evaluate(1), 3);
            Assert.Equal(1, fade.Evaluate(3));
            Assert.Equal(0, fade.Evaluate(6));
            Assert.Equal(0.5f, new TimedColorFade(2, 2, 3, 0.3f, 1).Evaluate(3), 3);
        }
    }
}
