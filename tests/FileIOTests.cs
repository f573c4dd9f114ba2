/*
 * Builds the starting cube with PolyShape, saves and reopens shapes through the static FileIO
 * paths, and checks the triangles that come back. One test round-trips a cut cube through a
 * temporary file. The other opens the default openPath and checks that its 80 triangles close with
 * consistent winding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Rotplucs;
using Xunit;

public class FileIOTests
{
    static PolyShape Cube()
    {
        var ps = new PolyShape(null, Constants.PolyShapeSize, Constants.PolyShapePos);
        ps.LoadCube();
        return ps;
    }

    // Corner positions of every triangle, in index order.
    static List<Vector3> Corners(PolyShape ps)
    {
        return ps.GetAllIndices().Select(i => ps.VerticesPos(i)).ToList();
    }

    [Fact]
    public void SaveThenOpenGivesTheSameTriangles()
    {
        var ps = Cube();
        // Cuts off the corner (200, 400, 340) with the plane x + y + z = 700.
        ps.CutSurface(new Vector3(0, 700, 0), new Vector3(0, 0, 700), new Vector3(700, 0, 0));
        var before = Corners(ps);
        // The cube alone has 36 indices (12 triangles), so a larger count shows that the cut added
        // triangles.
        Assert.True(before.Count > 36);

        string path = Path.Combine(Path.GetTempPath(), "rotplucs-fileio-test.fbx");
        // The paths are static, so they are restored in finally, and the temporary file is deleted
        // even when a step throws.
        string savePath = FileIO.savePath, openPath = FileIO.openPath;
        try
        {
            FileIO.savePath = FileIO.openPath = path;
            ps.Save();
            ps.Open();
        }
        finally
        {
            FileIO.savePath = savePath;
            FileIO.openPath = openPath;
            File.Delete(path);
        }
        var after = Corners(ps);
        Assert.Equal(before.Count, after.Count);
        // Corners are compared in index order within 0.01, so the file must keep triangle and
        // corner order, not only the shape.
        for (int i = 0; i < before.Count; i++)
            Assert.True((before[i] - after[i]).Length() < 0.01f, "corner " + i + ": " + before[i] + " != " + after[i]);
    }

    [Fact]
    public void OpenedSphereIsClosedAndFacesOut()
    {
        var ps = Cube();
        ps.Open();
        var ind = ps.GetAllIndices();
        Assert.Equal(240, ind.Count);

        // Each directed edge must be new and each edge's reverse must exist, so every edge is
        // shared by exactly two triangles wound opposite ways.
        var edges = new HashSet<Tuple<int, int>>();
        for (int i = 0; i < ind.Count; i += 3)
            for (int k = 0; k < 3; k++)
                Assert.True(edges.Add(Tuple.Create((int)ind[i + k], (int)ind[i + (k + 1) % 3])));
        Assert.All(edges, e => Assert.Contains(Tuple.Create(e.Item2, e.Item1), edges));

        // Like the starting cube, Geometry.Normalna of each triangle points inward.
        Vector3 centre = Vector3.Zero;
        // centre is the mean of all vertices; a positive dot product means the normal points from
        // the triangle's centroid toward it.
        for (int i = 0; i < ps.verticesCount(); i++) centre += ps.VerticesPos(i) / ps.verticesCount();
        for (int i = 0; i < ind.Count; i += 3)
        {
            Vector3 a = ps.VerticesPos(ind[i]), b = ps.VerticesPos(ind[i + 1]), c = ps.VerticesPos(ind[i + 2]);
            Assert.True(Vector3.Dot(Geometry.Normalna(a, b, c), centre - (a + b + c) / 3) > 0, "triangle " + i / 3);
        }
    }
}
