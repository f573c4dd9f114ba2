/*
 * A single take; Kosci collects its Model children, which the factory builds as NodeModel, so the
 * cast succeeds.
 */
using System.Collections.Generic;
using System.Linq;

namespace FBX
{
    public class NodeTake : FBXNode
    {
        public NodeTake(string token)
            : base(token)
        { }

        public List<NodeModel> Kosci
        {
            get
            {
                var lista = Childs.FindAll(a => a.Name == "Model");
                return lista.Cast<NodeModel>().ToList();
            }
        }
    }
}
