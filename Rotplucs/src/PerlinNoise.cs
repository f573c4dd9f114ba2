using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    /// <summary>
    /// Tablice szumu Perlina 3D (improved noise) w teksturach, czytane przez SimpleColor.fx.
    /// </summary>
    public static class PerlinNoise
    {
        //16 gradientow improved noise: 12 krawedzi szescianu i 4 powtorzone
        static readonly int[] gradienty =
        {
            1,1,0, -1,1,0, 1,-1,0, -1,-1,0,
            1,0,1, -1,0,1, 1,0,-1, -1,0,-1,
            0,1,1, 0,-1,1, 0,1,-1, 0,-1,-1,
            1,1,0, 0,-1,1, -1,1,0, 0,-1,-1
        };

        //Tworzy tekstury: 2D (AA, AB, BA, BB w RGBA), permutacje (w R) i gradienty (RGB)
        public static Noise Generate(GraphicsDevice gd)
        {
            // A fixed seed gives the same pattern on every start.
            Random rnd = new Random(1);
            int[] p = new int[256];
            for (int i = 0; i < 256; i++) p[i] = i;
            for (int i = 255; i > 0; i--)
            {
                int j = rnd.Next(i + 1);
                int t = p[i]; p[i] = p[j]; p[j] = t;
            }

            Color[] perm = new Color[256];
            for (int i = 0; i < 256; i++)
                perm[i] = new Color(p[i], p[i], p[i], 255);

            // Index wrapping by & 255 stands in for the doubled table of the reference code.
            Color[] tab = new Color[256 * 256];
            for (int y = 0; y < 256; y++)
                for (int x = 0; x < 256; x++)
                {
                    int a = p[x] + y, b = p[(x + 1) & 255] + y;
                    tab[y * 256 + x] = new Color(p[a & 255], p[(a + 1) & 255], p[b & 255], p[(b + 1) & 255]);
                }

            // Components -1, 0, 1 are stored as 0, 128, 255; the shader reads them back as c*2-1.
            Color[] grad = new Color[16];
            for (int i = 0; i < 16; i++)
                grad[i] = new Color(Bajt(gradienty[i * 3]), Bajt(gradienty[i * 3 + 1]), Bajt(gradienty[i * 3 + 2]), 255);

            return new Noise(Tekstura(gd, 256, 256, tab), Tekstura(gd, 256, 1, perm), Tekstura(gd, 16, 1, grad));
        }

        static int Bajt(int g)
        {
            return (int)Math.Round((g + 1) * 127.5, MidpointRounding.AwayFromZero);
        }

        static Texture2D Tekstura(GraphicsDevice gd, int w, int h, Color[] dane)
        {
            Texture2D t = new Texture2D(gd, w, h);
            t.SetData<Color>(dane);
            return t;
        }
    }
}
