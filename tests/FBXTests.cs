/*
 * Writes a small ASCII FBX text to a temporary file and opens it with Reader, then checks the
 * parsed tree, the take's bone models and the mesh lists. Edits are saved with Writer and read
 * back to see that they survive. xUnit builds a new instance for each test, so each test gets its
 * own folder, which Dispose deletes with its files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FBX;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The FBX library's public calls: read, write, mesh lists and rotation keys of a take.
    /// </summary>
    public class FBXTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FBXTests" + Guid.NewGuid());

        // A comment, a mesh whose lists go on over two lines (after ',' and before ','), and a
        // take with two bones whose T, R and S channels all hold 1.
        private static readonly string Plik = "; FBX 6.1.0 project file\n" +
            "Objects:  {\n  Geometry: 1, \"Geometry::Cube\", \"Mesh\" {\n" +
            "    Vertices: *9 {\n      a: 0,0,0,1,0,0,\n      0,1.5,0\n    }\n" +
            "    PolygonVertexIndex: *3 {\n      a: 0,1\n      ,-3\n    }\n  }\n}\n" +
            "Takes:  {\n  Current: \"Take 001\"\n  Take: \"Take 001\" {\n" + Kosc("Bone1") + Kosc("Bone2") + "  }\n}\n";

        /// <summary>
        /// Returns one bone's Model block: a Version line, then a Transform channel holding T, R
        /// and S channels, each with X, Y and Z channels of one key; the last two braces close
        /// Transform and Model.
        /// </summary>
        private static string Kosc(string nazwa)
        {
            string s = "Model: \"Model::" + nazwa + "\" {\nVersion: 1.1\nChannel: \"Transform\" {\n";
            foreach (char co in "TRS")
            {
                s += "Channel: \"" + co + "\" {\n";
                foreach (char os in "XYZ")
                    s += "Channel: \"" + os + "\" {\nDefault: 1\nKeyVer: 4005\nKeyCount: 1\nKey: 0,1,L\n}\n";
                s += "}\n";
            }
            return s + "}\n}\n";
        }

        public FBXTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Each call overwrites in.fbx in the same folder and opens it before returning, so the
        /// returned reader already holds the parsed Nodes.
        /// </summary>
        private Reader Wczytaj(string tekst)
        {
            string path = Path.Combine(_folder, "in.fbx");
            File.WriteAllText(path, tekst);
            Reader reader = new Reader(path);
            reader.Open();
            return reader;
        }

        // Saves the tree and reads the written file back.
        private Reader Przepisz(Reader reader)
        {
            // out.fbx is overwritten on each call and parsed anew by a second Reader, so checks on
            // the result see only what Writer put in the file.
            string path = Path.Combine(_folder, "out.fbx");
            new Writer(reader.Nodes).Save(path);
            Reader wynik = new Reader(path);
            wynik.Open();
            return wynik;
        }

        private static string Drzewo(IEnumerable<FBXNode> nodes)
        {
            // Works recursively: each node becomes Name(attributes joined by |){children}. For
            // example, the Current node with one quoted attribute and no children gives
            // Current("Take 001"){}.
            return string.Concat(nodes.Select(n => n.Name + "(" + string.Join("|", n.Attributes) + "){" + Drzewo(n.Childs) + "}"));
        }

        private static List<StringNode> Wartosc(FBXNode node, string nazwa)
        {
            // List.Find gives null when no child has that name, and reading Attributes then
            // throws, so a missing child fails the test with an exception.
            return node.Childs.Find(a => a.Name == nazwa).Attributes;
        }

        [Fact]
        public void ReadAndWrite_GiveTheSameNodesBack()
        {
            Reader reader = Wczytaj(Plik);

            Assert.Equal(new[] { "Objects", "Takes" }, reader.Nodes.Select(n => n.Name));
            // Take(1) here is the LINQ call, which keeps only the first child of the Takes node.
            Assert.Equal("Current(\"Take 001\"){}", Drzewo(reader.Takes.Childs.Take(1)));
            Assert.Equal(new[] { "\"Model::Bone1\"", "\"Model::Bone2\"" }, reader.Takes.Take.Kosci.Select(k => k.Attributes[0].ToString()));
            Assert.Equal(Drzewo(reader.Nodes), Drzewo(Przepisz(reader).Nodes));
            // Tab indents are read as the spaces are.
            Assert.Equal(Drzewo(reader.Nodes), Drzewo(Wczytaj(Regex.Replace(Plik, "(?m)^ +", m => new string('\t', m.Length / 2))).Nodes));
        }

        [Fact]
        public void SetTransform_WritesRotationKeysInDegrees_AndKeepsTAndS()
        {
            Reader reader = Wczytaj(Plik);
            // The T and S subtrees of both bones are kept as strings before any change, to be
            // compared with the rewritten file at the end.
            string ts = string.Concat(reader.Takes.Take.Kosci.Select(k => Drzewo(new FBXNode[] { k.Transform.T, k.Transform.S })));
            KeyframeSequence sequence = new KeyframeSequence();
            // The third vector holds the frame's rotation in radians; the test expects π/2 to come
            // out as 90 degrees and −π as −180.
            sequence.Keyframes.Add(new KeyframeNode(1, Vector3.Zero, new Vector3((float)Math.PI / 2, 0, -(float)Math.PI), Vector3.Zero));
            sequence.Keyframes.Add(new KeyframeNode(2, Vector3.Zero, new Vector3(0, (float)Math.PI / 2, 0), Vector3.Zero));

            foreach (NodeModel kosc in reader.Takes.Take.Kosci)
                kosc.SetTransform(sequence);
            List<NodeModel> kosci = Przepisz(reader).Takes.Take.Kosci;

            // Degrees per axis at frames 1 and 2; frame n is 3079077200 * n in file time.
            double[][] stopnie = { new[] { 90.0, 0 }, new[] { 0.0, 90 }, new[] { -180.0, 0 } };
            foreach (NodeModel kosc in kosci)
            {
                NodeModification r = kosc.Transform.R;
                NodeXYZ[] osie = { r.X, r.Y, r.Z };
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(stopnie[i][0], Wartosc(osie[i], "Default")[0].ToDouble(), 4);
                    Assert.Equal("2", Wartosc(osie[i], "KeyCount")[0].ToString());
                    Assert.Equal("4005", Wartosc(osie[i], "KeyVer")[0].ToString());
                    List<StringNode> key = Wartosc(osie[i], "Key");
                    // Each key takes five entries: time, value, U, a, n. Dropping positions 1 and
                    // 6 leaves the two times (frame 2 is twice frame 1) and the flags.
                    Assert.Equal(new[] { "3079077200", "U", "a", "n", "6158154400", "U", "a", "n" },
                        key.Where((a, j) => j % 5 != 1).Select(a => a.ToString()));
                    // key[1] and key[6] are the values of frames 1 and 2, checked to four decimal
                    // places, as Default is for frame 1.
                    Assert.Equal(stopnie[i][0], key[1].ToDouble(), 4);
                    Assert.Equal(stopnie[i][1], key[6].ToDouble(), 4);
                }
            }
            Assert.Equal(ts, string.Concat(kosci.Select(k => Drzewo(new FBXNode[] { k.Transform.T, k.Transform.S }))));
        }

        [Fact]
        public void SetTransform_EmptySequence_RemovesTheTransformBlock()
        {
            Reader reader = Wczytaj(Plik);

            foreach (NodeModel kosc in reader.Takes.Take.Kosci)
                kosc.SetTransform(new KeyframeSequence());

            // With no keyframes, each bone has no Transform channel after the rewrite, and only
            // Version is left.
            Assert.All(Przepisz(reader).Takes.Take.Kosci, k => Assert.Equal("Version(1.1){}", Drzewo(k.Childs)));
        }

        [Fact]
        public void IloscAndLista_ReadAndReplaceTheMeshLists()
        {
            Reader reader = Wczytaj(Plik);
            NodeGeometry g = reader.Objects.Geometry;

            // The count comes from the *9 attribute, and the list is joined across both lines,
            // including the line that starts with a comma.
            Assert.Equal(9, g.Vertices.Ilosc);
            Assert.Equal("0|0|0|1|0|0|0|1.5|0", string.Join("|", g.Vertices.Lista));
            Assert.Equal(3, g.Indices.Ilosc);
            Assert.Equal("0|1|-3", string.Join("|", g.Indices.Lista));

            // The count and the list are set separately and kept in step here; the written file
            // then carries *3, writes -2.0 as -2 and writes 1e-3 as 0.001.
            g.Vertices.Ilosc = 3;
            g.Vertices.Lista = new List<StringNode> { new StringNode(0.5), new StringNode(-2.0), new StringNode(1e-3) };
            g.Indices.Ilosc = 1;
            g.Indices.Lista = new List<StringNode> { new StringNode(-1) };
            g = Przepisz(reader).Objects.Geometry;

            Assert.Equal("*3", g.Vertices.Attributes[0].ToString());
            Assert.Equal(3, g.Vertices.Ilosc);
            Assert.Equal("0.5|-2|0.001", string.Join("|", g.Vertices.Lista));
            Assert.Equal(1, g.Indices.Ilosc);
            Assert.Equal("-1", string.Join("|", g.Indices.Lista));
        }
    }
}
