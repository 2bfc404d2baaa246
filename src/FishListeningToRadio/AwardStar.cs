/*
 * Draws a star image at one of four fixed slots chosen by player index, gently pulsing in scale.
 * setPos picks the slot, Update copies that slot into pos and recomputes the zoom from total game
 * time, and Draw2D hands both to the engine's gui. LoadContent must run before the first Draw2D so
 * the texture is set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using Moon_Engine;

namespace FishListeningToRadio
{
    public class AwardStar : Renderable
    {
        MoonEngine engine;

        Texture2D starFish_color;

        float pulseRate = 4;
        float pulseSize = 1;

        float zoomPercent;

        public Vector2 pos;

        int lastIndex = 0;

        /// <summary>
        /// Slot table indexed by currentPositionIndex; it holds four entries, one for each case in
        /// setPos.
        /// </summary>
        List<Vector2> positions;
        int currentPositionIndex;

        public AwardStar(MoonEngine engine)
        {
            this.engine = engine;

            this.distanceFromCamera = -8;
            this.zoomPercent = 100;


            // Reset's position only lasts until the first Update, which overwrites pos from the
            // slot table.
            this.Reset();

            positions = new List<Vector2>();
            positions.Add(new Vector2(15, 5));
            positions.Add(new Vector2(35, 5));
            positions.Add(new Vector2(55, 5));
            positions.Add(new Vector2(72, 5));
        }

        public void setPos(PlayerIndex index)
        {
            // Players One to Four map to slots 0 to 3; until this is called, the index stays 0.
            switch (index)
            {
                case PlayerIndex.One:
                    currentPositionIndex = 0;
                    break;
                case PlayerIndex.Two:
                    currentPositionIndex = 1;
                    break;
                case PlayerIndex.Three:
                    currentPositionIndex = 2;
                    break;
                case PlayerIndex.Four:
                    currentPositionIndex = 3;
                    break;
            }
        }

        public void LoadContent(ContentManager content)
        {
            starFish_color = engine.game.Content.Load<Texture2D>("star_fish_normal_color");
        }

        public void Reset()
        {
            pos = new Vector2(40, 70);
        }
        public override void Update(GameTime gameTime)
        {
            float gameTimeTotal;
            gameTimeTotal = (float)gameTime.TotalGameTime.TotalSeconds;

            pos = positions[currentPositionIndex];

            lastIndex = currentPositionIndex;

            // Zoom swings between 109 and 111 percent, because the cosine of time times 4 is
            // scaled by 1, giving one pulse about every 1.57 seconds.
            zoomPercent = 100 + 10 + (float)Math.Cos(gameTimeTotal * pulseRate) * pulseSize;

            base.Update(gameTime);
        }
        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            engine.gui.image(starFish_color, pos, zoomPercent, Color.White);
        }

    }
}
