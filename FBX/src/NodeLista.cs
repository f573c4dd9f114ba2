/*
 * List node whose first value is a count written with a leading asterisk and whose first child
 * holds the list items as its values.
 */
using System.Collections.Generic;

namespace FBX
{
    public class NodeLista : FBXNode
    {
        public NodeLista(string token)
            : base(token)
        { }

        public int Ilosc
        {
            // "*24" reads as 24, and setting 24 writes "*24" back.
            get { return Attributes[0].ToIntZGwiazdka(); }

            set
            {
                Attributes[0] = new StringNode("*" + value);
            }
        }

        public List<StringNode> Lista
        {
            get { return Childs[0].Attributes; }
            set { Childs[0].Attributes = value; }
        }
    }
}
