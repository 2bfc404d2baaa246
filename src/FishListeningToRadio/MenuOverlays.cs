/*
 * Runs the pause, quit and exit prompts as a small state machine driven by the frame's input
 * events, and pauses the engine while any prompt is up. Update walks game.input.inputEvents in
 * order, changing state per event, then recomputes engine.paused from the resulting state and the
 * system guide. Draw2D shows the image for SHOW_PAUSED, SHOW_QUIT or SHOW_END and nothing
 * otherwise, while mode decides which prompt a QUIT opens.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using Moon_Engine;

namespace FishListeningToRadio
{
    public class MenuOverlays : Renderable
    {
        MoonEngine engine;
        Texture2D pausedImage;
        Texture2D quitImage;
        Texture2D endImage;

        public Vector2 pos;
        /// <summary>
        /// END_REQUESTED is reached only by confirming the quit prompt, and no event handled here
        /// leaves it.
        /// </summary>
        public enum states { NONE, SHOW_PAUSED, SHOW_QUIT, SHOW_END, END_REQUESTED };
        public states state = states.NONE;

        public enum modes { TITLE, INGAME };
        public modes mode = modes.TITLE;

        public MenuOverlays(MoonEngine engine)
        {
            this.canPause = false;

            this.engine = engine;

            this.distanceFromCamera = -20;
            // Top-left position shared by all three prompt images.
            pos = new Vector2(30, 30);

        }

        public void LoadContent(ContentManager content)
        {
            pausedImage = engine.game.Content.Load<Texture2D>("paused");
            quitImage = engine.game.Content.Load<Texture2D>("quit question");
            endImage = engine.game.Content.Load<Texture2D>("end question");
        }

        public override void Update(GameTime gameTime)
        {
            // Events are handled in list order, so two events in one frame can chain, such as QUIT
            // then SELECT in title mode opening and then confirming the exit prompt.
            FishListeningToRadio game = (FishListeningToRadio)engine.game;
            foreach (Input.InputEvent e in game.input.inputEvents)
            {
                if (e.type == Input.actions.PAUSE)
                {
                    switch (state)
                    {
                        // Pause opens only in game; on the title screen it does nothing, and on
                        // any open prompt it closes it.
                        case states.NONE:

                            if(mode == modes.INGAME)
                            {
                                state = states.SHOW_PAUSED;
                            }
                            break;

                        case states.SHOW_PAUSED:
                            state = states.NONE;
                            break;
                        case states.SHOW_QUIT:
                            state = states.NONE;
                            break;
                        case states.SHOW_END:
                            state = states.NONE;
                            break;
                    }
                }
                if (e.type == Input.actions.SELECT)
                {
                    switch (state)
                    {
                        case states.SHOW_PAUSED:
                            state = states.NONE;
                            break;
                        // Confirming quit in game hides the overlay but moves to END_REQUESTED,
                        // while confirming the exit prompt closes the game at once.
                        case states.SHOW_QUIT:
                            state = states.END_REQUESTED;
                            break;
                        case states.SHOW_END:
                            state = states.NONE;
                            engine.game.Exit();
                            break;
                    }
                }
                if (e.type == Input.actions.QUIT)
                {
                    switch (state)
                    {
                        // QUIT opens the exit prompt on the title and the quit prompt in game;
                        // while paused it is ignored.
                        case states.NONE:
                            if(mode == modes.TITLE)
                            {
                                state = states.SHOW_END;
                            } else if(mode == modes.INGAME)
                            {
                                state = states.SHOW_QUIT;
                            }
                            break;

                        case states.SHOW_QUIT:
                            state = states.NONE;
                            break;
                        case states.SHOW_END:
                            state = states.NONE;
                            break;
                    }
                }
                // The other select buttons act as cancel for every prompt.
                if (e.type == Input.actions.SELECT_2 || e.type == Input.actions.SELECT_3 ||
                    e.type == Input.actions.SELECT_4)
                {
                    switch (state)
                    {
                        case states.SHOW_PAUSED:
                            state = states.NONE;
                            break;
                        case states.SHOW_QUIT:
                            state = states.NONE;
                            break;
                        case states.SHOW_END:
                            state = states.NONE;
                            break;
                    }
                }
            }

            // Paused is rebuilt each frame rather than toggled, so it stays true for any state but
            // NONE, END_REQUESTED included, and also while the system guide is open.
            engine.paused = false;
            if(state != states.NONE)
            {
                engine.paused = true;
            }
            if (Guide.IsVisible == true)
            {
                engine.paused = true;
            }

            base.Update(gameTime);
        }

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            switch(state)
            {
                case states.SHOW_PAUSED:
                    engine.gui.image(pausedImage, pos, 100, Color.White);
                    break;
                case states.SHOW_QUIT:
                    engine.gui.image(quitImage, pos, 100, Color.White);
                    break;
                case states.SHOW_END:
                    engine.gui.image(endImage, pos, 100, Color.White);
                    break;
            }
        }

    }
}
