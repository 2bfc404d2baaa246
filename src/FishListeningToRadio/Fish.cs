/*
 * Drives one player-controlled fish. Input adds thrust through Move, and Update steps the Movement
 * physics, picks a facing from horizontal velocity and rebuilds the collision box. Update then
 * runs a small state machine that chooses the pose texture and overrides the position while
 * hooked, dead or showing the final score. Outside events change the state: EatWorm starts a timed
 * happy phase, and Hooked attaches the fish to a LineNHook unless the spawn grace period is still
 * running. Each draw layers a gray texture and a color texture at complementary alphas, so
 * SwitchToColor and SwitchToGray crossfade between them over several frames. LoadContent and Reset
 * both read playerIndex, so it needs to be set before those calls to get that player's assets and
 * spawn point.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Moon_Engine;

namespace FishListeningToRadio
{
    public class Fish : Renderable
    {
        private MoonEngine engine;

        #region Textures
        Texture2D fish_normal;
        Texture2D fish_happy;
        Texture2D fish_sad;
        Texture2D fish_normal_color;
        Texture2D fish_happy_color;
        Texture2D fish_sad_color;
        Texture2D fish_current;
        Texture2D fish_current_color;
        #endregion

        #region Physics/Collisions

        /// <summary>
        /// Physics state for the fish. Move adds to its thrust, and Update zeroes the thrust after
        /// each physics step.
        /// </summary>
        public Movement movement;

        /// <summary>
        /// Rebuilt in Update at 12 on X from position when facing right, or at position when facing
        /// left, and 7 on Y from position in both cases.
        /// </summary>
        public Vector2 collisionPos; // collision box dot, not to be confused with position
        /// <summary>
        /// Rebuilt every Update from position, facing and the 5 by 8 size held in collisionWidth
        /// and collisionHeight.
        /// </summary>
        public Collision2D collisionBox;
        public float collisionWidth = 5f;
        public float collisionHeight = 8f;

        #endregion

        #region Game Play
        /// <summary>
        /// LOSING_RADIO and HAPPY have no case in Update, so a fish in either state keeps whatever
        /// textures it last had.
        /// </summary>
        public enum states { NORMAL, EATING, HOOKED, LOSING_RADIO, HAPPY, DEAD, FINAL_SCORE}

        private float biteClock; // duration of eating
        public LineNHook hookedOn;
        /// <summary>
        /// Ranges from 0 (fully gray) to 100 (fully colored). Update moves it toward the target and
        /// does not clamp it, so it can pass either end by one step.
        /// </summary>
        float percentColor;
        bool inColor;

        /// <summary>
        /// Seconds left of spawn protection. Reset sets it to gracePeriod and Update counts it
        /// down; while it is above zero, Hooked refuses the hook and Draw2D halves the alpha.
        /// </summary>
        private float graceClock;

        #endregion

        #region Properties

        public states state;
        public PlayerIndex playerIndex;

        public Vector3 minimumPositions = Vector3.Zero;
        public Vector3 maximumPositions = Vector3.Zero;

        /// <summary>
        /// Both lists are indexed by playerIndex, where PlayerIndex.One through Four map to 0
        /// through 3, so each list holds one entry per player.
        /// </summary>
        List<Vector2> finalPositions;
        List<Vector2> spawnPositions;
        #endregion

        #region Values

        /// <summary>
        /// Scales Move input into thrust, so an input of 1 adds 100 thrust for that frame.
        /// </summary>
        private float speed = 100f; // units per second


        private int bitesWhileEating = 1;
        private float biteDuration = 0.3f; // how long the fish stays happy, also the amount of total RADIO the fish gets in a bite

        /// <summary>
        /// percentColor moves by elapsedTime * 100. At 60 frames per second that is about 1.67 per
        /// frame, so a full fade from 0 to 100 takes about one second.
        /// </summary>
        private float colorizeRate = 100f; // speed of colorize, 100 would be instant colorization, where as 1 would be very slow

        /// <summary>
        /// Kept as is when horizontal velocity is exactly zero, so a stopped fish keeps facing its
        /// last direction.
        /// </summary>
        private bool facingRight = true;

        private float gracePeriod = 2f;
        #endregion

        #region Constructor

        /// <summary>
        /// Fish Constructor
        /// </summary>
        public Fish(MoonEngine engine)
        {
            this.engine = engine;

            // fix positioning
            this.distanceFromCamera = -10f;

            // start in a normal state
            this.state = states.NORMAL;

            // Update resets minimumPositions to this same (1, 20, 0) every frame before any
            // state-specific widening.
            movement = new Movement();
            movement.minimumPositions = new Vector3(1, 20, 0);
            movement.maximumPositions = new Vector3(85, 80, 0);
            movement.drag = new Vector3(20, 30, 0);
            movement.mass = 0.1f;

            collisionPos = new Vector2(movement.position.X, movement.position.Y);
            collisionBox = new Collision2D();



            finalPositions = new List<Vector2>();
            finalPositions.Add(new Vector2(15, 14));
            finalPositions.Add(new Vector2(35, 14));
            finalPositions.Add(new Vector2(55, 14));
            finalPositions.Add(new Vector2(76, 11));

            spawnPositions = new List<Vector2>();
            spawnPositions.Add(new Vector2(15, 50));
            spawnPositions.Add(new Vector2(35, 50));
            spawnPositions.Add(new Vector2(55, 50));
            spawnPositions.Add(new Vector2(76, 50));

            // The constructor runs Reset while playerIndex still holds its default,
            // PlayerIndex.One, so this first spawn uses index 0.
            Reset();
        }
        #endregion

        /// <summary>
        /// Clears the hook, returns to NORMAL, moves the fish to this player's spawn point and
        /// restarts the grace period.
        /// </summary>
        public void Reset()
        {
            hookedOn = null;

            state = states.NORMAL;
            // For example, PlayerIndex.Two gives index 1 and a spawn point of (35, 50).
            movement.position = new Vector3(spawnPositions[(int)playerIndex].X, spawnPositions[(int)playerIndex].Y, 0);

            graceClock = gracePeriod;
        }
        #region Methods

        /// <summary>
        /// Each player has a 1-based asset folder, so PlayerIndex.Three loads "fish 3/normal",
        /// "fish 3/normal color" and so on.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            fish_normal = engine.game.Content.Load<Texture2D>("fish "+((int)playerIndex+1).ToString()+"/normal");
            fish_happy = engine.game.Content.Load<Texture2D>("fish " + ((int)playerIndex + 1).ToString() + "/happy");
            fish_sad = engine.game.Content.Load<Texture2D>("fish " + ((int)playerIndex + 1).ToString() + "/sad");

            fish_normal_color = engine.game.Content.Load<Texture2D>("fish " + ((int)playerIndex + 1).ToString() + "/normal color");
            fish_happy_color = engine.game.Content.Load<Texture2D>("fish " + ((int)playerIndex + 1).ToString() + "/happy color");
            fish_sad_color = engine.game.Content.Load<Texture2D>("fish " + ((int)playerIndex + 1).ToString() + "/sad color");

            fish_current = fish_normal;
            fish_current_color = fish_normal_color;
        }
        /// <summary>
        /// Input adds to the thrust for the current frame only, because Update clears the thrust
        /// after the physics step. Move therefore has to be called, before Update, on every frame
        /// the input is held. Input is ignored while hooked.
        /// </summary>
        public void Move(Vector2 amount)
        {
            if (state != states.HOOKED)
            {
                movement.thrust.X += amount.X * speed;
                movement.thrust.Y += amount.Y * speed;
            }
        }

        /// <summary>
        /// Restarts the fade from fully gray toward color, even when the fish is already in color.
        /// </summary>
        public void SwitchToColor()
        {
            inColor = true;
            percentColor = 0;
        }

        /// <summary>
        /// Starts the fade back to gray only when the fish is currently colored; otherwise
        /// percentColor is left unchanged.
        /// </summary>
        public void SwitchToGray()
        {
            if (inColor)
            {
                inColor = false;
                percentColor = 100;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Resets the happy timer on every call, so eating a second worm during EATING gives
        /// another 0.3 seconds counted from that call.
        /// </summary>
        public void EatWorm()
        {
            state = states.EATING;
            biteClock = 0f; // start clock
        }

        /// <summary>
        /// The event for the fish getting hooked by a fishing line. If false, the fish will not be hooked. If true the fish will be hooked.
        /// </summary>
        /// <param name="l">The hook that hooked the fish</param>
        /// <returns>false-grace period has not ended</returns>
        /// <returns>true-line is hooked</returns>
        public bool Hooked(LineNHook l)
        {
            // During the grace period the fish cannot be caught, and the caller gets false.
            if (graceClock > 0) { return false; }
            
            state = states.HOOKED;
            hookedOn = l;
            // Velocity is zeroed here, and from then on Update pins the position to the hook each
            // frame.
            movement.velocity = Vector3.Zero;
            return true;

        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Updates the fish and all of its properties
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Physics runs before the state switch, so HOOKED and DEAD overwrite the position it
            // has just computed.
            movement.Update(gameTime);
            // Thrust lasts exactly one step; the next frame's Move calls build it up again.
            movement.thrust = Vector3.Zero;

            // update the grace clock timer
            graceClock -= elapsedTime;
            // The clamp holds the clock at zero once it has run out. FINAL_SCORE also forces it to
            // 0.
            graceClock = MathHelper.Clamp(graceClock, 0f, gracePeriod);

            // load entities associated with this class
            Radio radio = (Radio)engine.vis.all_renderables["radio"];

            
            // direction fish is facing
            if (movement.velocity.X < 0)
            {
                facingRight = false;
            }
            else if (movement.velocity.X != 0)
            {
                facingRight = true;
            }

            // For example, facing right at position (40, 50) gives collisionPos (52, 57) and a box
            // from X 48 to 53 and Y 52 to 60.
            if (facingRight)
            {
                collisionPos.X = movement.position.X + 12;
                collisionPos.Y = movement.position.Y + 7;
                collisionBox.X = movement.position.X + 8;
            }
            else
            {
                collisionPos.X = movement.position.X;
                collisionPos.Y = movement.position.Y + 7;
                collisionBox.X = movement.position.X;
            }
            collisionBox.Y = movement.position.Y + 2;

            collisionBox.Width = collisionWidth;
            collisionBox.Height = collisionHeight;

            // player 4 is different
            if (playerIndex == PlayerIndex.Four)
            {
                // Player four's box starts 2 further along Y than the other players' boxes.
                collisionBox.Y += 2;
            }

            radio.collisionBox.ToRectangle().Intersects(this.collisionBox.ToRectangle());

            // color truth table
            if (inColor && percentColor < 100) // when turned on
            {
                percentColor += elapsedTime * colorizeRate;
            }
            else if (!inColor && percentColor > 0) // when turned off
            {
                percentColor -= elapsedTime * colorizeRate;
            }

            // fish states
            movement.minimumPositions = new Vector3(1, 20, 0);
            // Only the case for the current state changes the textures; states without a case keep
            // the previous ones.
            switch (state)
            {
                #region eating
                // With bitesWhileEating at 1 and biteDuration at 0.3, the fish shows the happy
                // pose for 0.3 seconds and then returns to NORMAL.
                case states.EATING:
                    fish_current = this.fish_happy;
                    fish_current_color = fish_happy_color;

                    // increment biting clock
                    biteClock += elapsedTime;

                    // when it reaches the duration in which the fish remains happy, change back to a normal state
                    if (biteClock >= bitesWhileEating * biteDuration)
                    {
                        state = states.NORMAL;
                    }
                    break;
                #endregion
                #region hooked
                case states.HOOKED:
                    // Lowers the Y bound passed to movement from 20 to -20 for this frame only,
                    // because it is reset before the switch on each Update.
                    movement.minimumPositions = new Vector3(1, -20, 0);
                    fish_current = this.fish_sad;
                    fish_current_color = fish_sad_color;

                    // statically place the fish at the hook
                    movement.position.Y = hookedOn.hookPoint.Y - 7;
                    // hookedOn is set by Hooked whenever this state is entered. For example, a
                    // hook at (50, 30) places the fish at (39, 23) when facing right and at (50,
                    // 23) when facing left.
                    if (facingRight)
                    {
                        movement.position.X = hookedOn.hookPoint.X - 11;
                    }
                    else
                    {
                        movement.position.X = hookedOn.hookPoint.X;
                    }
                    // player 4 special case
                    if (playerIndex == PlayerIndex.Four)
                    {
                        // Player four sits 1 unit further left on the hook.
                        movement.position.X -= 1;
                    }
                    break;
                #endregion
                #region normal
                case states.NORMAL:
                    fish_current = this.fish_normal;
                    fish_current_color = fish_normal_color;


                    break;
                #endregion
                #region position_at_win
                case states.FINAL_SCORE:
                    // Loosens the bounds for this state. Draw2D ignores the position here and
                    // draws at the finalPositions spot instead.
                    movement.minimumPositions = new Vector3(-100, -100, 0);
                    // Cancels any remaining grace time so the final pose is drawn at full alpha.
                    this.graceClock = 0f;

                    fish_current = this.fish_happy;
                    fish_current_color = fish_happy_color;

                    break;
                #endregion
                #region dead
                case states.DEAD:
                    // move the fish off screen
                    movement.minimumPositions = new Vector3(-100, -100, 0);
                    // The fish is parked at (-100, -100) on every frame while dead, and the
                    // widened bound on the line above allows that position.
                    movement.position = new Vector3(-100, -100, 0);
                    break;
                #endregion

            }
            base.Update(gameTime);
        }

        /// <summary>
        /// The fish draw method, this also sets the grey color of the image. The fish_current_color texture is drawn with the colorized alpha, the fish_current texture with the remaining gray alpha.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="gameTime"></param>
        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {

            // For example, a percentColor of 25 gives the color layer an alpha of 0.25 and the
            // gray layer 0.75. Both layers are drawn at the same spot, so they blend into a partly
            // colored fish.
            Color color = new Color(255, 255, 255, percentColor / 100);
            Color grayColor = new Color(255, 255, 255, (1 - percentColor / 100));

            if (this.graceClock > 0f)
            {
                // During the grace period both layers are drawn at half alpha, which makes the
                // fish look faded.
                grayColor.A /= 2;
                color.A /= 2;
            }
            // end game special case
            if (state == states.FINAL_SCORE)
            {
                // The final-score pose ignores facing and position and draws unflipped at this
                // player's spot.
                engine.gui.image(fish_current, finalPositions[(int)this.playerIndex], 100, grayColor);
                engine.gui.image(fish_current_color, finalPositions[(int)this.playerIndex], 100, color);
                return;
            }
            // The unflipped texture is used when facing left, so facing right draws it flipped
            // horizontally.
            if (facingRight)
            {
                // hooked has its own draw because we need to account for the pose change
                if (state == states.HOOKED)
                {
                    // The hooked pose is drawn offset by (+6, +25) when facing right and by (-5,
                    // +25) when facing left, relative to the position Update pinned to the hook.
                    Vector2 hookedFacingRight = new Vector2(movement.position.X+6, movement.position.Y+25);
                    engine.gui.image(fish_current, hookedFacingRight, 100, grayColor, SpriteEffects.FlipHorizontally,-1.5f);
                    engine.gui.image(fish_current_color, hookedFacingRight, 100, color, SpriteEffects.FlipHorizontally, -1.5f);
                }
                else
                {
                    Vector2 facingRightPosition = new Vector2(movement.position.X, movement.position.Y);
                    engine.gui.image(fish_current, facingRightPosition, 100, grayColor, SpriteEffects.FlipHorizontally);
                    engine.gui.image(fish_current_color, facingRightPosition, 100, color, SpriteEffects.FlipHorizontally);
                }
            }
            else
            {
                if (state == states.HOOKED)
                {
                    // Facing left while hooked still draws flipped, as in the right-facing hooked
                    // case; only the offset differs.
                    Vector2 hookedFacingLeft = new Vector2(movement.position.X - 5, movement.position.Y + 25);
                    engine.gui.image(fish_current, hookedFacingLeft, 100, grayColor, SpriteEffects.FlipHorizontally, -1.5f);
                    engine.gui.image(fish_current_color, hookedFacingLeft, 100, color, SpriteEffects.FlipHorizontally, -1.5f);
                }
                else
                {
                    Vector2 facingLeft = new Vector2(movement.position.X, movement.position.Y);
                    engine.gui.image(fish_current, facingLeft, 100, grayColor);
                    engine.gui.image(fish_current_color, facingLeft, 100, color);
                }
            }
        }
        #endregion
    }
}
