using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Input;

namespace Rotplucs
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The form is shown before the game is built, because the game takes the form's draw
            // surface as its target.
            RotplucsForm form = new RotplucsForm();
            form.Show();
            SculptorGame game = new SculptorGame(form.getDrawSurface());
            // Run blocks until the game exits, and it drives the form's message loop.
            game.Run();
        }
    }
}
