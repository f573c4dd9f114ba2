/*
 * Model node inside a take; SetTransform drops its Transform child when the sequence is empty,
 * otherwise rewrites only the R channels.
 */
namespace FBX
{
    public class NodeModel : FBXNode
    {
        public NodeModel(string token)
            : base(token)
        { }

        public NodeTransform Transform
        {
            get { return (NodeTransform)Childs.Find(a => a.Attributes[0].ToString() == "\"Transform\""); }
        }

        public void RemoveTransform()
        {
            Childs.Remove(Transform);
        }

        public void SetTransform(KeyframeSequence sequence)
        {
            if (sequence.KeyCount == 0)
                RemoveTransform();
            else
            {
                // Needs a Transform child holding an R child; if either is missing the lookup
                // returns null.
                Transform.R.SetModification('R', sequence);
            }
        }
    }
}
