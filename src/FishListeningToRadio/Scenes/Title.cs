/*
 * Runs the title screen. The constructor builds the background, radio, fish, title images and menu
 * overlays, and LoadContent loads them. Initialize registers and activates their visuals and marks
 * signed-in gamers as at the menu. Update turns queued input events into moves between the title
 * and instructions pages, a marketplace prompt in trial mode, or the start of the InGame scene.
 * The scene state starts at TITLE, the enum default, and titleImages is kept in step with it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Moon_Engine;



namespace FishListeningToRadio.Scenes
{
    class Title : SceneBase
    {
        Background background;
        Radio radio;
        Fish fish;
        TitleImages titleImages;
        MenuOverlays menuOverlays;
        /// <summary>
        /// Left unset, so the scene begins in TITLE.
        /// </summary>
        states state;

        enum states
        {
            TITLE,
            INSTRUCTIONS,
            CREDITS
        }

        public Title(MoonEngine engine)
        {
            this.engine = engine;
            background = new Background(engine);
            fish = new Fish(engine);
            radio = new Radio(engine);
            titleImages = new TitleImages(engine);
            menuOverlays = new MenuOverlays(engine);
        }

        public override void LoadContent(ContentManager Content)
        {
            background.LoadContent(Content);
            fish.LoadContent(Content);
            radio.LoadContent(Content);
            titleImages.LoadContent(Content);
            menuOverlays.LoadContent(Content);
            menuOverlays.mode = MenuOverlays.modes.TITLE;
        }

        public override void UnloadContent()
        {
            engine.vis.unregister("main menu overlays");
        }

        public override void Initialize()
        {
            // Clears whatever the previous scene left active before this scene's visuals are
            // registered.
            engine.vis.deactivate_all();
            engine.vis.register("title background", background);
            engine.vis.activate("title background");
            engine.vis.register("title radio", radio);
            engine.vis.activate("title radio");
            engine.vis.register("titleImages", titleImages);
            engine.vis.activate("titleImages");
            engine.vis.register("main menu overlays", menuOverlays);
            engine.vis.activate("main menu overlays");

            // Sets the menu presence for each signed-in gamer.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.AtMenu;
            }
        }

        public override void Update(GameTime gameTime)
        {
            FishListeningToRadio game = (FishListeningToRadio)engine.game;

            // Every queued event is checked against each action, so one event can trigger more
            // than one branch.
            foreach (Input.InputEvent ie in game.input.inputEvents)
            {
                if (ie.type == Input.actions.QUIT)
                {
                    switch (state)
                    {
                        case states.TITLE:
                            // On the title page, QUIT shows the overlays; on the instructions page
                            // it hides them and returns to the title with the image clock reset.
                            engine.vis.activate("main menu overlays");
                            break;
                        case states.INSTRUCTIONS:
                            engine.vis.deactivate("main menu overlays");
                            titleImages.state = TitleImages.states.TITLE;
                            titleImages.clock = 0;
                            state = states.TITLE;
                            break;

                    }
                }
                if (ie.type == Input.actions.SELECT_3)
                {
                    switch (state)
                    {
                        case states.TITLE:
                            // Only in trial mode and only while no overlay is showing. A missing
                            // or non-purchasing gamer at the event's player index gets a one-pane
                            // sign-in prompt instead of the marketplace.
                            if (Guide.IsTrialMode && (menuOverlays.state == MenuOverlays.states.NONE))
                            {
                                if (Gamer.SignedInGamers[ie.playerIndex] == null)
                                {
                                    Guide.ShowSignIn(1, false);
                                }
                                else if (!Gamer.SignedInGamers[ie.playerIndex].Privileges.AllowPurchaseContent)
                                {
                                    Guide.ShowSignIn(1, false);
                                }
                                else
                                {
                                    Guide.ShowMarketplace(ie.playerIndex);
                                }
                            }
                            break;
                    }

                }
                if (ie.type == Input.actions.SELECT || ie.type == Input.actions.START)
                {
                    switch (state)
                    {
                        case states.TITLE:
                            // Blocked while the quit overlay is up, so confirming that overlay
                            // does not also leave the title page.
                            if (
                                menuOverlays.state != MenuOverlays.states.SHOW_QUIT)
                            {
                                titleImages.state = TitleImages.states.INSTRUCTIONS;
                                titleImages.clock = 0;
                                state = states.INSTRUCTIONS;
                            }
                            break;
                        case states.INSTRUCTIONS:
                            // Drops the remaining queued events before the new scene takes over;
                            // the return below also stops the loop over the collection just
                            // cleared.
                            game.input.inputEvents.Clear();
                            InGame inGameScene = new InGame(engine);
                            engine.InitializeScene(inGameScene);
                            // The player whose press started the game becomes the active player.
                            inGameScene.ActivatePlayer(ie.playerIndex);
                            // The menu overlays stay registered here; UnloadContent removes them.
                            engine.vis.unregister("title background");
                            engine.vis.unregister("title radio");
                            engine.vis.unregister("titleImages");
                            return;

                    }

                }
            }
            
        }

        public override void Draw(GraphicsDeviceManager graphics, GameTime gameTime)
        {

            graphics.GraphicsDevice.Clear(Color.White);
            
        }
    }
}
