/*
 * Keeps one player's score for the current round and across rounds, and draws it through the
 * engine's gui helpers. Increment adds points to both the round amount and the running total, and
 * caps both at trialScoreLimit in trial mode. NewRound resets only the round figures. Draw2D shows
 * the live amount while PLAYING, and a box with worm count, starfish count, amount and total in
 * FINAL_SCORE. LoadContent must run before drawing, because it loads the textures and switches the
 * shared gui font to the number font.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Moon_Engine;

namespace FishListeningToRadio
{
    public class Score : Renderable
    {
        // <game logic>
        private MoonEngine engine;

        private Texture2D score;
        private Texture2D finalScoreBox;
        private Texture2D trialLimitImage;
        private Vector2 pos;

        /// <summary>
        /// This caps both amount and total while engine.isTrial is set. When amount reaches it
        /// exactly, Draw2D shows trialLimitImage instead of the number.
        /// </summary>
        private int trialScoreLimit = 500;

        public int amount=0;

        public int total = 0;

        public int starFishCount = 0;

        public int wormCount = 0;

        public PlayerIndex playerIndex = PlayerIndex.One;
        /// <summary>
        /// One anchor per PlayerIndex, indexed by its int value (One is 0, Four is 3), in percent
        /// of the viewport as guiTools.relativePosition reads them. Example: player Three draws at
        /// 50% across and 14% down.
        /// </summary>
        List<Vector2> positions;

        SpriteFont numberFont;

        public Score(MoonEngine engine)
        {

            this.engine = engine;

            this.distanceFromCamera = -9.0f;

            positions = new List<Vector2>();
            positions.Add(new Vector2(10, 14));
            positions.Add(new Vector2(30, 14));
            positions.Add(new Vector2(50, 14));
            positions.Add(new Vector2(70, 14));
        }

        // </game logic>

        public void LoadContent(ContentManager content)
        {
            this.score = this.engine.game.Content.Load<Texture2D>("score");
            numberFont = this.engine.game.Content.Load<SpriteFont>("numbersSpriteFont");
            finalScoreBox = this.engine.game.Content.Load<Texture2D>("final score box");
            trialLimitImage = this.engine.game.Content.Load<Texture2D>("trial limit");
            // This sets the font for every later gui.text call engine-wide, not just for this
            // score, until UseDefaultFont is called.
            this.engine.gui.SetCustomFont(numberFont);
        }

        /// <summary>
        /// total is not reset here, so it accumulates across all rounds.
        /// </summary>
        public void NewRound()
        {
            this.amount = 0;
            this.wormCount = 0;
            this.starFishCount = 0;

            state = states.PLAYING;
        }

        public void ShowWhereObtained(int points, Vector2 pos)
        {
            // Example: 10 becomes "+10" and then "+!*". It shows for one second, plus the splash's
            // fade in and fade out.
            string input = "+" + points.ToString();
            this.engine.gui.TextSplash(this.engine.gui.ConvertCustomNumberFont(input), 1.0f, pos, 100.0f, Color.Black);
        }

        public void Increment(int points)
        {
            this.amount += points;
            this.total += points;

            if (engine.isTrial)
            {
                // In trial the clamp also floors at 0, so negative points can't push either value
                // below zero; outside trial neither value is bounded. Example: amount 480 plus 50
                // gives 530, clamped to 500.
                this.amount = (int)MathHelper.Clamp(this.amount, 0, trialScoreLimit);
                this.total = (int)MathHelper.Clamp(this.total, 0, trialScoreLimit);
            }
        }




        public enum states
        {
            PLAYING,
            FINAL_SCORE
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

        }
        /// <summary>
        /// Defaults to PLAYING, the first enum value, until NewRound or another caller sets it.
        /// </summary>
        public states state;

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (state == states.PLAYING)
            {
                // Only equality is tested; in trial, Increment's clamp keeps amount from passing
                // the limit.
                if (engine.isTrial && amount == trialScoreLimit)
                {
                    this.engine.gui.image(trialLimitImage, new Vector2(positions[(int)playerIndex].X, positions[(int)playerIndex].Y), 120.0f, Color.White);

                }
                else
                {
                    this.engine.gui.text(this.engine.gui.ConvertCustomNumberFont(this.amount.ToString()), new Vector2(positions[(int)playerIndex].X, positions[(int)playerIndex].Y), 100.0f, Color.White);
                }
            }

            else if (state == states.FINAL_SCORE)
            {
                this.engine.gui.image(finalScoreBox, new Vector2(positions[(int)playerIndex].X, positions[(int)playerIndex].Y), 90, Color.White);

                // Offsets are in percent of the viewport, the same units as positions, and the
                // four figures stack downward from the box's top-left.
                this.engine.gui.text(this.engine.gui.ConvertCustomNumberFont(wormCount.ToString()), new Vector2(positions[(int)playerIndex].X + 12, positions[(int)playerIndex].Y + 11), 100, Color.White);

                this.engine.gui.text(this.engine.gui.ConvertCustomNumberFont(starFishCount.ToString()), new Vector2(positions[(int)playerIndex].X + 12, positions[(int)playerIndex].Y + 22), 100, Color.White);

                this.engine.gui.text(this.engine.gui.ConvertCustomNumberFont(amount.ToString()), new Vector2(positions[(int)playerIndex].X + 5, positions[(int)playerIndex].Y + 40), 100, Color.White);

                this.engine.gui.text(this.engine.gui.ConvertCustomNumberFont(total.ToString()), new Vector2(positions[(int)playerIndex].X + 5, positions[(int)playerIndex].Y + 55), 100, Color.White);
            }

        }







    }
}
