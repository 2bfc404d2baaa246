/*
 * Declares an internal Worm class with an empty constructor that takes no arguments.
 */
using Microsoft.Xna.Framework;

namespace FishListeningToRadio.Game_Entities
{
    class Worm
    {
        public Worm()
        {
        }
    }
}
