using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Rotplucs;
using Rotplucs.Input;
using Xunit;

public class SculptTests
{
    // A 2000x2000 window at 2000x2000: pixel (x, y) is the point (x - 1500, 1400 - y, 2000) in front of the cube.
    static PolyShape NowaBryla()
    {
        Constants.WindowResolution = new Point(2000, 2000);
        Constants.WindowSize = new Point(2000, 2000);
        CameraInput.Reset();
        MyInput.ConeAngle = 45;
        PolyShape pS = new PolyShape(null, Constants.PolyShapeSize, Constants.PolyShapePos);
        pS.LoadCube();
        return pS;
    }

    static string Stan(PolyShape pS)
    {
        return string.Join(",", pS.GetAllIndices()) + "|" + string.Join(",", Enumerable.Range(0, pS.TrianglesCount).Select(pS.GetPolygons));
    }

    static Vector3 Pozycja(PolyShape pS, int i)
    {
        return pS.VerticesPos(pS.Triangles(i));
    }

    static IEnumerable<int> UzyteWierzcholki(PolyShape pS)
    {
        return pS.GetAllIndices().Select(i => (int)i).Distinct();
    }

    /// <summary>
    /// Each directed edge once and its reverse once, edges inside a polygon hidden, a sphere's Euler
    /// characteristic, and the signed volume: negative as the faces' normals point into the solid.
    /// </summary>
    static void SprawdzZamknieta(PolyShape pS, double oczekiwana)
    {
        var krawedzie = new Dictionary<(int, int), int>(); // directed edge -> its polygon number
        double objetosc = 0;
        for (int i = 0; i < pS.indicesCount(); i += 3)
        {
            for (int j = 0; j < 3; j++)
            {
                var k = (pS.Triangles(i + j), pS.Triangles(i + (j + 1) % 3));
                Assert.False(krawedzie.ContainsKey(k));
                krawedzie[k] = pS.getPolyNumberFromTriangle(i);
            }
            Vector3 a = Pozycja(pS, i), b = Pozycja(pS, i + 1), c = Pozycja(pS, i + 2);
            objetosc += ((double)a.X * ((double)b.Y * c.Z - (double)b.Z * c.Y) + (double)a.Y * ((double)b.Z * c.X - (double)b.X * c.Z)
                + (double)a.Z * ((double)b.X * c.Y - (double)b.Y * c.X)) / 6;
        }
        foreach (var k in krawedzie)
        {
            Assert.True(krawedzie.TryGetValue((k.Key.Item2, k.Key.Item1), out int sasiad));
            Assert.True(sasiad != k.Value || !pS.IsVisibleEdge(k.Key.Item1, k.Key.Item2));
        }
        Assert.Equal(2, UzyteWierzcholki(pS).Count() - krawedzie.Count / 2 + pS.TrianglesCount);
        Assert.Equal(oczekiwana, objetosc, 1e4);
    }

    // Every vertex left in use lies on the kept side of the cut (the one with the block's centre), or within the hair by it.
    static void NaZachowanejStronie(PolyShape pS, Vector3 first, Vector3 second, Vector3 point)
    {
        Plaszczyzna ciecie = new Plaszczyzna(point, first, second, Vector3.Zero);
        Assert.All(UzyteWierzcholki(pS), v => Assert.True(Geometry.OdlegloscPktDoPla(pS.VerticesPos(v), ciecie) > -0.02f));
    }

    static void Tnij(PolyShape pS, Vector3 first, Vector3 second, Vector3 point)
    {
        pS.CutSurface(first, second, point);
        NaZachowanejStronie(pS, first, second, point);
    }

    // A left-button stroke through the given pixels (x, y, x, y, ...), released at the last one.
    static void Pociagniecie(PolyShape pS, params int[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2)
        {
            MyInput.SetState(xy[i], xy[i + 1], ButtonState.Pressed, ButtonState.Released);
            OtherInput.Update(pS);
        }
        MyInput.SetState(xy[xy.Length - 2], xy[xy.Length - 1], ButtonState.Released, ButtonState.Released);
        OtherInput.Update(pS);
    }

    [Theory]
    // through a corner: cuts off vertex 6 only; its faces' hidden diagonals are cut at virtual points
    [InlineData(120, 400, 340, 200, 330, 340, 200, 400, 250, 16, -217516000)]
    // through the middle: a tilted plane takes the top face and all four side faces' diagonals
    [InlineData(-300, -30, -400, 300, 30, -400, 0, 40, 400, 12, -114240000)]
    // 0.0007 past vertex 6, which stays: the cut points on its edges lie off the edges on the plane itself
    [InlineData(-800, -599, 2000, 1199, 1398, 2000, 1199, 1398, 102000, 16, -163254292)]
    public void CutLeavesClosedMeshOnKeptSide(float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3, int trojkaty, double objetosc)
    {
        PolyShape pS = NowaBryla();
        Tnij(pS, new Vector3(x1, y1, z1), new Vector3(x2, y2, z2), new Vector3(x3, y3, z3));
        Assert.Equal(trojkaty, pS.TrianglesCount);
        SprawdzZamknieta(pS, objetosc);
    }

