/*
 * Collects each frame's input as a queue of InputEvent objects. Update clears the queue and runs
 * the keyboard and Xbox handlers. It then scans the queue and, for each FULLSCREEN event, switches
 * between windowed and fullscreen desktop resolution. NoteAction adds events, with strength
 * defaulting to 1.0 and the player to One. A string-keyed lock lets one owner at a time claim
 * input. Initialize must run before Update or NoteAction, because it creates the queue.
 */
using System.Collections.Generic;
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
    public class Input
    {
        /// <summary>
        /// The lock has at most one owner, matched by string equality. lockedBy keeps the last
        /// owner's name after release, but it only counts while locked is true.
        /// </summary>
        private bool locked = false;
        private string lockedBy = "";
        public Input.actions action = Input.actions.NONE;

        InputKeyboard inputKeyboard;
        public InputXBOX inputXbox;

        public enum actions { NONE, UP, DOWN, LEFT, RIGHT, QUIT, FULLSCREEN , START, PAUSE, SELECT, SELECT_2, SELECT_3, SELECT_4, INCREMENT, DECREMENT, TOGGLEFRAMELIMIT, TEST };

        public Queue<InputEvent> inputEvents;

        private MoonEngine engine;

        public Input(MoonEngine engine)
        {
            this.engine = engine;
            inputKeyboard = new InputKeyboard(this);
            inputXbox = new InputXBOX(this);
        }

        public void Initialize()
        {
            // The queue is created here, not in the constructor, so NoteAction and Update throw a
            // NullReferenceException if called before Initialize.
            inputEvents = new Queue<InputEvent>();

            inputKeyboard.Initialize();
            inputXbox.Initialize();
        }

        public void Update(GameTime gameTime)
        {
            // Clearing first drops events left from the previous frame, so the queue holds only
            // what is noted from here until the next Update.
            inputEvents.Clear();
            inputKeyboard.Update(gameTime);
            inputXbox.Update(gameTime);

            foreach (InputEvent input in inputEvents)
            {
                // Each FULLSCREEN event flips the mode once. The cast requires
                // graphicsDeviceManager to be a MyGraphicsDeviceManager; otherwise it throws
                // InvalidCastException.
                if (input.type == Input.actions.FULLSCREEN)
                {
                    if (engine.graphicsDeviceManager.IsFullScreen)
                    {

                        MyGraphicsDeviceManager deviceManager = (MyGraphicsDeviceManager)engine.graphicsDeviceManager;
                        deviceManager.UseDesktopResolutionWindow();

                    }
                    else
                    {
                        MyGraphicsDeviceManager deviceManager = (MyGraphicsDeviceManager)engine.graphicsDeviceManager;
                        deviceManager.UseDesktopResolutionFullscreen();

                    }
                    // ApplyChanges runs after either branch so the new resolution takes effect.
                    engine.graphicsDeviceManager.ApplyChanges();

                }
            }

        }

        public void NoteAction( Input.actions action )
        {
            this.NoteAction(action, PlayerIndex.One);            
        }

        public void NoteAction(Input.actions action, PlayerIndex playerIndex)
        {
            InputEvent newEvent = new InputEvent();
            newEvent.type = action;
            // Actions noted without a quantity count as full strength, 1.0; the quantity overloads
            // carry partial values.
            newEvent.percent = 1.0f;
            inputEvents.Enqueue(newEvent);
            // Setting playerIndex after Enqueue still reaches the queued event, because InputEvent
            // is a class and the queue holds a reference to it.
            newEvent.playerIndex = playerIndex;
        }

        public void NoteAction(Input.actions action, float quantity)
        {
            this.NoteAction(action, quantity, PlayerIndex.One);
        }
        public void NoteAction(Input.actions action, float quantity, PlayerIndex playerIndex)
        {
            InputEvent newEvent = new InputEvent();
            newEvent.type = action;
            newEvent.percent = quantity;
            inputEvents.Enqueue(newEvent);
            newEvent.playerIndex = playerIndex;
        }

        public class InputEvent
        {
            public actions type;
            public float percent;
            public PlayerIndex playerIndex;
        }

        /// <summary>
        /// Re-entrant for the same owner: a holder that calls again gets true. It fails only while
        /// a different owner holds the lock.
        /// </summary>
        public bool AcquireLock(string owner)
        {
            if (locked && lockedBy != owner)
            {
                return false;
            }
            lockedBy = owner;
            locked = true;
            return true;
        }

        /// <summary>
        /// Releasing when unlocked also returns true; only a different owner is refused.
        /// </summary>
        public bool ReleaseLock(string owner)
        {
            if (locked && lockedBy != owner)
            {
                return false;
            }
            locked = false;
            return true;
        }

        /// <summary>
        /// True only when the lock is held, and held by this exact owner.
        /// </summary>
        public bool LockAquired(string owner)
        {
            if (locked && lockedBy == owner)
            {
                return true;
            }
            return false;
        }

        public bool IsLocked
        {
            get
            {
                return locked;
            }
        }
    }
}
