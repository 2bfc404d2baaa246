/*
 * Shows a logo splash screen. The constructor builds the logo, LoadContent loads its assets, and
 * Initialize makes it the only active visual and sets each signed-in gamer's presence to at-menu.
 * Update moves on to a new Title scene once sceneTime passes sceneFinishedTime, or when a QUIT or
 * SELECT input event arrives. Draw only clears the screen to black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Moon_Engine;

namespace FishListeningToRadio.Scenes
{
    class Zalvetro : SceneBase
    {
        private ZalvetroLogo canLogo;
        /// <summary>
        /// Limit compared with sceneTime in Update; the scene moves on to Title once sceneTime is
        /// past it.
        /// </summary>
        private float sceneFinishedTime = 7f;

        public Zalvetro(MoonEngine engine)
        {
            this.engine = engine;
            canLogo = new ZalvetroLogo(engine);
        }

        public override void LoadContent(ContentManager Content)
        {
            canLogo.LoadContent(Content);
        }

        public override void UnloadContent()
        {

        }

        public override void Initialize()
        {
            // Deactivating everything first leaves the logo as the only visual activated here.
            engine.vis.deactivate_all();
            engine.vis.register("canLogo", canLogo);
            engine.vis.activate("canLogo");
            foreach (SignedInGamer sg in Gamer.SignedInGamers)
            {
                sg.Presence.PresenceMode = GamerPresenceMode.AtMenu;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (sceneTime > sceneFinishedTime)
            {
                Title t = new Title(engine);
                engine.InitializeScene(t);
            }

            FishListeningToRadio game = (FishListeningToRadio)engine.game;
            // QUIT and SELECT both end the splash early the same way.
            foreach (Input.InputEvent e in game.input.inputEvents)
            {
                if (e.type == Input.actions.QUIT)
                {
                    Title t = new Title(engine);
                    engine.InitializeScene(t);
                }
                if (e.type == Input.actions.SELECT)
                {
                    Title t = new Title(engine);
                    engine.InitializeScene(t);
                }
            }
        }

        public override void Draw(GraphicsDeviceManager graphics, GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
        }
    }
}
