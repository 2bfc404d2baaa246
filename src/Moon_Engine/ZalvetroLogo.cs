/*
 * Shows a logo as two full-screen images, each with its own fade timer: the can alone from the
 * start, and the can with text two seconds later. Both are centred at the largest size that keeps
 * their aspect ratio. Update only advances clock, and Draw2D uses each fade's value at that clock
 * as the image's alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Moon_Engine
{
    class ZalvetroLogo : Renderable
    {
        MoonEngine engine;

        private Texture2D canImage;
        private Texture2D canAndTextImage;

        float clock = 0;

        TimedColorFade fade;
        TimedColorFade fade2;

        /// <summary>
        /// Left at its default of 0, so the first fade begins at clock 0 and the second at 2
        /// seconds.
        /// </summary>
        float fadeInStart;
        float fadeInLength = 2f;
        float hold = 3f;
        float fadeOutLength = .3f;
        public ZalvetroLogo(MoonEngine engine)
        {
            this.engine = engine;
            distanceFromCamera = 0;
            fade = new TimedColorFade(fadeInStart, fadeInLength, hold, fadeOutLength);
            fade2 = new TimedColorFade(fadeInStart + 2f, fadeInLength, hold, fadeOutLength);
        }

        public void LoadContent(ContentManager content)
        {
            canImage = engine.game.Content.Load<Texture2D>("zalvetro/zalvetro can only");
            canAndTextImage = engine.game.Content.Load<Texture2D>("zalvetro/zalvetro full");
        }

        public override void Update(GameTime gameTime)
        {
            float delta = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            clock += delta;
            
            base.Update(gameTime);
        }

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            engine.gui.imageCenterMaxAspect(canImage, new Color(255, 255, 255, (fade.Evaluate(clock))));
            engine.gui.imageCenterMaxAspect(canAndTextImage, new Color(255, 255, 255, (fade2.Evaluate(clock))));
        }
    }
}
