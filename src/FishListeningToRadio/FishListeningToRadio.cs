using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Moon_Engine;

namespace FishListeningToRadio
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class FishListeningToRadio : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        MoonEngine engine;

        public Input input;
        public Song inGameSong;


        /// <summary>
        /// The engine must be built before Input, since Input takes the engine, and it supplies the
        /// graphics device manager this game keeps.
        /// </summary>
        public FishListeningToRadio()
        {
            Content.RootDirectory = "Content";

            // Registering GamerServicesComponent is what lets Guide.IsVisible be read by the input
            // and overlay code.
            Components.Add(new GamerServicesComponent(this));

            engine = new MoonEngine(this);
            graphics = engine.CreateGraphicsDeviceManager();

            input = new Input(engine);
        }
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The scene is handed to the engine before input and components initialize, so it
            // exists by the first Update.
            Scenes.Zalvetro scene = new Scenes.Zalvetro(engine);
            engine.InitializeScene(scene);

            input.Initialize();
            
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The song starts once at load and loops for the whole run; nothing here stops it.
            inGameSong = Content.Load<Song>("sound/wishy fishy");
            MediaPlayer.Play(inGameSong);
            MediaPlayer.IsRepeating = true;

            engine.LoadContent();
            // The custom font is set after engine.LoadContent so it replaces whatever the engine
            // loaded.
            SpriteFont numbersFont = engine.game.Content.Load<SpriteFont>("numbersSpriteFont");
            engine.gui.SetCustomFont(numbersFont);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input is read before the engine updates so this frame's events are visible to every
            // renderable's Update.
            input.Update(gameTime);
            engine.Update(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            engine.Draw(gameTime);
            
            base.Draw(gameTime);
        }
    }
}
