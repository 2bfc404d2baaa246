/*
 * Turns keyboard state into actions on a shared Input object, polled once per frame through
 * Update. Four key groups (arrows, W A S D, I J K L, numpad 8 2 4 6) drive UP, DOWN, LEFT and
 * RIGHT for players one to four, and each reports on every frame its key is held. Pause, quit,
 * fullscreen and the select keys report only on the frame a key goes down, by comparing the
 * current state with lastKeyboardState. Initialize should run before the first Update so that
 * comparison starts from a real state.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;


namespace FishListeningToRadio{
    class InputKeyboard
    {

        /// <summary>
        /// Keyboard state captured at the end of the previous Update; the press-once checks need it
        /// to tell that a key was up last frame.
        /// </summary>
        KeyboardState lastKeyboardState;
        public Input input;

        public InputKeyboard(Input input)
        {
            this.input = input;
        }
        public void Initialize()
        {
            lastKeyboardState = Keyboard.GetState();
        }

       
     
        /// <summary>
        /// Player one uses the NoteAction overload without a player index, while the other three
        /// methods pass PlayerIndex.Two, Three and Four.
        /// </summary>
        public void PlayerOne(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Up)) input.NoteAction(Input.actions.UP);
            if (Keyboard.GetState().IsKeyDown(Keys.Down)) input.NoteAction(Input.actions.DOWN);
            if (Keyboard.GetState().IsKeyDown(Keys.Left)) input.NoteAction(Input.actions.LEFT);
            if (Keyboard.GetState().IsKeyDown(Keys.Right)) input.NoteAction(Input.actions.RIGHT);
        }

        public void PlayerTwo(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.W)) input.NoteAction(Input.actions.UP, PlayerIndex.Two);
            if (Keyboard.GetState().IsKeyDown(Keys.S)) input.NoteAction(Input.actions.DOWN, PlayerIndex.Two);
            if (Keyboard.GetState().IsKeyDown(Keys.A)) input.NoteAction(Input.actions.LEFT, PlayerIndex.Two);
            if (Keyboard.GetState().IsKeyDown(Keys.D)) input.NoteAction(Input.actions.RIGHT, PlayerIndex.Two);
        }

        public void PlayerThree(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.I)) input.NoteAction(Input.actions.UP, PlayerIndex.Three);
            if (Keyboard.GetState().IsKeyDown(Keys.K)) input.NoteAction(Input.actions.DOWN, PlayerIndex.Three);
            if (Keyboard.GetState().IsKeyDown(Keys.J)) input.NoteAction(Input.actions.LEFT, PlayerIndex.Three);
            if (Keyboard.GetState().IsKeyDown(Keys.L)) input.NoteAction(Input.actions.RIGHT, PlayerIndex.Three);
        }

        public void PlayerFour(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.NumPad8)) input.NoteAction(Input.actions.UP, PlayerIndex.Four);
            if (Keyboard.GetState().IsKeyDown(Keys.NumPad2)) input.NoteAction(Input.actions.DOWN, PlayerIndex.Four);
            if (Keyboard.GetState().IsKeyDown(Keys.NumPad4)) input.NoteAction(Input.actions.LEFT, PlayerIndex.Four);
            if (Keyboard.GetState().IsKeyDown(Keys.NumPad6)) input.NoteAction(Input.actions.RIGHT, PlayerIndex.Four);
        }


        public void Update(GameTime gameTime){
            // One snapshot for this frame, stored into lastKeyboardState at the end so the next
            // frame's edge checks compare against it.
            KeyboardState keyboardState = Keyboard.GetState();

            PlayerOne(gameTime);
            PlayerTwo(gameTime);
            PlayerThree(gameTime);
            PlayerFour(gameTime);


            // F here and H below are held-key checks that pass an extra 0.3f value to NoteAction.
            if (Keyboard.GetState().IsKeyDown(Keys.F)) input.NoteAction(Input.actions.RIGHT, 0.3f);
            if (keyboardState.IsKeyDown(Keys.P) && lastKeyboardState.IsKeyUp(Keys.P)) input.NoteAction(Input.actions.PAUSE);
            if (keyboardState.IsKeyDown(Keys.Escape) && lastKeyboardState.IsKeyUp(Keys.Escape)) input.NoteAction(Input.actions.QUIT);

            if (keyboardState.IsKeyDown(Keys.F10) && lastKeyboardState.IsKeyUp(Keys.F10)) input.NoteAction(Input.actions.FULLSCREEN);
            // Enter and Space share one SELECT, so pressing both in the same frame still notes it
            // once.
            if ((Keyboard.GetState().IsKeyDown(Keys.Enter) && lastKeyboardState.IsKeyUp(Keys.Enter)) || (Keyboard.GetState().IsKeyDown(Keys.Space) && lastKeyboardState.IsKeyUp(Keys.Space))) input.NoteAction(Input.actions.SELECT);
            if (Keyboard.GetState().IsKeyDown(Keys.RightShift) && lastKeyboardState.IsKeyUp(Keys.RightShift)) input.NoteAction(Input.actions.SELECT_2);
            // Add and Subtract are held-key checks, so INCREMENT or DECREMENT is noted on every
            // frame the key stays down.
            if (Keyboard.GetState().IsKeyDown(Keys.Add)) input.NoteAction(Input.actions.INCREMENT);
            if (Keyboard.GetState().IsKeyDown(Keys.Subtract)) input.NoteAction(Input.actions.DECREMENT);
            if (Keyboard.GetState().IsKeyDown(Keys.H)) input.NoteAction(Input.actions.TEST, 0.3f);

         


            lastKeyboardState = keyboardState;
        }






    }
}
