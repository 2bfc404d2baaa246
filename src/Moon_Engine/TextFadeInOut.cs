/*
 * Shows a piece of text that fades in, holds, fades out, and then removes itself from the engine's
 * vis registry. TimedColorFade builds a five-key curve over time. TextFadeInOut advances its own
 * clock each Update and uses the curve's value as the text's alpha in Draw2D. It unregisters under
 * visName once the whole fade has played.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Moon_Engine
{
    class TimedColorFade
    {
        /// <summary>
        /// Constant pre and post loops keep the value at 0 before the first key and after the last.
        /// </summary>
        Curve colorCurve = new Curve();

        float maxValue = 1.0f;

        /// <summary>
        /// The value is 0 until start, rises to max over fadeInLength, stays there for hold, then
        /// falls to 0 over fadeOutLength. Example: 0, 0.3, 1, 0.3 with max 1 gives 1 from 0.3 s to
        /// 1.3 s and 0 from 1.6 s on.
        /// </summary>
        public TimedColorFade(float start, float fadeInLength, float hold,float fadeOutLength,float max)
        {
            maxValue = max;
            //set up color slide
            colorCurve.PreLoop = CurveLoopType.Constant;
            colorCurve.PostLoop = CurveLoopType.Constant;

            //start = 0
            colorCurve.Keys.Add(new CurveKey(0, 0));
            //delay hold
            colorCurve.Keys.Add(new CurveKey(start, 0));
            //fade in over fadeInLength
            colorCurve.Keys.Add(new CurveKey(start + fadeInLength, maxValue));
            //hold at full value
            colorCurve.Keys.Add(new CurveKey(start + fadeInLength + hold, maxValue));
            //then let it fade back out
            colorCurve.Keys.Add(new CurveKey(start + fadeInLength + hold + fadeOutLength, 0));

        }

        /// <summary>
        /// Builds the same curve, with the peak at the default maxValue of 1.
        /// </summary>
        public TimedColorFade( float start, float fadeInLength, float hold,float fadeOutLength)
        {
            //set up color slide
            colorCurve.PreLoop = CurveLoopType.Constant;
            colorCurve.PostLoop = CurveLoopType.Constant;

            //start = 0
            colorCurve.Keys.Add(new CurveKey(0, 0));
            //delay hold
            colorCurve.Keys.Add(new CurveKey(start, 0));
            //fade in over fadeInLength
            colorCurve.Keys.Add(new CurveKey(start + fadeInLength, maxValue));
            //hold at full value
            colorCurve.Keys.Add(new CurveKey(start + fadeInLength + hold, maxValue));
            //then let it fade back out
            colorCurve.Keys.Add(new CurveKey(start + fadeInLength + hold + fadeOutLength,0));
            
        }

        

        public float Evaluate( float time)
        {
            return colorCurve.Evaluate(time);
        }
    }

    public class TextFadeInOut : Renderable
    {
        MoonEngine engine;

        /// <summary>
        /// Never assigned, so it stays 0 and the fade begins on the first frame.
        /// </summary>
        float fadeInStart;
        float fadeInLength = 0.3f;
        float hold = 7.0f;
        float fadeOutLength = 0.3f;

        Vector2 pos;
        float size;
        TimedColorFade fade;

        float clock;
        string text;

        string visName;

        Color color = Color.White;

        public TextFadeInOut(MoonEngine engine,string visName , string text,float duration, Vector2 pos, float size ,Color color)
        {
            this.engine = engine;
            this.text = text;
            this.pos = pos;
            // duration replaces the hold time, so the total life is duration plus the two 0.3 s
            // fades.
            hold = duration;
            this.size = size;
            this.visName = visName;
            this.color = color;
            this.distanceFromCamera = -11.0f;

            fade = new TimedColorFade(fadeInStart, fadeInLength, hold,fadeOutLength);
        }


        public override void Update(GameTime gameTime)
        {

            float gameSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // clock counts game-time seconds summed over this object's Updates.
            clock += gameSpeed;

            // Example: with duration 1, the text unregisters on the first frame where clock
            // exceeds 1.6 s.
            if (clock > (fadeInLength + fadeOutLength + hold))
            {
                engine.vis.unregister(visName);
            }

        }

        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // RGB become 0 to 1 floats and alpha comes from the curve, so only opacity changes
            // over time.
            Color fadedColor = new Color(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f,fade.Evaluate(clock));

            engine.gui.text(text,pos,size,fadedColor);


        }

    }
}
