using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Rotplucs;
using Rotplucs.Input;
using Xunit;

public class FormTests
{
    [Fact]
    public void ButtonsSetTheirFlagsAndTheAngleReachesTheCone()
    {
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
            Control surface = form.Controls.OfType<Panel>().Single(c => !(c is FlowLayoutPanel));
            Assert.Equal(surface.Width, Constants.WindowSize.X);
            Assert.Equal(surface.Height, Constants.WindowSize.Y);
            Button[] przyciski = panel.Controls.OfType<Button>().ToArray();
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
    public void NewGivesTheStartingCubeAndResetTheStartingView()
    {
        PolyShape pS = new PolyShape(null, Constants.PolyShapeSize, Constants.PolyShapePos);
        pS.LoadCube();
        pS.CutSurface(new Vector3(0, 700, 0), new Vector3(0, 0, 700), new Vector3(700, 0, 0));
        MyInput.isNew = true;
        OtherInput.Update(pS);
        Assert.Equal(new[] { 12, 8, 6 }, new[] { pS.TrianglesCount, pS.VerticesCount, pS.PolygonCount });

        CameraInput.cameraPos.Z -= 500;
        MyInput.isReset = true;
        MyInput.Update();
        Assert.Equal(Constants.StartingCameraPos, CameraInput.cameraPos);
    }

    [Fact]
    public void GameStartsOnTheFormWithoutDevicesAndEndsWhenItCloses()
    {
        RotplucsForm form = new RotplucsForm();
        form.Show();
        SculptorGame game = new SculptorGame(form.getDrawSurface());
        int klatki = 0;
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
        Assert.Null(MyInput._3Dx);
        Assert.Null(MyInput._CS2);
        Assert.Null(MyInput._MS);
    }
}
