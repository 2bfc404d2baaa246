using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FishListeningToRadio.Tests
{
    /// <summary>
    /// A round reached as a player reaches it: Enter on the splash, the title and the instructions,
    /// so player one has joined. Random lines and starfish are turned off; a test adds its own.
    /// </summary>
    class RoundDriver : GameDriver
    {
        public readonly Scenes.InGame scene;

        public RoundDriver(bool trial = true) : base(trial)
        {
            Press(Keys.Enter);
            Press(Keys.Enter);
            Press(Keys.Enter);
            scene = (Scenes.InGame)Scene;
            Set("hookAddChancePercent", -1000f);
            Set("starFishAddChancePercent", -1000f);
        }

        public T Of<T>(string field) { return Field<T>(scene, field); }
        public static bool InColor(object part, string field = "inColor") { return Field<bool>(part, field); }
        public void Set(string field, object value)
        {
            typeof(Scenes.InGame).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene, value);
        }

        public List<Fish> Fishes { get { return Of<List<Fish>>("fishes"); } }
        public List<Score> Scores { get { return Of<List<Score>>("scores"); } }
        public List<Lives> Liveses { get { return Of<List<Lives>>("liveses"); } }
        public List<LineNHook> Lines { get { return Of<List<LineNHook>>("lines"); } }
        public Radio Radio { get { return Of<Radio>("radio"); } }
        public Background Background() { return Of<Background>("background"); }
        public Scenes.InGame.states State { get { return Of<Scenes.InGame.states>("state"); } }

        public void Call(string method)
        {
            typeof(Scenes.InGame).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, null);
        }

        /// <summary>A line as the scene adds one, turning back up at <paramref name="bottom"/>.</summary>
        public LineNHook AddLine(float bottom)
        {
            Call("AddLineNHook");
            LineNHook line = Lines[Lines.Count - 1];
            line.bottom = bottom;
            return line;
        }

        public void TicksUntil(System.Func<bool> done, int most = 60 * 60)
        {
            for (int i = 0; i < most && !done(); i++) { game.Tick(); }
        }

        /// <summary>Places the fish, facing right and still, so its box meets the given box.</summary>
        public static void PlaceAt(Fish fish, Moon_Engine.Collision2D box)
        {
            fish.movement.velocity = Vector3.Zero;
            fish.movement.position = new Vector3(box.X - 9, box.Y - 4, 0);
        }

        /// <summary>The fish eats the worm of a new line sinking past y 40; the line is then taken away.</summary>
        public LineNHook EatWorm(Fish fish)
        {
            LineNHook line = AddLine(0);
            TicksUntil(() => line.collisionBox.Y > 40);
            PlaceAt(fish, line.collisionBox);
            TicksUntil(() => !line.hasWorm, 5);
            line.state = LineNHook.states.DONE;
            return line;
        }

        /// <summary>
        /// A line turning back at the radio, which is moved under it, hooks the radio; the fish
        /// are moved out of the line's way.
        /// </summary>
        public LineNHook HookTheRadio()
        {
            LineNHook line = AddLine(0);
            Ticks(1);
            Radio.pos.X = line.collisionBox.X - 5;
            foreach (Fish fish in Fishes)
            {
                fish.movement.velocity = Vector3.Zero;
                fish.movement.position.X = line.collisionBox.X > 45 ? 1 : 85;
            }
            TicksUntil(() => Radio.state == Radio.states.HOOKED);
            return line;
        }
    }
}
