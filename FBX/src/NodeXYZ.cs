/*
 * One axis of a channel group; SetKey overwrites its Default, KeyCount and Key children from a
 * keyframe sequence.
 */
namespace FBX
{
    public class NodeXYZ : FBXNode
    {
        public NodeXYZ(string token) : base(token)
        { }

        public int KeyCount
        {
            set { Childs.Find(a => a.Name == "KeyCount").Attributes[0] = new StringNode(value); }
        }

        public double Default
        {
            set { Childs.Find(a => a.Name == "Default").Attributes[0] = new StringNode(value); }
        }

        internal void SetKey(char co, char os, KeyframeSequence key)
        {
            Default = key.Default(co, os);
            KeyCount = key.KeyCount;

            // The Key child's values are replaced wholesale, one entry per keyframe, each already
            // holding its own "time, value, suffix" text that Writer joins with commas.
            var nodeTime = Childs.Find(a => a.Name == "Key");
            nodeTime.Attributes.Clear();

            foreach (var keyframe in key.Keyframes)
            {
                nodeTime.Attributes.Add(new StringNode(keyframe.ToString(co, os)));
            }
        }
    }
}
