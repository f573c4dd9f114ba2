/*
 * Keeps the form handed to Init so that ShowInfo can show a message box, set the public Exit flag
 * and close that form; Init has to run before any error is reported.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rotplucs
{
    class NotUsed
    {
        public NotUsed() {
        }
    }

    public static class Error
    {
        static RotplucsForm _form;
        public static bool Exit = false;

        internal static void Init(RotplucsForm rotplucsForm)
        {
            _form = rotplucsForm;
        }

        static void ShowInfo(string p)
        {
            System.Windows.Forms.MessageBox.Show(p);
            Exit = true;
            _form.Close();
        }

        internal static void NoVertices()
        {
            ShowInfo("Nie pozostało nic do rzeźbienia.");
        }
    }
}
