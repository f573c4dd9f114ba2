/*
 * Serialises a node tree back to the same text format: a header comment line, then each top-level
 * node after a blank line, written recursively as name, colon and comma-joined values, with
 * children inside braces indented four spaces per depth level.
 */
using System.Collections.Generic;
using System.IO;

namespace FBX
{
    public class Writer
    {
        private readonly List<FBXNode> _nodes;
        private int _wciecie;
        private TextWriter _tw;

        public Writer(List<FBXNode> nodes)
        {
            _wciecie = 0;
            _nodes = nodes;
        }

        public void Save(string path)
        {
            _tw = new StreamWriter(path);
            _tw.WriteLine("; FBX 6.1.0 project file");
            foreach (FBXNode container in _nodes)
            {
                _tw.WriteLine();
                SaveElement(container);
            }
            _tw.Close();
        }

        private void SaveElement(FBXNode node)
        {
            WriteTab();
            _tw.Write(node.Name + ": ");
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (i > 0) _tw.Write(", ");
                _tw.Write(node.Attributes[i]);
            }
            // A node with no children is written as a single line without braces, even if it was
            // read as a block.
            if (node.Childs.Count > 0)
            {
                _tw.WriteLine("{");
                _wciecie++;
                foreach (FBXNode child in node.Childs)
                {
                    SaveElement(child);
                }
                _wciecie--;
                WriteTab();
                _tw.WriteLine("}");
            }
            else _tw.WriteLine("");
        }

        private void WriteTab()
        {
            for (int j = 0; j < _wciecie; j++) _tw.Write("    ");
        }
    }
}
