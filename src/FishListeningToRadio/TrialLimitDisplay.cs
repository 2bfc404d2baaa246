/*
 * A fixed overlay draws one texture, loaded from the "paused" asset, at screen position (30, 30)
 * in plain white on every Draw2D call; Update only defers to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Moon_Engine;




namespace FishListeningToRadio
{
    public class TrialLimitDisplay : Renderable
    {
        MoonEngine engine;
        Texture2D limitReachedImage;
        public Vector2 pos;

        public TrialLimitDisplay(MoonEngine engine)
        {
            this.engine = engine;
            // Draw-order value of -20, distinct from the 0 that StarFish uses.
            distanceFromCamera = -20f;
            pos = new Vector2(30, 30);
        }

        public void LoadContent(ContentManager content)
        {
            limitReachedImage = engine.game.Content.Load<Texture2D>("paused");

        }

        public override void Update( GameTime gameTime)
        {
            base.Update(gameTime);
        }
        public override void Draw2D( SpriteBatch spriteBatch, GameTime gameTime)
        {
            engine.gui.image(limitReachedImage, pos, 100, Color.White);
            
        }





    }
}
