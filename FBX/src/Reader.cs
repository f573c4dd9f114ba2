/*
 * Parses a text-format FBX file into a tree of FBXNode objects held in Nodes. Open reads the whole
 * file through one shared TextReader: ParseElement calls ParseLine until it returns false at end
 * of file or a closing brace, and ParseLine recurses into ParseElement for each block, so children
 * land in their parent's Childs list. Takes and Objects search only top-level nodes and return
 * null before Open runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FBX
{
    public class Reader
    {
        private TextReader _tr;
        private readonly string _path;

        public List<FBXNode> Nodes = new List<FBXNode>();

        public Reader(string path)
        {
            _path = path;
        }

        public void Open()
        {
            _tr = new StreamReader(_path);
            try
            {
                ParseElement(Nodes);
            }
            finally
            {
                _tr.Close();
            }
        }

        private void ParseElement(List<FBXNode> nodes)
        {
            while (ParseLine(_tr.ReadLine(), nodes)) { }
        }

        private bool ParseLine(string line, List<FBXNode> nodes)
        {
            if (line == null) return false;
            line = OmitWhiteSpace(line);
            if (line == null) return true;
            if (line[0] == ';') return true;
            // A closing brace ends the ParseElement loop of the current block and returns control
            // to its parent.
            if (line[0] == '}') return false;
            int i = 0;
            while (i < line.Length && line[i] != ':') i++;
            // A line with no colon holds no node and is skipped.
            if (i == line.Length) return true;

            string token = line.Substring(0, i);
            line = line.Remove(0, i + 1);
            // For Model: "a", "Limb" { the values become "a" and "Limb", and the following lines
            // up to the matching brace become its children.
            int i2 = line.LastIndexOf('{');
            bool isBlock = false;
            if (i2 >= 0)
            {
                line = line.Remove(i2);
                isBlock = true;
            }
            else
                while (true)
                {
                    // Values can continue on following lines; they are joined while the next line
                    // begins with a comma or this one ends with one, up to the end of the file.
                    char tmp = (char)_tr.Peek();
                    // Leading spaces and tabs of the next line are consumed one at a time so Peek
                    // sees its first real character; at end of file Peek gives -1, which the next
                    // test rejects.
                    if (tmp == ' ' || tmp == '\t') _tr.Read();
                    else if (_tr.Peek() >= 0 && (tmp == ',' || line.EndsWith(",")))
                        line += _tr.ReadLine();
                    else 
                        break;
                }
            line = line.Trim();
            string[] lin = line.Split(',');
            nodes.Add(FBXNodeFactory.Get(token, lin[0]));
            foreach (string s in lin)
            {
                var tmp = OmitWhiteSpace(s);
                // Empty parts, such as the one after a trailing comma, are dropped; only leading
                // whitespace is removed from each value.
                if (tmp != null)
                    nodes.Last().Attributes.Add(new StringNode(tmp));
            }
            if (isBlock)
            {
                ParseElement(nodes.Last().Childs);
            }
            return true;
        }
        private string OmitWhiteSpace(string line)
        {
            int i = -1;
            do
            {
                i++;
                // Returns null when the line holds only spaces and tabs, which callers treat as blank.
                if (i == line.Length) return null;
            } while (line[i] == ' ' || line[i] == '\t');
            return line.Remove(0, i);
        }
        public NodeTakes Takes
        {
            get { return (NodeTakes)Nodes.Find(a => a.Name == "Takes"); }
        }

        public NodeObjects Objects
        {
            get { return (NodeObjects)Nodes.Find(a => a.Name == "Objects"); }
        }
    }
}
