// Stand-in for the XNA Framework 3.1 host: the game loop, its components and the display it runs on.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; }
        public TimeSpan TotalGameTime { get; }
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime) { TotalGameTime = totalGameTime; ElapsedGameTime = elapsedGameTime; }
    }

    public interface IGameComponent { void Initialize(); }

    public class GameComponentCollection : Collection<IGameComponent> { }

    /// <summary>Steps Update then Draw at a fixed 1/60 s of game time until Exit.</summary>
    public class Game : IDisposable
    {
        static readonly TimeSpan step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        internal GraphicsDeviceManager graphicsDeviceManager;
        TimeSpan totalGameTime;
        bool initialized;
        bool exitRequested;

        public ContentManager Content { get; } = new ContentManager();
        public GameComponentCollection Components { get; } = new GameComponentCollection();
        public GraphicsDevice GraphicsDevice { get { return graphicsDeviceManager?.GraphicsDevice; } }
        public event EventHandler Exiting;

        public void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!exitRequested)
            {
                // Each pass runs exactly one Update and one Draw. A loop that falls behind the
                // clock skips the sleep but never skips a Draw, unlike XNA's fixed step, which may
                // run several Updates per Draw to catch up.
                Tick();
                TimeSpan ahead = totalGameTime - clock.Elapsed;
                if (ahead > TimeSpan.Zero) { Thread.Sleep(ahead); }
            }
        }

        /// <summary>Runs one step at once, initialising first when needed.</summary>
        public void Tick()
        {
            if (!initialized)
            {
                initialized = true;
                graphicsDeviceManager.CreateDevice();
                Initialize();
            }
            totalGameTime += step;
            GameTime gameTime = new GameTime(totalGameTime, step);
            Update(gameTime);
            Draw(gameTime);
        }

        public void Exit()
        {
            exitRequested = true;
            Exiting?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Initialize()
        {
            foreach (IGameComponent component in Components) { component.Initialize(); }
            LoadContent();
        }
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
        public void Dispose() { UnloadContent(); }
    }

    public class GraphicsDeviceInformation
    {
        public GraphicsAdapter Adapter { get; } = GraphicsAdapter.DefaultAdapter;
    }

    public class GraphicsDeviceManager
    {
        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 600;
        public bool IsFullScreen { get; set; }
        /// <summary>
        /// This flag is stored here and never read, while XNA uses it to ask for a multisampled
        /// back buffer.
        /// </summary>
        public bool PreferMultiSampling { get; set; }
        public GraphicsDevice GraphicsDevice { get; private set; }

        public GraphicsDeviceManager(Game game) { game.graphicsDeviceManager = this; }

        protected virtual void RankDevices(List<GraphicsDeviceInformation> foundDevices) { }

        internal void CreateDevice()
        {
            RankDevices(new List<GraphicsDeviceInformation> { new GraphicsDeviceInformation() });
            GraphicsDevice = new GraphicsDevice();
            ApplyChanges();
        }

        public void ApplyChanges()
        {
            GraphicsDevice.Viewport = new Viewport(PreferredBackBufferWidth, PreferredBackBufferHeight);
            GraphicsDevice.IsFullScreen = IsFullScreen;
        }
    }
}
