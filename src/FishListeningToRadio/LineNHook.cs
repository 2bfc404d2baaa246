/*
 * Draws a fishing line and hook that sinks in from above the screen and climbs back out. It can
 * carry the radio or a caught fish, and it fades its worm between gray and colour. The scene
 * creates it, sets bottom, calls LoadContent and then AddToVis. From then on Update moves it
 * according to state and rebuilds hookPoint and collisionBox from pos. Once the line rises past Y
 * -140 it becomes DONE and takes itself out of the visual manager. The scene reads collisionBox,
 * state and hasWorm each frame and drives the line through HookedRadio, UnhookRadio, WormEaten and
 * the colour switches.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Moon_Engine;
using System.Diagnostics;

namespace FishListeningToRadio
{
    public class LineNHook : Renderable
    {
        /// <summary>
        /// Update moves the hook only in SINKING, RETURNING and the two HOOKED states; in any other
        /// state it stays where it is.
        /// </summary>
        public enum states { SINKING, WAITING, RETURNING, CUT, DONE, HOOKED_SOMETHING, HOOKED_RADIO, RELEASED_RADIO};

        /// <summary>
        /// Speeds are in units per second and are multiplied by the frame's elapsed seconds: at
        /// speedDown 15, a hook starting at Y -100 reaches a bottom of -10 in six seconds.
        /// </summary>
        public float speedDown = 15;
        public float speedUp = 30;
        public float speedUpWithRadio = 10;

        private MoonEngine engine;
        private Texture2D hook;
        private Texture2D worm;
        private Texture2D worm_color;

        /// <summary>
        /// Top-left of the hook sprite; the worm and the collision box hang 86 to 86.5 units below
        /// it.
        /// </summary>
        private Vector2 pos;
        /// <summary>
        /// Depth at which sinking stops and the line turns back; the scene sets it to a value from
        /// -19 to 0.
        /// </summary>
        public float bottom;
        private float clock;
        public states state;
        string uniqueName;

        public Collision2D collisionBox;

        public float collisionWidth = 2;
        public float collisionHeight = 6;
        public bool hasWorm = true;

        /// <summary>
        /// Colour blend from 0 (gray) to 100 (full colour), moved toward the inColor target at
        /// colorizeRate per second, so a full fade takes one second.
        /// </summary>
        public float percentColor = 0;
        public bool inColor = false;
        private float colorizeRate = 100;

        public Random random = new Random();

        public Vector2 hookPoint;

        /// <summary>
        /// Seconds left before a hooked line gives up and switches to RETURNING; zero means no
        /// countdown is running.
        /// </summary>
        private float unhookTimer=0;
        private float unhookSeconds=10;

        public LineNHook(MoonEngine engine)
        {
            this.engine = engine;
            distanceFromCamera = 0;
            // Starts above the top edge at a random X from 10 to 89, since Random.Next excludes
            // its upper bound.
            pos = new Vector2(random.Next(10, 90), -100);
            state = states.SINKING;
            // The timestamp gives each line its own name, because the visual manager refuses a
            // second register under a name it already holds.
            uniqueName = "LineNHook " + Stopwatch.GetTimestamp();
            collisionBox = new Collision2D();
            hookPoint = new Vector2(0,0);
        }

        public void LoadContent(ContentManager content)
        {
            hook = engine.game.Content.Load<Texture2D>("hook2");
            worm = engine.game.Content.Load<Texture2D>("worm1");
            worm_color = engine.game.Content.Load<Texture2D>("worm1_color");
        }

        public override void Update(GameTime gameTime)
        {
            float delta = (float)(gameTime.ElapsedGameTime.TotalSeconds);
            
            clock += delta;
            switch (state)
            {
                case states.SINKING:
                    pos.Y += speedDown * delta;
                    break;

                case states.RETURNING:
                    pos.Y -= speedUp * delta;
                    if (pos.Y <= -140)
                    {
                        state = states.DONE;
                    }
                    break;

                case states.DONE:
                    // Called on every Update while DONE; once the manager has dropped the name,
                    // the calls change nothing.
                    RemoveFromVis();
                    break;
            }
            // While hooked, a running unhook timer makes the line climb at full speed and turn to
            // RETURNING when the timer reaches zero; with no timer running, a line carrying the
            // radio climbs at the slower radio speed.
            if (state == states.HOOKED_RADIO || state == states.HOOKED_SOMETHING)
            {
                if (unhookTimer > 0)
                {
                    unhookTimer -= delta;
                    // The clamp stops the timer at exactly 0, so the equality test below fires
                    // instead of the timer stepping past zero into negatives.
                    unhookTimer = MathHelper.Clamp(unhookTimer, 0, unhookSeconds);
                    if (unhookTimer == 0)
                    {
                        state = states.RETURNING;
                    }
                    pos.Y -= speedUp * delta;
                }
                else
                {
                    if (state == states.HOOKED_RADIO)
                    {
                        pos.Y -= speedUpWithRadio * delta;
                    }
                    else
                    {
                        pos.Y -= speedUp * delta;
                    }
                }
                if (pos.Y <= -140)
                {
                    state = states.DONE;
                }
            }
            // Checked in every state, so reaching bottom always sends the line back up.
            if (pos.Y >= bottom)
            {
                state = states.RETURNING;
            }
            hookPoint.X = pos.X + .5f;
            hookPoint.Y = pos.Y + 86.5f;

            collisionBox.X = pos.X;
            collisionBox.Y = pos.Y + 86;

            collisionBox.Width = collisionWidth;
            collisionBox.Height = collisionHeight;
            // At 60 fps a delta of about 0.0167 moves percentColor by about 1.67 per frame, so it
            // reaches 100 after roughly 60 frames.
            if (inColor && percentColor < 100)
            {
                percentColor += delta * colorizeRate;
            }
            else if (!inColor && percentColor > 0)
            {
               percentColor -= delta * colorizeRate; 
            }

            
            base.Update(gameTime);
        }

        public void WormEaten()
        {
            hasWorm = false;
        }

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Worm crossfade: the colour sprite gets alpha percentColor/100 and the gray sprite
            // gets the rest, so at 25 the gray worm draws at 0.75 and the colour worm at 0.25.
            Color color = new Color(255, 255, 255, (percentColor / 100));
            Color grayColor = new Color(255, 255, 255, 1-(percentColor / 100));
            engine.gui.image(hook, pos, 100, Color.White);
            if (hasWorm)
            {
                engine.gui.image(worm, hookPoint, 100, grayColor);
                engine.gui.image(worm_color, hookPoint, 100, color);
            }
            
        }

        public void HookedRadio()
        {
            // Zeroing the timer makes Update lift the line at the slower speedUpWithRadio.
            unhookTimer = 0;
            state = states.HOOKED_RADIO;
        }
        public void UnhookRadio()
        {
            // The state stays HOOKED_RADIO, so the line climbs at full speed for up to
            // unhookSeconds and then turns to RETURNING.
            unhookTimer = unhookSeconds;
        }

        public void Unhook()
        {
            unhookTimer = unhookSeconds;
        }

        public void SwitchToColor()
        {
            inColor = true;
            // Restarting from 0 makes the fade in Update run from gray all the way to colour.
            percentColor = 0;
        }

        public void SwitchToGray()
        {
            inColor = false;
            percentColor = 100;
        }

        public void AddToVis()
        {
            // Register must come before activate, because activate looks the name up in the
            // manager's table.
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
