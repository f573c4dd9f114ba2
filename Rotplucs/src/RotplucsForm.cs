using System;
using System.Drawing;
using System.Windows.Forms;
using Rotplucs.Input;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace Rotplucs
{
    //Okno programu: powierzchnia rysowania rzezby i przyciski
    public class RotplucsForm : Form
    {
        private readonly Panel drawSurface;
        private readonly NumericUpDown katStozka;
        //Przyciski myszy wcisniete nad powierzchnia rysowania
        private MouseButtons wcisniete = MouseButtons.None;

        public RotplucsForm()
        {
            Text = "Rotplucs";
            ClientSize = new Size(1100, 800);
            FlowLayoutPanel przyciski = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 130, FlowDirection = FlowDirection.TopDown };
            przyciski.Controls.Add(Przycisk("Cofnij", delegate { MyInput.isCofnij = true; }));
            przyciski.Controls.Add(Przycisk("Powtórz", delegate { MyInput.isPowtorz = true; }));
            przyciski.Controls.Add(Przycisk("Zapisz", delegate { MyInput.isZapis = true; }));
            przyciski.Controls.Add(Przycisk("Otwórz", delegate { MyInput.isOdczyt = true; }));
            przyciski.Controls.Add(Przycisk("Reset widoku", delegate { MyInput.isReset = true; }));
            przyciski.Controls.Add(Przycisk("Nowy", delegate { MyInput.isNew = true; }));
            przyciski.Controls.Add(new Label { Text = "Kąt stożka", AutoSize = true });
            // The cone code divides by the tangent of the angle, so it stays between 1 and 89.
            katStozka = new NumericUpDown { Minimum = 1, Maximum = 89, Value = 45 };
            katStozka.ValueChanged += delegate { MyInput.ConeAngle = (int)katStozka.Value; };
            przyciski.Controls.Add(katStozka);
            MyInput.ConeAngle = (int)katStozka.Value;

            drawSurface = new Panel { Dock = DockStyle.Fill };
            drawSurface.Resize += delegate { UstawRozmiar(); };
            drawSurface.MouseMove += Mysz;
            drawSurface.MouseDown += delegate(object sender, MouseEventArgs e) { wcisniete |= e.Button; Mysz(sender, e); };
            drawSurface.MouseUp += delegate(object sender, MouseEventArgs e) { wcisniete &= ~e.Button; Mysz(sender, e); };
            Controls.Add(drawSurface);
            Controls.Add(przyciski);
            UstawRozmiar();

            Error.Init(this);
        }

        //Klawisze czytane przez gre: Backspace, Enter, spacja, strzalki, Home, End i litery
        private static bool KlawiszGry(Keys k)
        {
            return k == Keys.Back || k == Keys.Enter || k == Keys.Space || (k >= Keys.End && k <= Keys.Down) || (k >= Keys.A && k <= Keys.Z);
        }

        // A game key goes to the game only, whichever control has the focus: its press is taken
        // here, before a focused button or the angle box sees it.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return KlawiszGry(keyData & Keys.KeyCode) || base.ProcessCmdKey(ref msg, keyData);
        }

        // Its release too (WM_KEYUP), on which a focused button clicks for Space.
        protected override bool ProcessKeyPreview(ref Message m)
        {
            return (m.Msg == 0x101 && KlawiszGry((Keys)(int)m.WParam)) || base.ProcessKeyPreview(ref m);
        }

        //Uchwyt powierzchni, na ktorej rysuje gra
        public IntPtr getDrawSurface()
        {
            return drawSurface.Handle;
        }

        private Button Przycisk(string tekst, EventHandler klik)
        {
            Button b = new Button { Text = tekst, Width = 120 };
            b.Click += klik;
            return b;
        }

        private void UstawRozmiar()
        {
            Constants.WindowSize = new Microsoft.Xna.Framework.Point(drawSurface.Width, drawSurface.Height);
        }

        private void Mysz(object sender, MouseEventArgs e)
        {
            MyInput.SetState(e.X, e.Y, Stan(MouseButtons.Left), Stan(MouseButtons.Right));
        }

        private ButtonState Stan(MouseButtons przycisk)
        {
            return (wcisniete & przycisk) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
