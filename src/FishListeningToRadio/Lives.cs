/*
 * Draws one player's lives indicator in the HUD row. While the player is in a game it shows a 3, 2
 * or 1 life image chosen from count; while not playing it shows a "press a" prompt. As with the
 * fish, each image is a gray texture and a color texture drawn at one spot with complementary
 * alphas. SwitchToColor and SwitchToGray start a fade, which Update advances by colorizeRate per
 * second. playerIndex picks the slot in positions.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Moon_Engine;

namespace FishListeningToRadio
{
    public class Lives: Renderable
    {
        private MoonEngine engine;

        private Texture2D lives;
        private Texture2D lives3;
        private Texture2D lives2;
        private Texture2D lives1;

        private Texture2D lives3_color;
        private Texture2D lives2_color;
        private Texture2D lives1_color;

        private Texture2D currentLifeIndicator;
        private Texture2D currentLifeIndicator_color;

        private Texture2D press_a;
        private Texture2D press_a_color;

        /// <summary>
        /// One slot per player, spaced 20 units apart along X and indexed by playerIndex.
        /// </summary>
        List<Vector2> positions;

        float percentColor;
        bool inColor;

        private float colorizeRate = 100f;

        /// <summary>
        /// Decrement keeps this within 0 to 3; Reset restores it to 3.
        /// </summary>
        public int count = 3;

        /// <summary>
        /// Draw2D uses this to choose between the life image and the press-a prompt.
        /// </summary>
        public bool  isPlaying;
        public PlayerIndex playerIndex;
      

        public Lives(MoonEngine engine)
        {
            // fix positioning so that it doesn't render in weird ways
            distanceFromCamera = 0;

            this.engine = engine;

            positions = new List<Vector2>();
            positions.Add(new Vector2(10, 8));
            positions.Add(new Vector2(30, 8));
            positions.Add(new Vector2(50, 8));
            positions.Add(new Vector2(70, 8));
        }

        public void LoadContent(ContentManager content)
        {
            // unique
            lives = engine.game.Content.Load<Texture2D>("lives");

            // in-game
            lives3 = engine.game.Content.Load<Texture2D>("3lives");
            lives2 = engine.game.Content.Load<Texture2D>("2lives");
            lives1 = engine.game.Content.Load<Texture2D>("1life");

            // in-game color
            lives3_color = engine.game.Content.Load<Texture2D>("3lives_color");
            lives2_color = engine.game.Content.Load<Texture2D>("2lives_color");
            lives1_color = engine.game.Content.Load<Texture2D>("1life_color");

            // end-game
            press_a = engine.game.Content.Load<Texture2D>("press a");
            press_a_color = engine.game.Content.Load<Texture2D>("press a color");


            currentLifeIndicator = lives3;
            currentLifeIndicator_color = lives3;

        }

        /// <summary>
        /// Returns to three lives, fully gray, with no fade in progress.
        /// </summary>
        public void Reset()
        {
            count = 3;
            inColor = false;
            percentColor = 0;
        }

        /// <summary>
        /// Stays at 0 once the lives are gone; for example, 0 - 1 gives -1, which clamps back to 0.
        /// </summary>
        public void Decrement()
        {
            count--;
            count = (int)MathHelper.Clamp(count, 0, 3);
        }
        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A count of 0 hits the default case and keeps the last textures, but Draw2D draws
            // nothing for a playing player with no lives.
            switch (count)
            {
                case 1: currentLifeIndicator = lives1; currentLifeIndicator_color = lives1_color; break;
                case 2: currentLifeIndicator = lives2; currentLifeIndicator_color = lives2_color; break;
                case 3: currentLifeIndicator = lives3; currentLifeIndicator_color = lives3_color; break;
                default: break;
            }

            // color truth table
            if (inColor && percentColor < 100) // when turned on
            {
                percentColor += elapsedTime * colorizeRate;
            }
            else if (!inColor && percentColor > 0) // when turned off
            {
                percentColor -= elapsedTime * colorizeRate;
            }
            base.Update(gameTime);
        }

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // color carries percentColor / 100 and goes to the _color textures. grayColor carries
            // the remainder for the plain ones.
            Color color = new Color(255, 255, 255, percentColor / 100);
            Color grayColor = new Color(255, 255, 255, (1 - percentColor / 100));

            // A player who is playing with a count of 0 matches neither branch, so nothing is
            // drawn.
            if(isPlaying && count > 0)
            {
                engine.gui.image(currentLifeIndicator, new Vector2(positions[((int)playerIndex)].X, positions[((int)playerIndex)].Y),100, grayColor);
                engine.gui.image(currentLifeIndicator_color, new Vector2(positions[((int)playerIndex)].X, positions[((int)playerIndex)].Y), 100, color);
            }
            else if(!isPlaying)
            {
                engine.gui.image(press_a, new Vector2(positions[((int)playerIndex)].X, positions[((int)playerIndex)].Y),100, grayColor);
                engine.gui.image(press_a_color, new Vector2(positions[((int)playerIndex)].X, positions[((int)playerIndex)].Y),100, color);
            }
        }

        /// <summary>
        /// Unlike the Fish version, both switches here restart the fade unconditionally.
        /// </summary>
        public void SwitchToColor()
        {
            inColor = true;
            percentColor = 0;
        }

        public void SwitchToGray()
        {
            inColor = false;
            percentColor = 100;
        }

    }

}
