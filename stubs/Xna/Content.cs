// Stand-in for the XNA 4.0 framework (renderer and game loop not rebuilt): loads the source files of the
// content (.fx, .spritefont, .png) instead of built .xnb files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Game _game;
        readonly Dictionary<string, object> _loaded = new Dictionary<string, object>();
        public string RootDirectory { get; set; } = "";

        internal ContentManager(Game game) { _game = game; }

        /// <summary>
        /// Reads RootDirectory/assetName plus the ending for T, relative to the working folder.
        /// </summary>
        public T Load<T>(string assetName)
        {
            string path = Path.Combine(RootDirectory, assetName).Replace('\\', Path.DirectorySeparatorChar);
            if (_loaded.TryGetValue(path, out var asset)) return (T)asset;
            var gd = _game.GraphicsDevice;
            if (typeof(T) == typeof(Effect))
                asset = new Effect(gd, File.ReadAllBytes(path + ".fx"));
            else if (typeof(T) == typeof(SpriteFont))
            {
                string xml = File.ReadAllText(path + ".spritefont");
                asset = new SpriteFont(Tag(xml, "FontName"), float.Parse(Tag(xml, "Size"), CultureInfo.InvariantCulture));
            }
            else if (typeof(T) == typeof(Texture2D))
                using (var s = File.OpenRead(path + ".png")) asset = Texture2D.FromStream(gd, s);
            else throw new NotSupportedException(typeof(T).Name);
            _loaded[path] = asset;
            return (T)asset;
        }

        static string Tag(string xml, string name) => Regex.Match(xml, "<" + name + @">\s*(.*?)\s*</" + name + ">").Groups[1].Value;
    }
}
