/*
 * Keeps named renderables in a table, plus a separate list of the active ones, which are the only
 * ones updated and drawn. Changes requested while Update is looping over the active list are
 * queued and applied after that loop: activations first, then deactivations, then unregistrations.
 * Active renderables are drawn in descending distanceFromCamera order, so nearer ones are drawn
 * later, over farther ones. That order is rebuilt on each activate call and at the end of Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Moon_Engine
{
    public class VisualElementManager 
    {
        /// <summary>
        /// Every registered renderable by name; a name must be here before activate or deactivate
        /// use it, or the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Renderable> all_renderables;
        public List<string> activated_renderables;

        private List<string> unregister_queue;
        private List<string> activation_queue;
        private List<string> dectivation_queue;

        public MoonEngine engine;

        /// <summary>
        /// Active names re-added in descending distance order; Draw2D and Draw3D walk them in that
        /// insertion order.
        /// </summary>
        private Dictionary<string, float> sorted_renderable_names;
        private Dictionary<string, float> renderable_names_and_distance;

        public VisualElementManager(MoonEngine engine)
        {
            this.engine = engine;
            all_renderables = new Dictionary<string, Renderable>();
            activated_renderables = new List<string>();
            activation_queue = new List<string>();
            dectivation_queue = new List<string>();
            unregister_queue = new List<string>();
            
            sorted_renderable_names = new Dictionary<string, float>();
            renderable_names_and_distance = new Dictionary<string, float>(); 
        }

        /// <summary>
        /// A duplicate name is rejected with false and the existing entry is kept; RegisterChildren
        /// runs only for a new entry.
        /// </summary>
        public bool register(string name, Renderable renderable)
        {
            if (!all_renderables.ContainsKey(name))
            {
                all_renderables[name] = renderable;
                renderable.RegisterChildren();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True while Update walks activated_renderables; changes to that list are then queued
        /// instead of applied.
        /// </summary>
        private bool running_update = false;

        /// <summary>
        /// Deactivates first, so an unregistered name is not left in the active list; during Update
        /// the removal is queued, but true is still returned.
        /// </summary>
        public bool unregister(string name)
        {
            if (all_renderables.ContainsKey(name))
            {
                deactivate(name);
                if (!running_update)
                {
                    all_renderables.Remove(name);
                    return true;
                }
                else
                {
                    unregister_queue.Add(name);
                   return true;
                }
            }
            return false;
        }

        public bool isActivated(string name)
        {
            return activated_renderables.Contains(name);
        }

        public void activate(string name)
        {
            // Cancelling a pending deactivation first means that an activate following a
            // deactivate in the same frame keeps the renderable on.
            if (dectivation_queue.Contains(name))
            {
                dectivation_queue.Remove(name);
            }
            if (!activated_renderables.Contains(name))
            {
                if (!running_update)
                {
                    activated_renderables.Add(name);
                    all_renderables[name].isActivated = true;
                    all_renderables[name].Activate();
                    all_renderables[name].ActivateChildren();
                }
                else
                {
                    activation_queue.Add(name);
                }
            }
            // Re-sorted on every call, so the distances at this moment set the draw order.
            SortRenderablesByDistance();
        }

        public void deactivate(string name)
        {
            // Names that are not active are ignored, so repeated deactivation has no effect.
            if (activated_renderables.Contains(name))
            {
                if (!running_update)
                {
                    activated_renderables.Remove(name);
                    all_renderables[name].isActivated = false;
                    all_renderables[name].Deactivate();
                    all_renderables[name].DectivateChildren();
                }
                else
                {
                    dectivation_queue.Add(name);
                }
            }
        }

        /// <summary>
        /// Setting running_update here sends every deactivate into the queue, because removing from
        /// activated_renderables inside this foreach would break the enumeration. The queue is
        /// applied on the next Update. The flag is put back as it was, so a call from inside Update
        /// leaves the rest of that loop queueing too.
        /// </summary>
        public void deactivate_all()
        {
            bool was_running_update = running_update;
            running_update = true;
            foreach (String name in activated_renderables)
            {
                deactivate(name);
            }
            running_update = was_running_update;
        }

        /// <summary>
        /// Distances are read at sort time; a renderable whose distanceFromCamera changes later
        /// keeps its place until the next sort.
        /// </summary>
        private void SortRenderablesByDistance()
        {
            sorted_renderable_names.Clear();
            renderable_names_and_distance.Clear();
            foreach (String name in activated_renderables)
            {
                renderable_names_and_distance.Add(name, all_renderables[name].distanceFromCamera);
            }
            foreach (KeyValuePair<String, float> pair in renderable_names_and_distance.OrderByDescending(key => key.Value))
            {
                sorted_renderable_names.Add(pair.Key, pair.Value);
            }
        }

        public void Update(GameTime gameTime)
        {
            running_update = true;
            foreach (String name in activated_renderables)
            {
                // Renderables with canPause false keep updating while the engine is paused.
                if ((!all_renderables[name].canPause) || (!engine.paused))
                    all_renderables[name].Update(gameTime);
            }
            
            // The queues are applied with the flag cleared, so each call takes effect at once
            // instead of queueing again.
            running_update = false;
            foreach (String name in activation_queue)
            {
                activate(name);
            }
            activation_queue.Clear();
            foreach (String name in dectivation_queue)
            {
                deactivate(name);
            }
            dectivation_queue.Clear();
            // Unregistrations come last, after the deactivations that unregister itself queued
            // have been applied.
            foreach (String name in unregister_queue)
            {
                unregister(name);
            }
            unregister_queue.Clear();
            SortRenderablesByDistance();
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            Draw2D(spriteBatch, gameTime);
        }

        public void Draw2D(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // A single batch in Immediate mode draws each sprite as it is submitted, so the sorted
            // order is the on-screen layering.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            foreach (KeyValuePair<String, float> pair in sorted_renderable_names)
            {
                // The sorted list can still hold a name unregistered since the last sort, so the
                // lookup is guarded.
                if (all_renderables.ContainsKey(pair.Key))
                {
                    all_renderables[pair.Key].Draw2D(spriteBatch, gameTime);
                }
            }
            spriteBatch.End();
        }

        public void Draw3D(GraphicsDeviceManager graphics, GameTime gameTime)
        {
            // Source-alpha blending is switched on before any 3D draw, so transparent parts blend
            // with whatever is already drawn behind them.
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            graphics.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            foreach (KeyValuePair<String, float> pair in sorted_renderable_names)
            {
                if (all_renderables.ContainsKey(pair.Key))
                {
                    all_renderables[pair.Key].Draw3D(graphics, gameTime);
                }
            }
        }
    }
}
