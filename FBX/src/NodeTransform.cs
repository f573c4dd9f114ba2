/*
 * Transform node of a model, splitting its children into translation, rotation and scale groups by
 * the first value "T", "R" or "S".
 */
namespace FBX
{
    public class NodeTransform : FBXNode
    {
        public NodeTransform(string token)
            : base(token)
        { }

        public NodeModification T
        {
            // A child with no values makes the predicate throw on Attributes[0].
            get { return (NodeModification)Childs.Find(a => a.Attributes[0].ToString() == "\"T\""); }
        }
        public NodeModification R
        {
            get { return (NodeModification)Childs.Find(a => a.Attributes[0].ToString() == "\"R\""); }
        }

        public NodeModification S
        {
            get { return (NodeModification)Childs.Find(a => a.Attributes[0].ToString() == "\"S\""); }
        }
    }
}
