using Microsoft.Xna.Framework.Graphics;

namespace Moon_Engine
{
    /// <summary>
    /// Wrapper class to make defining collision somewhere nicer
    /// </summary>
    public class Collision2D
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        /// <summary>
        /// Turns the collision the data object into rectangle coordinates to check collision, etc on
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle ToRectangle()
        {
            // Each field is scaled by 100 and truncated toward zero, e.g. X 1.237 gives 123 and
            // Width 0.5 gives 50.
            return new Microsoft.Xna.Framework.Rectangle((int)(this.X * 100f), (int)(this.Y * 100f), (int)(this.Width * 100f), (int)(this.Height * 100f));
        }
    }
}
