using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;




namespace Moon_Engine
{
    ///<summary>
    ///this is a big pile of stuff all in one place. it is in charge of most of the stuff
    ///</summary>
    public class MoonEngine
    {
        public Game game;
        public GraphicsDeviceManager graphicsDeviceManager;
        public VisualElementManager vis;
        public guiTools gui;
        public SpriteBatch spriteBatch;
        public Camera camera;
        public SceneBase currentScene;
        public bool paused=false;
        public bool isTrial = false;


        public Random random = new Random();

        
        public MoonEngine(Game game)
        {
            
            this.game = game;

            vis = new VisualElementManager( this );
            gui = new guiTools(this);
            camera = new Camera(this);
         
            // Checked again on each Update, since trial status can change while the game runs.
            if (Guide.IsTrialMode)
            {
                isTrial = true;
            }
        }

        ///<summary>
        ///setups it so that right now the game will be loading on the Xbox
        ///</summary>   
        public GraphicsDeviceManager CreateGraphicsDeviceManager()
        {
            MyGraphicsDeviceManager myGraphicsDeviceManager = new MyGraphicsDeviceManager(game);
            graphicsDeviceManager = myGraphicsDeviceManager;

            myGraphicsDeviceManager.SetBestAvailableForXBOX();
            return graphicsDeviceManager;
        }

        ///<summary>
        ///setups the game to run in some form after loading
        ///</summary>
        public void Initialize()
        {


            
        }


        ///Loads the content of the game like calling graphics from the hardrive etc
        public void LoadContent()
        {
            // The sprite batch needs the graphics device, so this has to run after the device
            // exists.
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            // gui needs the batch before its own LoadContent.
            gui.SetSpriteBatch(spriteBatch);
            gui.LoadContent();

            


        }
        ///<summary>
        ///calls the update function of the current scene and it will update all renderables in the renderable manager
        ///</summary>
        public void Update(GameTime gameTime)
        {
            if (Guide.IsTrialMode)
            {
                isTrial = true;
            }
            else
            {
                isTrial = false;
            }
            
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Scene time moves forward before the scene updates, so the scene sees the time
            // including this frame.
            currentScene.sceneTime += elapsed;

            // currentScene must already be set by InitializeScene before the first Update or Draw.
            currentScene.Update(gameTime);
            vis.Update( gameTime);
        }
        ///<summary>
        ///calls the draw funciton of the current scene and will draw all renderables in the renderables manager
        ///</summary>
        public void Draw(GameTime gameTime)
        {
            
            // The scene draws first, so managed renderables appear on top of it.
            currentScene.Draw(graphicsDeviceManager, gameTime);

            vis.Draw(spriteBatch, gameTime);

        }

        ///loads the given scene and unloads the thing that is current running
        public void InitializeScene(SceneBase scene)
        {
            // The new scene is made current and loaded before the old one unloads, so the old one
            // is kept in memory until the new one is ready.
            SceneBase old = currentScene;
            currentScene = scene;
            scene.Initialize();
            scene.LoadContent(game.Content);

            if (old != null)
            {
                old.UnloadContent();
            }
        }


        

    }




}
