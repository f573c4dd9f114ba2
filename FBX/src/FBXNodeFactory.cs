/*
 * Picks which node class to build for each parsed line. The node name is looked up first, then the
 * line's first value with its quotes, and anything unmatched becomes a plain FBXNode. The chosen
 * class is built through its string constructor, so the typed accessors elsewhere can cast
 * children they find by name or first value.
 */
using System;
using System.Collections.Generic;

namespace FBX
{
    public class FBXNodeFactory
    {
        private static readonly Dictionary<string, Type> TokenDictionary = new Dictionary<string, Type>()
        {
            {"Takes", typeof(NodeTakes)},
            {"Take", typeof(NodeTake)},
            {"Model", typeof(NodeModel)},
            {"Objects", typeof(NodeObjects)},
            {"Geometry", typeof(NodeGeometry)},
            {"Vertices", typeof(NodeLista)},
            {"PolygonVertexIndex", typeof(NodeLista)},
        };
        private static readonly Dictionary<string, Type> AttributeDictionary = new Dictionary<string, Type>()
        {
            {"\"Transform\"", typeof(NodeTransform)},
            {"\"T\"", typeof(NodeModification)},
            {"\"R\"", typeof(NodeModification)},
            {"\"S\"", typeof(NodeModification)},
            {"\"X\"", typeof(NodeXYZ)},
            {"\"Y\"", typeof(NodeXYZ)},
            {"\"Z\"", typeof(NodeXYZ)},
        };

        public static FBXNode Get(string nodeName, string attrName)
        {
            Type type;
            if (TokenDictionary.ContainsKey(nodeName))
                type = TokenDictionary[nodeName];
            else if(AttributeDictionary.ContainsKey(attrName))
                type = AttributeDictionary[attrName];
            else
                type = typeof(FBXNode);
            // Every mapped type needs a public constructor taking one string, or CreateInstance
            // throws; the name, not the value, is passed in.
            return (FBXNode)Activator.CreateInstance(type, nodeName);
        }
    }
}
