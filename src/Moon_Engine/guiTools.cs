/*
 * Draws images and text for the engine's 2D UI. Positions are given in percent of the viewport,
 * and sizes are scaled against a 1920x1200 reference. All drawing goes through the sprite batch
 * passed to SetSpriteBatch, and text uses currentFont, which LoadContent sets and SetCustomFont
 * can replace. Text is split on newlines and drawn one line at a time. TextSplash registers a
 * self-removing TextFadeInOut in the engine's vis registry, and ConvertCustomNumberFont remaps
 * digits for the number font.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Moon_Engine
{
    public class guiTools
    {
        MoonEngine engine;

        /// <summary>
        /// Graphics
        /// </summary>
        private SpriteBatch spriteBatch;

        public SpriteFont titleFont;
        public SpriteFont currentFont;
        public Texture2D debugRectangle;

        public guiTools( MoonEngine engine)
        {
            this.engine = engine;
        }

        public void LoadContent()
        {
            titleFont = engine.game.Content.Load<SpriteFont>("DefaultFont");
            debugRectangle = engine.game.Content.Load<Texture2D>("red rectangle");
            // currentFont starts as the default font, so LoadContent must run before any text
            // call.
            currentFont = titleFont;
        }

        public void SetCustomFont(SpriteFont customFont)
        {
            currentFont = customFont;
        }

        public void UseDefaultFont()
        {
            currentFont = titleFont;
        }

        /// <summary>
        /// Every draw method uses this batch, so it must be set before the first draw.
        /// </summary>
        public void SetSpriteBatch(SpriteBatch spriteBatch)
        {
            this.spriteBatch = spriteBatch;
        }

        public void image(Texture2D texture, Vector2 pos, float size, Color color)
        {
            image(texture, pos, size, color, SpriteEffects.None);
        }

        public void image(Texture2D texture, Vector2 pos, float size, Color color, SpriteEffects effect)
        {
            // Draws the whole texture with its top-left corner at pos, scaled by zoomPercent.
            spriteBatch.Draw(texture, relativePosition(pos), new Rectangle(0, 0, texture.Width, texture.Height), color,0.0f,new Vector2(0,0), this.zoomPercent(new Vector2(size, size) ), effect,0.0f);
        }

        public void image(Texture2D texture, Vector2 pos, float size, Color color, SpriteEffects effect, float rotation)
        {
            spriteBatch.Draw(texture, relativePosition(pos), new Rectangle(0, 0, texture.Width, texture.Height), color,rotation,new Vector2(0,0), this.zoomPercent(new Vector2(size, size) ), effect,0.0f);
        }

        public void drawCollision2D(Collision2D rectangle)
        {
            // The collision's X, Y, Width and Height are read as percentages. Width and height
            // become a pixel-sized source rectangle of debugRectangle, drawn at alpha 150 of 255.
            Vector2 pos = this.relativePosition(new Vector2(rectangle.Width, rectangle.Height));
            spriteBatch.Draw(debugRectangle, this.relativePosition(new Vector2(rectangle.X, rectangle.Y)), new Rectangle(0, 0, (int)pos.X, (int)pos.Y), new Color(255, 255, 255, 150), 0.0f, new Vector2(0, 0), this.zoomPercent(new Vector2(100, 100)), SpriteEffects.None, 0.0f);
        }

        public void imageCenterMaxAspect(Texture2D texture,Color color)
        {
            int windowWidth;
            int windowHeight;
            Vector2 size;
            int top;



            windowWidth = engine.game.GraphicsDevice.Viewport.Width;
            windowHeight = engine.game.GraphicsDevice.Viewport.Height;
            size = this.resizeKeepAspectRatio(new Vector2(texture.Width, texture.Height), new Vector2(windowWidth, windowHeight));

            top = (int)((windowHeight / 2) - (size.Y / 2));

            // Example: 800x600 on a 1280x720 viewport fits to 960x720, so top is 0 and the left
            // edge is 640 - 480 = 160.
            int left = windowWidth / 2;

            float halfWidth = (size.X / 2);

            // The image is centred both ways. The integer division rounds down odd heights.
            spriteBatch.Draw(texture,new Rectangle((int)(left - halfWidth),top,(int)size.X,(int)size.Y),color);

        }

        public void imageMaxAspect(Texture2D texture, Color color, Vector2 pos)
        {
            int windowWidth;
            int windowHeight;
            Vector2 size;



            windowWidth = engine.game.GraphicsDevice.Viewport.Width;
            windowHeight = engine.game.GraphicsDevice.Viewport.Height;
            size = this.resizeKeepAspectRatio(new Vector2(texture.Width, texture.Height), new Vector2(windowWidth, windowHeight));

            // Only the top-left moves to pos; the size is still the full-viewport fit, so the
            // image can run past the right or bottom edge.
            Vector2 relativePos = this.relativePosition(pos);

            spriteBatch.Draw(texture, new Rectangle((int)relativePos.X, (int)relativePos.Y, (int)size.X, (int)size.Y), color);

        }

        /*
         * This method can be used to find the smallest aspect ratio conform dimensions
         * that a texture can be resized to while keeping the aspect ratio
         */ 
        public Vector2 resizeKeepAspectRatio(Vector2 source, Vector2 target)
        {

            // Sources wider than the target's aspect are fitted to the target width, others to the
            // target height. Example: 800x600 into 1280x720 gives 960x720.
            Vector2 output = new Vector2(0,0);
            // A zero height in source or target makes these float divisions give infinity or NaN
            // rather than throwing.
            float ratio;
            //shrink the X
            if (source.X / source.Y > target.X / target.Y)
            {
                
                ratio = source.X / target.X;
                output.Y = source.Y / ratio;
                output.X = target.X;

            }
            else
            {
                ratio = source.Y / target.Y;
                output.X = source.X / ratio;
                output.Y = target.Y;
            }

            return output;
        }

        //x,y,text,size,fontcolor
        public int text(string text,Vector2 pos,float size,Color color, SpriteEffects effect)
        {
            // An empty string still yields one empty line, so the return value is at least 1.
            string[] lines = text.Split('\n');
            int l = 0;
            float offset = 0.0f;
            foreach (string line in lines)
            {
                offset = l * (size / 10.0f);
                // Leading whitespace is dropped from each line, so indentation after a newline
                // doesn't show.
                this.drawLine(line.TrimStart( ), new Vector2(pos.X, pos.Y + offset), size, color,effect);
                l++;
            }

            return l;
        }

        public int text(string text, Vector2 pos, float size, Color color)
        {
            return this.text(text, pos, size, color, SpriteEffects.None);
        }

        private void drawLine(string text, Vector2 pos, float size, Color color, SpriteEffects effect)
        {
            
            spriteBatch.DrawString(this.currentFont, text, this.relativePosition(pos), color,0,new Vector2(0,0),this.zoomPercent(new Vector2(size,size)),effect,0);
        }

        public Vector2 relativePosition(Vector2 percent)
        {
            int windowWidth;
            int windowHeight;

            windowWidth = engine.game.GraphicsDevice.Viewport.Width;
            windowHeight = engine.game.GraphicsDevice.Viewport.Height;
            
            // Example: (50, 14) on a 1280x720 viewport gives (640, 100.8) pixels.
            Vector2 output = new Vector2(percent.X * windowWidth / 100.0f, percent.Y * windowHeight / 100.0f);
            return output;
        }

        public Vector2 zoomPercent(Vector2 percent)
        {

            float land_width = 1920;

            float land_height=1200;

            // Size 100 gives a scale of 1 at 1920x1200. On 1280x720 it gives about (0.667, 0.6),
            // so each axis scales separately with the viewport's shape.
            Vector2 output = new Vector2(percent.X * engine.game.GraphicsDevice.Viewport.Width /land_width /100.0f, percent.Y * engine.game.GraphicsDevice.Viewport.Height/land_height/100.0f);
            return output;
        }

        public Vector2 zoomPercent2(Vector2 percent)
        {
            Vector2 output;

            // Converts a plain percent to a factor, with no viewport scaling: 100 becomes 1.
            output = new Vector2(percent.X / 100.0f, percent.Y / 100.0f);
            return output;
        }

        public void TextSplash(string text, float duration, Vector2 pos, float size)
        {
            this.TextSplash(text, duration, pos, size, Color.White);
        }

        public void TextSplash(string text,float duration,Vector2 pos, float size ,Color color)
        {
            // The Stopwatch timestamp gives repeated texts distinct registry names.
            string visName = text + Stopwatch.GetTimestamp().ToString();
            // The TextFadeInOut unregisters itself from vis under this same name once its fade has
            // played.
            engine.vis.register(visName, new TextFadeInOut(this.engine,visName, text, duration, pos, size, color));
            engine.vis.activate(visName);
        }

        public string ConvertCustomNumberFont(string input)
        {
            input = input.Replace(" ",  " ");
            // Digits 1 to 9 become the characters ! through ) and 0 becomes *. No replacement
            // produces a digit, so the order of the calls doesn't matter. Example: "120" becomes
            // "!\"*".
            input = input.Replace("1", "!");
            input = input.Replace("2", "\"");    
            input = input.Replace("3", "#");
            input = input.Replace("4", "$");
            input = input.Replace("5", "%");
            input = input.Replace("6", "&");
            input = input.Replace("7", "'");
            input = input.Replace("8", "(");
            input = input.Replace("9", ")");
            input = input.Replace("0", "*");
            input = input.Replace("+", "+");
            return input;
        }
    }
}
