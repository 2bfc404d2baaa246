/*
 * Produces a value over game time that fades from 1 to 0 or from 0 to 1 over a given duration, or
 * stays fixed. StartFadeOut and StartFadeIn record the start time and reshape a two-key curve.
 * Evaluate reads the curve at the seconds elapsed since that start, and the constant loops hold
 * the end value afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Moon_Engine
{
    class Fader
    {
        Curve curve = new Curve();
        /// <summary>
        /// -1 means no fade has started; Evaluate then returns startValue.
        /// </summary>
        float startTime = -1f;
        float startValue = 1f;
        public Fader()
        {
            curve.PreLoop = CurveLoopType.Constant;
            curve.PostLoop = CurveLoopType.Constant;
            curve.Keys.Add(new CurveKey(0, 1));
            curve.Keys.Add(new CurveKey(1, 1));
        }
        public void Set(float value)
        {
            // Set does not reset startTime, so once a fade has started, the flat curve still
            // returns value at every time.
            startValue = value;
            curve.Keys.Clear();
            curve.Keys.Add(new CurveKey(0, value));
            curve.Keys.Add(new CurveKey(1, value));
        }
        public void StartFadeOut(float duration, GameTime gameTime)
        {
            startTime = (float)gameTime.TotalGameTime.TotalSeconds;
            curve.Keys.Clear();
            curve.Keys.Add(new CurveKey(0, 1));
            curve.Keys.Add(new CurveKey(duration, 0));
        }
        public void StartFadeIn(float duration, GameTime gameTime)
        {
            startTime = (float)gameTime.TotalGameTime.TotalSeconds;
            curve.Keys.Clear();
            curve.Keys.Add(new CurveKey(0, 0));
            curve.Keys.Add(new CurveKey(duration, 1));
        }
        public float Evaluate(GameTime gameTime)
        {
            if (startTime == -1f)
            {
                return startValue;
            }
            //evaluate fade
            float timeSince = (float)(gameTime.TotalGameTime.TotalSeconds - startTime);
            // Example: for a fade-out with duration 2, one second in gives 0.5, and from 2 s on it
            // stays 0.
            return curve.Evaluate(timeSince);
        }
    }
}
