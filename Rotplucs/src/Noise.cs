/*
 * Groups three textures, given at construction, in public fields for later use.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    public class Noise
    {
        public Texture2D texture, perm, grad;
        public Noise(Texture2D t, Texture2D p, Texture2D g)
        {
            texture = t;
            perm = p;
            grad = g;
        }
    }
}
