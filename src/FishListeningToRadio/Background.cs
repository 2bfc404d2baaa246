/*
 * Draws the layered backdrop of sky, bobbing water and ground. Water and ground crossfade between
 * gray and colored textures, and the sky fades its colored image in or out. Three bool flags set
 * by the Switch methods say which way each layer is heading, Update moves the matching percent
 * toward 100 or 0 each frame, and Draw2D turns those percents into alpha. The FINAL_SCORE state
 * also draws one extra image on top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Moon_Engine;

namespace FishListeningToRadio
{
    public class Background : Renderable
    {
        public enum states { NORMAL, FINAL_SCORE };
        
        MoonEngine engine;

        Texture2D ground;
        Texture2D ground_color;
        Texture2D water;
        Texture2D water_color;
        Texture2D water_current;
        Texture2D sky_color;
        Texture2D again_color;

        bool colorSky;
        bool colorWater;
        bool colorGround;

        /// <summary>
        /// Percent points per second, so a full fade from 0 to 100 takes one second.
        /// </summary>
        float colorizeRate = 100;
        float colorSkyPercent = 0;
        float colorWaterPercent = 0;
        float colorGroundPercent = 0;

        Vector2 waterPosBase;
        Vector2 waterPosAnimated;
        float waterPulseRate = 2;
        float waterPulseHeight = 0.5f;

        public states state = states.NORMAL;
        
        public Background(MoonEngine engine)
        {
            this.engine = engine;

            this.distanceFromCamera = 10;

            waterPosBase = new Vector2(0, 20);
            waterPosAnimated = new Vector2(0, 20);
        }

        public void LoadContent(ContentManager content)
        {
            ground = engine.game.Content.Load<Texture2D>("ground");
            ground_color = engine.game.Content.Load<Texture2D>("ground_color");
            water = engine.game.Content.Load<Texture2D>("water");
            water_color = engine.game.Content.Load<Texture2D>("water_color");
            sky_color = engine.game.Content.Load<Texture2D>("sky_color");
            again_color = engine.game.Content.Load<Texture2D>("again color");
            water_current = water_color;
        }
        public override void Update(GameTime gameTime)
        {
            float deltaTime;
            float gameTimeTotal;
            deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            gameTimeTotal = (float)gameTime.TotalGameTime.TotalSeconds;

            // Bobs the water by half a unit around Y 20, between 19.5 and 20.5, with a period of
            // about 3.14 seconds.
            waterPosAnimated.Y = waterPosBase.Y + (float)(Math.Cos( gameTimeTotal * waterPulseRate)) * waterPulseHeight;

            // Each layer climbs while its flag is set and sinks while it is cleared; at 60 frames
            // per second a step is about 1.67, so the last step can land slightly past 100 or
            // below 0 before the guard stops it.
            if (colorSky && (colorSkyPercent < 100))
            {
                colorSkyPercent = colorSkyPercent + (deltaTime * colorizeRate);
            }
            else if (!colorSky && (colorSkyPercent > 0))
            {
                colorSkyPercent = colorSkyPercent - (deltaTime * colorizeRate);
            }

            if (colorWater && (colorWaterPercent < 100))
            {
                colorWaterPercent = colorWaterPercent + (deltaTime * colorizeRate);
            }
            else if (!colorWater && (colorWaterPercent > 0))
            {
                colorWaterPercent = colorWaterPercent - (deltaTime * colorizeRate);
            }

            if (colorGround && (colorGroundPercent < 100))
            {
                colorGroundPercent = colorGroundPercent + (deltaTime * colorizeRate);
            }
            else if (!colorGround && (colorGroundPercent > 0))
            {
                colorGroundPercent = colorGroundPercent - (deltaTime * colorizeRate);
            }
            
            base.Update(gameTime);
        }
        public override void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The sky has no gray texture here; only its colored image is drawn, with alpha equal
            // to its percent over 100.
            engine.gui.imageMaxAspect(sky_color, new Color(255, 255, 255, colorSkyPercent / 100), new Vector2(0, 0));
            // Water and ground draw the gray image at 1 minus the fraction and the colored one at
            // the fraction over it, so at 30 percent the gray is at 0.7 and the colored at 0.3.
            engine.gui.imageMaxAspect(water, new Color(255, 255, 255,
                1 - (colorWaterPercent / 100)), waterPosAnimated);
            engine.gui.imageMaxAspect(water_color, new Color(255, 255, 255,
                 colorWaterPercent / 100), waterPosAnimated);
            engine.gui.imageMaxAspect(ground, new Color(255, 255, 255,
                1 - (colorGroundPercent / 100)), new Vector2(0, 85));
            engine.gui.imageMaxAspect(ground_color, new Color(255, 255, 255,
                colorGroundPercent / 100), new Vector2(0, 85));

            if (state == states.FINAL_SCORE)
            {
                engine.gui.image(again_color, new Vector2(72, 75), 100, Color.White);
            }
        }
        /// <summary>
        /// Always restarts the fade from 0, even when the sky is already colored, so a repeat call
        /// replays the fade-in.
        /// </summary>
        public void SwitchSkyToColor()
        {
            colorSky = true;
            colorSkyPercent = 0;
        }
        /// <summary>
        /// Acts only when the sky is colored: it jumps the percent to 100 and lets Update fade it
        /// down, so a call mid fade-in skips to full color first, and a repeat call while gray does
        /// nothing. The water and ground pairs follow the same rules.
        /// </summary>
        public void SwitchSkyToGray()
        {
            if (colorSky == true)
            {
                colorSky = false;
                colorSkyPercent = 100;
            }
        }
        public void SwitchWaterToColor()
        {
            colorWater = true;
            colorWaterPercent = 0;
        }
        public void SwitchWaterToGray()
        {
            if (colorWater == true)
            {
                colorWater = false;
                colorWaterPercent = 100;
            }
        }
        public void SwitchGroundToColor()
        {
            colorGround = true;
            colorGroundPercent = 0;
        }
        public void SwitchGroundToGray()
        {
            if (colorGround == true)
            {
                colorGround = false;
                colorGroundPercent = 100;
            }
        }
    }
}
