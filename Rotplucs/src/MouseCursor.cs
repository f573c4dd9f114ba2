/*
 * Draws a cursor texture at the last point passed to Update, using a sprite batch of its own. Load
 * has to run before Draw, since Draw uses the batch and texture that Load stores.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Rotplucs.Input;

namespace Rotplucs
{
    //Kursor myszy   
    internal static class MouseCursor
    {
        private static SpriteBatch _spriteBatch;
        private static Vector2 _mousePos;
        private static Texture2D _mouseTexture;

        public static void Load(Texture2D texture2D, GraphicsDevice graphicsDevice)
        {
            _spriteBatch = new SpriteBatch(graphicsDevice);
            _mousePos = Vector2.Zero;
            _mouseTexture = texture2D;
        }
        public static void Draw()
        {
            _spriteBatch.Begin();
            // The origin is Vector2.Zero, so the texture's top-left corner sits on the point,
            // drawn unscaled and untinted.
            _spriteBatch.Draw(_mouseTexture, _mousePos, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            _spriteBatch.End();
        }

        public static void Update(Point p)
        {
            _mousePos.X = p.X;
            _mousePos.Y = p.Y;
        }
    }
}