    [Fact]
    public void LongStrokeIsCutEvery20Points()
    {
        PolyShape pS = NowaBryla();
        // 20 points from (100, 450) to (250, 300) cut off the edge 6-7; the release at (-300, 150) cuts the top
        // away and crosses the back face's diagonal 3-4, which the first cut left between two polygons.
        int[] xy = Enumerable.Range(0, 20).SelectMany(i => new[] { 1600 + i * 150 / 19, 950 + i * 150 / 19 }).Concat(new[] { 1200, 1250 }).ToArray();
        Pociagniecie(pS, xy);

        Vector3 p0 = new Vector3(100, 450, 2000), p1 = new Vector3(250, 300, 2000), p2 = new Vector3(-300, 150, 2000), w = new Vector3(0, 0, 100000);
        NaZachowanejStronie(pS, p0, p1, p1 + w);
        NaZachowanejStronie(pS, p1, p2, p2 + w);
        // the square's part under the line from (200, 286.36) to (-200, 177.27), times the depth 680
        SprawdzZamknieta(pS, -252727.2727 * 680);
    }

    [Fact]
    public void StraightStrokeCutsTwiceInOnePlane()
    {
        PolyShape pS = NowaBryla();
        // 30 points along y = 100 - 2x/3: the cut at the 20th point and the one on release lie in one plane,
        // so the second cut runs along the cap of the first
        Pociagniecie(pS, Enumerable.Range(0, 30).SelectMany(i => new[] { 1200 + 30 * i, 1100 + 20 * i }).ToArray());
        SprawdzZamknieta(pS, -200000.0 * 680);
    }

    [Theory]
    // centred: the mouth crosses the face's hidden diagonal; the cut x = 30 across the pit leaves a notched (concave) cap
    [InlineData(0, 0, 100, 30, -500, 30, 500, -124587262.6)]
    // the mouth inside one triangle; after the cut y = -200 under the pit the face's rest touches the pit's rim at one
    // vertex: its edges come back to that vertex mid-chain, and the pit is a hole joined by a bridge of length 0
    [InlineData(-60, -40, 50, -500, -200, 500, -200, -163116666.7)]
    // as above (cut y = -77), with the hole's first triangle starting at the vertex it shares with the outline
    [InlineData(60, -20, 50, -500, -77, 500, -77, -129660666.7)]
    public void DigAddsConeWallsAndACutAfterItStaysClosed(float x, float y, float glebokosc, float x1, float y1, float x2, float y2, double objetosc)
    {
        PolyShape pS = NowaBryla();
        // the apex lies glebokosc under the front face z = 340
        Vector3 to = new Vector3(x, y, 1340 - glebokosc), rot = MyInput.Get3DRot();
        pS.HitSurface(to - rot * 100000, to);

        // 4 walls and the front face with a square hole in place of its triangle(s)
        Assert.Equal(22, pS.TrianglesCount);
        Assert.Equal(11, pS.PolygonCount);
        Vector3[] stozek = Geometry.CreateCone(to, rot, 45, Constants.ConeHeight);
        int[] pary = { 0, 2, 2, 1, 1, 3, 3, 0 };
        Plaszczyzna[] sciany = Enumerable.Range(0, 4).Select(i => new Plaszczyzna(stozek[4], stozek[pary[2 * i]], stozek[pary[2 * i + 1]], to)).ToArray();
        Assert.DoesNotContain(UzyteWierzcholki(pS), v => sciany.All(s => Geometry.OdlegloscPktDoPla(pS.VerticesPos(v), s) > 0.01f));
        // the pyramid's tip cut off by the face: a square of diagonal 2 * glebokosc
        SprawdzZamknieta(pS, -217600000 + 2.0 * glebokosc * glebokosc * glebokosc / 3);

        Tnij(pS, new Vector3(x1, y1, 0), new Vector3(x2, y2, 0), new Vector3(x1, y1, 1000));
        SprawdzZamknieta(pS, objetosc);
    }

    // The form's button for one frame, then let go.
    static void Przycisk(PolyShape pS, bool cofnij)
    {
        if (cofnij) MyInput.isCofnij = true;
        else MyInput.isPowtorz = true;
        OtherInput.Update(pS);
        OtherInput.Update(pS);
    }

    [Fact]
    public void UndoAndRedoTakeBackAndRepeatWholeEdits()
    {
        PolyShape pS = NowaBryla();
        string szescian = Stan(pS);
        Przycisk(pS, true);
        Assert.Equal(szescian, Stan(pS));

        // a mouse stroke from (-300, 250) to (300, 150) takes the top of the cube
        Pociagniecie(pS, 1200, 1150, 1800, 1250);
        string poCieciu = Stan(pS);
        Assert.NotEqual(szescian, poCieciu);
        Przycisk(pS, true);
        Assert.Equal(szescian, Stan(pS));
        Przycisk(pS, false);
        Assert.Equal(poCieciu, Stan(pS));

        // a dig after an undo drops the undone cut, and is itself taken back whole
        Przycisk(pS, true);
        pS.HitSurface(Vector3.Zero, new Vector3(0, 0, 1240));
        string poKopaniu = Stan(pS);
        Przycisk(pS, false);
        Assert.Equal(poKopaniu, Stan(pS));
        Przycisk(pS, true);
        Assert.Equal(szescian, Stan(pS));
    }
}
