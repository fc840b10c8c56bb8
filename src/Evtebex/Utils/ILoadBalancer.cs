using System.Collections.Generic;

namespace Evtebex.Utils
{
    public interface ILoadBalancer
    {
        /// <summary>
        /// The returned node is the handle for Remove.
        /// </summary>
        LinkedListNode<ILoadBalanced> Add( ILoadBalanced item );
        void Remove( LinkedListNode<ILoadBalanced> node );
    }
}
