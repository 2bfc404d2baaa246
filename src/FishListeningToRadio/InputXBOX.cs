/*
 * Polls up to four gamepads each frame and turns their buttons and left stick into action events
 * on the shared Input object. Update reads each connected pad, passes it with its slot number to
 * readGamePad, then stores it as that slot's previous state so the next frame can detect new
 * presses. Initialize seeds those previous states, so buttons already held on a pad connected at
 * startup are not reported as new presses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FishListeningToRadio
{
    public class InputXBOX
    {
        public Input input;

        /// <summary>
        /// Previous state per slot, indexed 0 to 3 like PlayerIndex One to Four; a slot that was
        /// never filled holds a default state whose buttons read as released.
        /// </summary>
        GamePadState[] lastGamePadState = new GamePadState[4];
        bool guideVisible = false;

        public InputXBOX(Input input)
        {
            this.input = input;
        }

        #region functions to handle gamepad input
        public void Initialize()
        {
            PlayerIndex index = PlayerIndex.One;
            for (int i = 0; i < 4; i++)
            {
                if (GamePad.GetState(index).IsConnected)
                {
                    lastGamePadState[i] = GamePad.GetState(index);
                }
                index++;
            }
        }
        public void Update(GameTime gameTime)
        {
            PlayerIndex index = PlayerIndex.One;
            for (int i = 0; i < 4; i++)
            {
                GamePadState gamePadState = GamePad.GetState(index);
                // Disconnected pads are skipped and keep their last stored state.
                if (gamePadState.IsConnected)
                {
                    // The loop index doubles as the controller number, which readGamePad casts
                    // back to PlayerIndex.
                    readGamePad(gameTime, gamePadState, i);
                    lastGamePadState[i] = gamePadState;
                }
                index++;
            }
        }
        void readGamePad(GameTime gameTime, GamePadState gamePadState, int controllerNumber)
        {

            // Directions are reported every frame they are held; the D-pad gives an action without
            // a magnitude, while the stick passes its axis value doubled, so a push of 0.4 upward
            // yields UP with 0.8 and a full push yields 2.
            if (gamePadState.DPad.Up == ButtonState.Pressed)
            {
                input.NoteAction(Input.actions.UP,
                    (PlayerIndex)controllerNumber);
            }
            // The D-pad and the stick can both report the same direction in one frame, giving two
            // events.
            if (gamePadState.ThumbSticks.Left.Y > 0)
            {
                input.NoteAction(Input.actions.UP, gamePadState.ThumbSticks.Left.Y * 2f,
                    (PlayerIndex)controllerNumber);
            }

            if (gamePadState.DPad.Down == ButtonState.Pressed)
            {
                input.NoteAction(Input.actions.DOWN,
                    (PlayerIndex)controllerNumber);
            }
            // Downward and leftward axes are negative, so they are negated to keep the magnitude
            // positive.
            if (gamePadState.ThumbSticks.Left.Y < 0)
            {
                input.NoteAction(Input.actions.DOWN,
                    -gamePadState.ThumbSticks.Left.Y * 2f, (PlayerIndex)controllerNumber);
            }

            if (gamePadState.DPad.Left == ButtonState.Pressed)
            {
                input.NoteAction(Input.actions.LEFT,
                    (PlayerIndex)controllerNumber);
            }
            if (gamePadState.ThumbSticks.Left.X < 0)
            {
                input.NoteAction(Input.actions.LEFT,
                    -gamePadState.ThumbSticks.Left.X * 2f, (PlayerIndex)controllerNumber);
            }
            if (gamePadState.DPad.Right == ButtonState.Pressed)
            {
                input.NoteAction(Input.actions.RIGHT,
                    (PlayerIndex)controllerNumber);
            }
            if (gamePadState.ThumbSticks.Left.X > 0)
            {
                input.NoteAction(Input.actions.RIGHT,
                    gamePadState.ThumbSticks.Left.X * 2f, (PlayerIndex)controllerNumber);
            }
            // Buttons fire only on the frame they go from released to pressed, so holding one
            // sends a single event.
            if (gamePadState.Buttons.Back == ButtonState.Pressed)
            {
                if (lastGamePadState[controllerNumber].Buttons.Back == ButtonState.Released)
                {
                    input.NoteAction(Input.actions.QUIT,
                     (PlayerIndex)controllerNumber);
                }
            }
            if (gamePadState.Buttons.A == ButtonState.Pressed)
            {
                if (lastGamePadState[controllerNumber].Buttons.A == ButtonState.Released)
                {
                    input.NoteAction(Input.actions.SELECT,
                     (PlayerIndex)controllerNumber);   
                }
            }
            if (gamePadState.Buttons.B == ButtonState.Pressed)
            {
                if (lastGamePadState[controllerNumber].Buttons.B == ButtonState.Released)
                {
                    input.NoteAction(Input.actions.SELECT_2,
                    (PlayerIndex)controllerNumber);
                }
            }
            if (gamePadState.Buttons.Y == ButtonState.Pressed)
            {
                if (lastGamePadState[controllerNumber].Buttons.Y == ButtonState.Released)
                {
                    input.NoteAction(Input.actions.SELECT_3,
                    (PlayerIndex)controllerNumber);
                }
            }
            // Start sends both START and PAUSE for the same press.
            if (gamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (lastGamePadState[controllerNumber].Buttons.Start == ButtonState.Released)
                {
                    input.NoteAction(Input.actions.START,
                    (PlayerIndex)controllerNumber);
                    input.NoteAction(Input.actions.PAUSE,
                    (PlayerIndex)controllerNumber);
                }
            }
            guideVisible = Guide.IsVisible;
            if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
            {
                // Checking for not pressed is the same edge test as the released checks above.
                if (lastGamePadState[controllerNumber].Buttons.RightShoulder != ButtonState.Pressed)
                {
                    input.NoteAction(Input.actions.TEST,
                    (PlayerIndex)controllerNumber);
                }
            }
        }
        #endregion
    }
}
