/*
 * A starfish sprite walks across the screen, flees to the nearer edge when bonked, and then takes
 * itself out of the engine's visual registry. Update moves it by state and direction, refreshes
 * its collision box, and fades percentColor toward full color or none. Draw2D layers a gray
 * texture and a colored one whose alphas sum to one. AddToVis registers and activates it in
 * engine.vis under uniqueName, and the DONE state undoes that through RemoveFromVis.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Moon_Engine;




namespace FishListeningToRadio
{
    public class StarFish : Renderable
    {

        MoonEngine engine;

        Texture2D normal_texture;
        Texture2D normal_texture_color;
        Texture2D surprised_texture;
        Texture2D surprised_texture_color;
        Vector2 pos;
        public Vector2 collisionPos;
        float clock;
    
        private enum directions
        {
            GOING_RIGHT,
            GOING_LEFT

        }

        public enum states
        {
            WALKING,
            SURPRISED,
            DONE
        }
        public states state;
        private directions direction = directions.GOING_LEFT;
        public float speedAcross = 30;
        public float speedAway = 40;
        public float collisionWidth = 5;
        public float collisionHeight = 5;
        string uniqueName;

        public float percentColor;
        private float colorizeRate=100;
        public bool inColor;
        public Collision2D collisionBox;

        public StarFish(MoonEngine engine)
        {
            this.engine = engine;
            distanceFromCamera = 0;
            // Next(0, 2) returns 0 or 1, so about half the starfish start at X 100 walking left
            // and the rest at X -5 walking right.
            pos = new Vector2(100, 80);
            if (engine.random.Next(0, 2) == 1)
            {
                direction = directions.GOING_RIGHT;
                pos = new Vector2( -5, 80);
            }
            collisionPos = new Vector2(pos.X, pos.Y);
            state = states.WALKING;

            // Registry key, made distinct per instance from the high-resolution timestamp taken at
            // construction.
            uniqueName = "StarFish " + Stopwatch.GetTimestamp().ToString();
            collisionBox = new Collision2D();
        }

        public void LoadContent(ContentManager content){
            normal_texture = engine.game.Content.Load<Texture2D>("star_fish_normal");
            normal_texture_color = engine.game.Content.Load<Texture2D>("star_fish_normal_color");


            surprised_texture = engine.game.Content.Load<Texture2D>("star_fish_surprised");
            surprised_texture_color = engine.game.Content.Load<Texture2D>("star_fish_surprised_color");


        }

        public override void Update( GameTime gameTime) {

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            clock += elapsed;

            switch (state)
            {
                case states.WALKING:
                    if (direction == directions.GOING_RIGHT)
                    {
                        pos.X += speedAcross * elapsed;
                    }
                    else
                    {
                        pos.X -= speedAcross * elapsed;
                    }

                break;
                // When surprised, GOING_RIGHT lowers X and GOING_LEFT raises it, so the starfish
                // runs the way Bonked chose; it switches to DONE once X passes -10 or 110.
                case states.SURPRISED:
                    if (direction == directions.GOING_RIGHT)
                    {
                        pos.X -= speedAway * elapsed;

                        if (pos.X <= -10)
                        {
                            state = states.DONE;
                        }

                    }
                    else
                    {
                        pos.X += speedAway * elapsed;
                        if (pos.X >= 110)
                        {
                            state = states.DONE;
                        }
                    }
                    break;
                case states.DONE:
                    // Leaving the registry here ends the starfish, and Draw2D draws nothing in
                    // this state.
                    RemoveFromVis();
                break;
            }

            collisionBox.X = pos.X;
            collisionBox.Y = pos.Y;
            // The box is a fixed 8 by 15 anchored at pos, refreshed after movement in every state.
            collisionBox.Width = 8;
            collisionBox.Height = 15;
            collisionPos.X = pos.X;
            collisionPos.Y = pos.Y;

            // Fades at colorizeRate, 100 percent per second, so a full change takes about one
            // second; the bound is checked before the step, so the value can end slightly past it,
            // e.g. 99 plus 100 times 0.016 gives 100.6.
            if (inColor && percentColor < 100)
            {
                percentColor += colorizeRate * elapsed;
            }
            else if (!inColor && percentColor > 0)
            {
                percentColor -= colorizeRate * elapsed;
            }


            base.Update(gameTime);

        }

        /// <summary>
        /// Restarts the fade from fully gray even if a fade was partway, then Update raises
        /// percentColor toward 100.
        /// </summary>
        public void SwitchToColor()
        {
            inColor = true;
            percentColor = 0;
        }
        /// <summary>
        /// Restarts from fully colored, then Update lowers percentColor toward 0.
        /// </summary>
        public void SwitchToGray()
        {
            inColor = false;
            percentColor = 100;
        }

        public override void Draw2D( SpriteBatch spriteBatch, GameTime gameTime){
            // The Color float constructor wants alpha between 0 and 1, so the percentage is
            // divided by 100; at 30 percent, color has alpha 0.3 and grayColor 0.7.
            Color color = new Color(255, 255, 255, percentColor / 100);
            Color grayColor = new Color(255, 255, 255, 1-(percentColor / 100));
            // The gray texture is drawn first and the colored one over it at the same spot, so the
            // two alphas crossfade.
            switch (state)
            {
                case states.WALKING:
                    engine.gui.image(normal_texture, pos, 100, grayColor);
                    engine.gui.image(normal_texture_color, pos, 100, color);
                    break;
                case states.SURPRISED:
                    engine.gui.image(surprised_texture, pos, 100, grayColor);
                    engine.gui.image(surprised_texture_color, pos, 100, color);
                    break;
                
            }



            



        }

        /// <summary>
        /// Picks the nearer edge: at X 70 direction becomes GOING_LEFT, X rises by speedAway 40 per
        /// second and reaches 110 in one second; at X 20 it stays GOING_RIGHT, X falls and reaches
        /// -10 in 0.75 seconds.
        /// </summary>
        public void Bonked()
        {
            state = states.SURPRISED;
            direction = directions.GOING_RIGHT;
            if (pos.X > 50)
            {
                direction = directions.GOING_LEFT;
            }
        }



        public void AddToVis()
        {
            // Registers and then activates under uniqueName; RemoveFromVis does the same two steps
            // in reverse order.
            engine.vis.register(uniqueName, this);
            engine.vis.activate(uniqueName);
        }

        public void RemoveFromVis()
        {
            engine.vis.deactivate(uniqueName);
            engine.vis.unregister(uniqueName);
        }


    }
}
