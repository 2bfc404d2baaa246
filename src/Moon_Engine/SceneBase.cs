/*
 * Abstract base that each scene extends: it holds the engine reference, a lifecycle state and two
 * timers. Update must be implemented, and the other hooks do nothing unless a scene overrides
 * them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Moon_Engine
{
	public abstract class SceneBase
	{
        public enum states
        {
            INITIALIZING,
            LOADING,
            STARTING,
            RUNNING,
            ENDING,
            EXITING_BACK
        }

        public float sceneTime;
        public float endingTimer;
        
        public states state;
        public MoonEngine engine;

		public abstract void Update(GameTime gameTime);
		public virtual void Initialize() { }
		public virtual void LoadContent(ContentManager Content) { }
		public virtual void UnloadContent() { }

		public virtual void Draw(GraphicsDeviceManager graphics, GameTime gameTime)
		{
		}
	}
}
