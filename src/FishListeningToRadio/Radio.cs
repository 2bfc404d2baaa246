/*
 * Models the radio sprite. Each frame it pulses its draw scale, fades between a gray and a colored
 * texture, places a small collision box under its position, and moves vertically under a
 * three-state machine. A LineNHook attaches it through Hooked, and Update then follows the hook's
 * point until the hook leaves HOOKED_RADIO or Unhook is called. After that the radio falls to a
 * resting height and returns to NORMAL. Draw2D reads the fade percentage and pulse scale that
 * Update computes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Moon_Engine;

namespace FishListeningToRadio
{
    public class Radio : Renderable
    {
        MoonEngine engine;
        Texture2D radio, radio_color;
        public Vector2 pos;
        float zoomPercent;
        float radioPulseRate = 4f;
        float radioPulseSize = 1f;
        float percentColor;
        bool inColor;
        float fallSpeed = 5f;
        /// <summary>
        /// Y value where a fall stops; Reset's start position uses the same 70.
        /// </summary>
        float restingBottom = 70f;
        /// <summary>
        /// Percent per second, so a full fade takes about one second.
        /// </summary>
        float colorizeRate = 100f;
        bool hooked;
        /// <summary>
        /// Vertical gap between the radio and the hook point, captured in Hooked so the radio keeps
        /// that gap while carried.
        /// </summary>
        float hookOffset;
        public float collisionWidth = 20;
        public float collisionHeight = 2;
        public Collision2D collisionBox;

        public LineNHook hookedBy;

        public enum states
        {
            NORMAL,
            HOOKED,
            FALLING
        }

        public states state;

        public Radio(MoonEngine engine)
        {
            this.engine = engine;
            this.distanceFromCamera = 0;
            zoomPercent = 100;
            collisionBox = new Collision2D();
            collisionBox.Width = collisionWidth;
            collisionBox.Height = collisionHeight;
            Reset();
        }

        public void LoadContent(ContentManager content)
        {
            radio = engine.game.Content.Load<Texture2D>("radio");
            radio_color = engine.game.Content.Load<Texture2D>("radio_color");
        }

        public void Reset()
        {
            pos = new Vector2(40, 70);
            state = states.NORMAL;
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float totalTime = (float)gameTime.TotalGameTime.TotalSeconds;

            // Scale swings between 99 and 101 percent (100 ± radioPulseSize), one cycle about
            // every 1.57 s at rate 4.
            zoomPercent = 100 + ((float)Math.Cos(totalTime * radioPulseRate) * radioPulseSize);

            if (inColor && percentColor < 100)
            {
                percentColor += elapsed * colorizeRate;
            }
            else if (!inColor && percentColor > 0)
            {
                percentColor -= elapsed * colorizeRate;
            }

            // Uses the position from before this frame's hook or fall step.
            collisionBox.X = pos.X+1;
            collisionBox.Y = pos.Y+10;

            if (state == states.HOOKED)
            {
                // Reads hookedBy, which Hooked sets together with the HOOKED state.
                if (hookedBy.state == LineNHook.states.HOOKED_RADIO)
                {
                    pos.Y = hookedBy.hookPoint.Y + hookOffset;
                }
                else
                {
                    state = states.FALLING;
                }
            }
            if (state == states.FALLING)
            {
                if (pos.Y < restingBottom)
                {
                    // At 5 units per second, a drop from Y 20 to 70 takes 10 s; reaching or
                    // passing 70 snaps to it and ends the fall.
                    pos.Y += elapsed * fallSpeed;
                }
                else
                {
                    pos.Y = restingBottom;
                    state = states.NORMAL;
                }
            }
            base.Update(gameTime);
        }

        public void SwitchToColor()
        {
            inColor = true;
            // Restarts the fade from fully gray even when already in color.
            percentColor = 0;
        }
        public void SwitchToGray()
        {
            if (inColor)
            {
                inColor = false;
                // Only a colored radio fades back, starting from full color.
                percentColor = 100;
            }
        }

        public void Hooked(LineNHook l)
        {
            state = states.HOOKED;
            hookedBy = l;
            hookOffset = pos.Y - l.hookPoint.Y;
        }

        public void Unhook()
        {
            state = states.FALLING;
            
        }

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The two layers use complementary alpha, so at percentColor 25 the color texture
            // draws at 0.25 and the gray at 0.75.
            Color color = new Color(255, 255, 255, percentColor / 100);
            Color grayColor = new Color(255, 255, 255, 1f - (percentColor / 100));
            engine.gui.image(radio, pos, zoomPercent, grayColor);
            engine.gui.image(radio_color, pos, zoomPercent, color);
        }
    }
}
