/*
 * Takes container; Take returns its first Take child, or null.
 */
namespace FBX
{
    public class NodeTakes : FBXNode
    {
        public NodeTakes(string token)
            : base(token)
        { }

        public NodeTake Take
        {
            get { return (NodeTake)Childs.Find(a => a.Name == "Take"); }
        }
    }
}
