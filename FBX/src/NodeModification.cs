/*
 * Channel group for one transform kind, holding X, Y and Z children picked out by their first
 * value.
 */
namespace FBX
{
    public class NodeModification : FBXNode
    {
        public NodeModification(string token)
            : base(token)
        { }

        public NodeXYZ X
        {
            get { return (NodeXYZ)Childs.Find(a => a.Attributes[0].ToString() == "\"X\""); }
        }

        public NodeXYZ Y
        {
            get { return (NodeXYZ)Childs.Find(a => a.Attributes[0].ToString() == "\"Y\""); }
        }

        public NodeXYZ Z
        {
            get { return (NodeXYZ)Childs.Find(a => a.Attributes[0].ToString() == "\"Z\""); }
        }

        /// <summary>
        /// All three axes are filled from the same sequence, each reading its own component of the
        /// chosen kind.
        /// </summary>
        internal void SetModification(char typModyfikacji, KeyframeSequence sequence)
        {
            X.SetKey(typModyfikacji, 'X', sequence);
            Y.SetKey(typModyfikacji, 'Y', sequence);
            Z.SetKey(typModyfikacji, 'Z', sequence);
        }
    }
}
