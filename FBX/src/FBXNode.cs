/*
 * Generic node of the parsed tree: a name, its comma-separated values in order, and nested child
 * nodes.
 */
using System.Collections.Generic;

namespace FBX
{
    public class FBXNode
    {
        public string Name;
        public List<StringNode> Attributes = new List<StringNode>();
        public List<FBXNode> Childs = new List<FBXNode>();

        public FBXNode(string token)
        {
            Name = token;
        }
    }
}
