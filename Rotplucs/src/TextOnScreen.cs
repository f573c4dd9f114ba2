/*
 * Draws on-screen text over the scene: three mesh counters along the top and a file-name box.
 * Either Load overload must run before any Draw, since they create the SpriteBatch; only the
 * three-argument overload sets the texture that DrawWindow draws. Every position is a fixed pixel
 * coordinate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    static class TextOnScreen
    {
        private static Vector2 _fontPos           = new Vector2(10, 10);
        private static Vector2 _fontPos2    = new Vector2(350, 10);
        private static Vector2 _fontPos3      = new Vector2(750, 10);

        private static Vector2 _fontPos_2    = new Vector2(10, 200);
        private static Vector2 _fontPos2_2  = new Vector2(350, 200);
        private static Vector2 _fontPos3_2  = new Vector2(750, 200);



        private static SpriteFont   _font;
        private static SpriteBatch  _spriteBatch;
        private static GraphicsDevice _gd;
        private static Texture2D _texture;
        /// <summary>
        /// Inicjalizacja czcionki i urządzenia graficznego
        /// </summary>
        public static void Load(SpriteFont font,GraphicsDevice graphicsDevice)
        {
            _font = font;
            _gd = graphicsDevice;
            _spriteBatch = new SpriteBatch(_gd);

        }
        public static void Load(SpriteFont font, Texture2D loadTexture, GraphicsDevice graphicsDevice)
        {
            _texture = loadTexture;
            _font = font;
            _gd = graphicsDevice;
            _spriteBatch = new SpriteBatch(_gd);

        }
        /// <summary>
        /// Wyświetlanie tekstu na ekranie
        /// </summary>
        public static void Draw(int trojkaty, int wierzcholki,int wielokaty)
        { 
            _spriteBatch.Begin();
            // The three counters share one row at x = 10, 350 and 750, 10 pixels from the top.
            _spriteBatch.DrawString(_font, "Trojkatow: " + trojkaty, _fontPos, Color.White);
            _spriteBatch.DrawString(_font, "Wierzcholkow: " + wierzcholki, _fontPos2, Color.White);
            _spriteBatch.DrawString(_font, "Wielokatow: " + wielokaty, _fontPos3, Color.White);
            _spriteBatch.End();
        }
        /// <summary>
        /// Pusty przebieg rysowania informacji diagnostycznych
        /// </summary>
        public static void DrawDebug()
        {
            // Begins and ends the batch without drawing anything.
            _spriteBatch.Begin();
            _spriteBatch.End();
        }
        /// <summary>
        /// Wyświetlanie okna otwórz i zapisz z odpowiednim czcionkiem
        /// </summary>
        /// <param name="nazwa">Wyświetlenie aktualnej nazwy pliku</param>
        public static void DrawWindow(string nazwa)
        {
            _spriteBatch.Begin();
            // Tinting by 128 in each channel draws the box texture at about half brightness.
            _spriteBatch.Draw(_texture, new Vector2(300, 200), new Color(128,128,128));
            // The text starts 50 pixels right of and below the box corner, with the name on the
            // line after the label.
            _spriteBatch.DrawString(_font, "Nazwa:\n " + nazwa, new Vector2(350, 250), Color.Black);
            _spriteBatch.End();
        }
    }
}
