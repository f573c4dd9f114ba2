/*
 * Ordered keyframes for one animated object; the first keyframe also supplies each channel's
 * default value.
 */
using System.Collections.Generic;

namespace FBX
{
    public class KeyframeSequence
    {
        public List<KeyframeNode> Keyframes;
        public KeyframeSequence()
        {
            Keyframes = new List<KeyframeNode>();
        }
        public int KeyCount
        {
            get { return Keyframes.Count; }
        }
        internal double Default(char co, char os)
        {
            // Throws on an empty list, which NodeModel.SetTransform avoids by checking KeyCount
            // first.
            return Keyframes[0].GetValue(co, os);
        }
    }
}
