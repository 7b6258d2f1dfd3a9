using System.Runtime.Remoting.Lifetime;

namespace Cyratia.Api
{
    /// <summary>
    /// Keeps remoted objects alive for as long as the component needs them.
    /// </summary>
    internal interface IClientSponsor
    {
        /// <summary>
        /// Returns false when the object cannot be sponsored, for example because it has no lease.
        /// </summary>
        bool TryRegister(object obj);

        /// <summary>
        /// Called after the caller has renewed the lease itself.
        /// </summary>
        void Renew(ILease lease);

        /// <summary>
        /// Ends sponsorship of every registered object, after which their leases may expire.
        /// </summary>
        void Close();
    }
}
