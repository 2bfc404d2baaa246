/*
 * Base class for anything the engine updates and draws; every hook is an empty virtual, so
 * subclasses override only what they use, as StarFish overrides Update and Draw2D, and Draw3D
 * receives the graphics device manager instead of a sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Moon_Engine
{
    public abstract class Renderable
    {
        //used to draw order things
        public float distanceFromCamera;

        public bool isActivated; 
        public bool canPause = true;

        public virtual void Update( GameTime gameTime) { }
        public virtual void Draw2D(SpriteBatch spriteBatch, GameTime gameTime) { }
        public virtual void Draw3D( GraphicsDeviceManager graphics, GameTime gameTime) {}
        public virtual void Activate() {}
        public virtual void Deactivate() {}
        public virtual void RegisterChildren() { }
        public virtual void ActivateChildren() { }
        public virtual void DectivateChildren() { }
    }
}
