/*
 * Top-level objects node; Geometry returns its first Geometry child, or null if there is none.
 */
namespace FBX
{
    public class NodeObjects : FBXNode
    {
        public NodeObjects(string token)
            : base(token)
        { }
        public NodeGeometry Geometry
        {
            get { return (NodeGeometry)Childs.Find(a => a.Name == "Geometry"); }
        }
    }
}
