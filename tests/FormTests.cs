/*
 * Drives RotplucsForm and the static input classes. Some tests click buttons or set values in
 * code, while others send real pointer and key events through the X server with Xlib and XTest, so
 * they need an X display and those libraries. MyInput flags are static and read true once before
 * clearing, and the tests rely on that. The last test runs SculptorGame on the form's draw surface
 * and ends the run by closing the form from a timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Rotplucs;
using Rotplucs.Input;
using Xunit;

public class FormTests
{
    /// <summary>
    /// XOpenDisplay with IntPtr.Zero opens the display named by the DISPLAY environment variable.
    /// </summary>
    [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
    [DllImport("libX11")] static extern int XFlush(IntPtr display);
    [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, IntPtr delay);
    /// <summary>
    /// A screen of -1 means the current screen, and a zero delay sends the event at once.
    /// </summary>
    [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);
    [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, IntPtr delay);

    // A click and keys (X keysyms) go through the X server as a user's do, and the form takes them.
    static void Klik(IntPtr display, Control c)
    {
        // The pointer moves to the control's centre in screen coordinates, then button 1 is
        // pressed and released.
        System.Drawing.Point p = c.PointToScreen(new System.Drawing.Point(c.Width / 2, c.Height / 2));
        XTestFakeMotionEvent(display, -1, p.X, p.Y, IntPtr.Zero);
        XTestFakeButtonEvent(display, 1, true, IntPtr.Zero);
        XTestFakeButtonEvent(display, 1, false, IntPtr.Zero);
        Odbierz(display);
    }

    static void Klawisze(IntPtr display, params int[] keysyms)
    {
        foreach (int k in keysyms)
        {
            // Keysyms are mapped to keycodes of the current keyboard map, and each key is pressed
            // and released before the next.
            byte kod = XKeysymToKeycode(display, (IntPtr)k);
            XTestFakeKeyEvent(display, kod, true, IntPtr.Zero);
            XTestFakeKeyEvent(display, kod, false, IntPtr.Zero);
        }
        Odbierz(display);
    }

    static void Odbierz(IntPtr display)
    {
        // XFlush pushes the queued fake events to the server; otherwise they could still sit in
        // the client buffer while the loop runs.
        XFlush(display);
        // A message loop, as the game runs on the form, takes them for a moment.
        ApplicationContext petla = new ApplicationContext();
        Timer zegar = new Timer { Interval = 300 };
        // The Windows Forms timer ticks on this thread, so after about 300 ms it ends
        // Application.Run, which pumps messages until then.
        zegar.Tick += delegate { zegar.Dispose(); petla.ExitThread(); };
        zegar.Start();
        Application.Run(petla);
    }

    [Fact]
    public void ButtonsSetTheirFlagsAndTheAngleReachesTheCone()
    {
        // Each reader consumes its flag, so a second call tells a flag set once from one that
        // stays set.
        var flagi = new Dictionary<string, Func<bool>>
        {
            { "Cofnij", () => MyInput.IsCofnijEdycje() }, { "Powtórz", () => MyInput.IsPowtorzEdycje() },
            { "Zapisz", () => MyInput.IsZapisRzezbe() }, { "Otwórz", () => MyInput.IsOdczytRzezbe() },
            { "Reset widoku", () => MyInput.IsResetWidoku() }, { "Nowy", () => MyInput.IsNewPolyShape() }
        };
        using (RotplucsForm form = new RotplucsForm())
        {
            form.Show();
            Assert.Equal(45, MyInput.ConeAngle);
            Control panel = form.Controls.OfType<FlowLayoutPanel>().Single();
            // FlowLayoutPanel derives from Panel, so it is excluded to find the one draw surface.
            Control surface = form.Controls.OfType<Panel>().Single(c => !(c is FlowLayoutPanel));
            Assert.Equal(surface.Width, Constants.WindowSize.X);
            Assert.Equal(surface.Height, Constants.WindowSize.Y);
            Button[] przyciski = panel.Controls.OfType<Button>().ToArray();
            // Both sides are sorted, so the order of the buttons on the panel doesn't matter.
            Assert.Equal(flagi.Keys.OrderBy(k => k), przyciski.Select(b => b.Text).OrderBy(k => k));
            foreach (Button b in przyciski)
            {
                Assert.False(flagi[b.Text]());
                b.PerformClick();
                // A flag counts once.
                Assert.True(flagi[b.Text](), b.Text);
                Assert.False(flagi[b.Text](), b.Text);
            }
            panel.Controls.OfType<NumericUpDown>().Single().Value = 30;
            Assert.Equal(30, MyInput.ConeAngle);
        }
    }

    [Fact]
    public void GameKeysClickNoFocusedButtonAndTypedDigitsSetTheAngle()
    {
        using (RotplucsForm form = new RotplucsForm())
        {
            form.Show();
            Control panel = form.Controls.OfType<FlowLayoutPanel>().Single();
            NumericUpDown kat = panel.Controls.OfType<NumericUpDown>().Single();
            Button nowy = panel.Controls.OfType<Button>().Single(b => b.Text == "Nowy");
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            // The angle box has had the focus, then Nowy was clicked; space and Enter don't click it again.
            Klik(display, kat);
            Klik(display, nowy);
            // Reading the flag clears it here, so false after space and Enter means neither key
            // clicked the focused button again.
            Assert.True(MyInput.IsNewPolyShape());
            Klawisze(display, 0x20, 0xff0d);
            Assert.False(MyInput.IsNewPolyShape());
            // 2, 0, Tab typed into the box over its selected text
            Klik(display, kat);
            kat.Select(0, kat.Text.Length);
            // Tab moves the focus out of the box, which makes it take the typed text as its Value.
            Klawisze(display, 0x32, 0x30, 0xff09);
            Assert.Equal(20, MyInput.ConeAngle);
        }
    }

    [Fact]
    public void NewGivesTheStartingCubeAndResetTheStartingView()
    {
        PolyShape pS = new PolyShape(null, Constants.PolyShapeSize, Constants.PolyShapePos);
        pS.LoadCube();
        pS.CutSurface(new Vector3(0, 700, 0), new Vector3(0, 0, 700), new Vector3(700, 0, 0));
        // OtherInput.Update reads the flag set here and replaces the cut shape with the starting
        // cube: 12 triangles, 8 vertices, 6 polygons.
        MyInput.isNew = true;
        OtherInput.Update(pS);
        Assert.Equal(new[] { 12, 8, 6 }, new[] { pS.TrianglesCount, pS.VerticesCount, pS.PolygonCount });

        CameraInput.cameraPos.Z -= 500;
        // a turn started with the arrows stops with the reset
        CameraInput.cameraRot.X -= 0.05f;
        MyInput.isReset = true;
        MyInput.Update();
        Assert.Equal(Constants.StartingCameraPos, CameraInput.cameraPos);
        Assert.Equal(Matrix.Identity, CameraInput.worldDefinedByCamera);
    }

    [Fact]
    public void GameStartsOnTheFormWithoutDevicesAndEndsWhenItCloses()
    {
        RotplucsForm form = new RotplucsForm();
        form.Show();
        SculptorGame game = new SculptorGame(form.getDrawSurface());
        int klatki = 0;
        // The timer ticks while game.Run is running, so the tenth tick, about 500 ms in, closes
        // the form, which lets Run return and disposes the form.
        Timer zegar = new Timer { Interval = 50 };
        zegar.Tick += delegate
        {
            // The content is loaded and frames go on until the window is closed.
            if (++klatki == 10) form.Close();
        };
        zegar.Start();
        game.Run();
        zegar.Dispose();
        Assert.True(form.IsDisposed);
        Assert.True(Constants.WindowResolution.Y > 0);
        // The three device fields of MyInput stay null after a full run.
        Assert.Null(MyInput._3Dx);
        Assert.Null(MyInput._CS2);
        Assert.Null(MyInput._MS);
    }
}
