/*
 * Cycles the title-screen images, fading each in through a TimedColorFade, with a button prompt
 * and, in trial mode, a buy image beneath. Update advances three clocks: clock drives the main
 * image's fade and restarts on every swap, switchClock times the swap between TITLE and CREDITS,
 * and buttonClock drives the prompts and is never reset here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Moon_Engine;

namespace FishListeningToRadio
{
    class TitleImages: Renderable
    {
        public enum states { TITLE, INSTRUCTIONS, CREDITS, CREDITS_TRIAL };
        MoonEngine engine;

        Texture2D titleImage;
        Texture2D instructionsImage;
        Texture2D press_a_color;
        Texture2D buy;
        Texture2D credits;

        TimedColorFade fade;
        TimedColorFade fade2;

        public states state;
        
        float fadeInStart = 0;
        float fadeInLength = 2;
        float hold = 6000f;
        float fadeOutLength = 0.3f;
        public float clock;

        float switchClock;
        float switchTitle = 5;
        float buttonClock;

        public TitleImages(MoonEngine engine)
        {
            this.engine = engine;

            this.distanceFromCamera = 0;

            // fade2 is built with the same values as fade, except that its first argument is 2.0
            // larger.
            fade = new TimedColorFade(fadeInStart, fadeInLength, hold, fadeOutLength);
            fade2 = new TimedColorFade(fadeInStart + 2.0f, fadeInLength, hold, fadeOutLength);
        }


        public void LoadContent(ContentManager content)
        {
            titleImage = engine.game.Content.Load<Texture2D>("title");
            instructionsImage = engine.game.Content.Load<Texture2D>("instructions");
            press_a_color = engine.game.Content.Load<Texture2D>("press a color");
            credits = engine.game.Content.Load<Texture2D>("credits");
            buy = engine.game.Content.Load<Texture2D>("buy");
        }

        public override void Update(GameTime gameTime)
        {
            float deltaTime;
            deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            clock += deltaTime;
            buttonClock += deltaTime;
            // switchClock is frozen in INSTRUCTIONS, so that screen stays until state is changed
            // from outside.
            if (state != states.INSTRUCTIONS)
            {
                switchClock += deltaTime;
            }
            // On the first frame where switchClock passes 5, both clocks restart so the next image
            // begins its fade from the start; CREDITS_TRIAL has no case, so it only restarts its
            // clock and stays put.
            if (switchClock > switchTitle)
            {
                switchClock = 0;
                clock = 0;
                switch (state)
                {
                    case states.TITLE:
                        state = states.CREDITS;
                        break;
                    case states.CREDITS:
                        state = states.TITLE;
                        break;
                }
            }
            base.Update(gameTime);
        }


        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // CREDITS_TRIAL draws no main image, only the prompts below.
            switch(state)
            {
                case states.TITLE:
                    engine.gui.image(titleImage, new Vector2(35, 30), 100, new Color(255, 255, 255, fade.Evaluate(clock)));
                    break;
                case states.INSTRUCTIONS:
                    engine.gui.image(instructionsImage, new Vector2(0, 0), 100, new Color(255, 255, 255, fade.Evaluate(clock)));
                    break;
                case states.CREDITS:
                    engine.gui.image(credits, new Vector2(29, 25), 100, new Color(255, 255, 255, fade.Evaluate(clock)));
                    break;
            }
            
            engine.gui.image(press_a_color, new Vector2(70, 70), 100,
                new Color(255, 255, 255, fade2.Evaluate(buttonClock)));
            // buy shares fade2 and buttonClock with the prompt, so the two appear together.
            if (engine.isTrial)
            {
                engine.gui.image(buy, new Vector2(14, 70), 100,
                    new Color(255, 255, 255, fade2.Evaluate(buttonClock)));
            }
        }

    }
}
