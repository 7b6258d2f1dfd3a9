using System;
using System.Runtime.Remoting.Lifetime;

namespace Cyratia.Api
{
    /// <summary>
    /// Adapts the Remoting ClientSponsor to IClientSponsor so components depend only on the
    /// interface.
    /// </summary>
    internal class ClientSponsorWrapper : IClientSponsor
    {
        private readonly ClientSponsor clientSponsor;

        public ClientSponsorWrapper(ClientSponsor clientSponsor)
        {
            this.clientSponsor = clientSponsor;
        }

        public bool TryRegister(object value)
        {
            // Objects that are not MarshalByRefObject are passed by value and have no lease, and
            // one that is not remoted or lives forever has none either, so there is nothing to
            // sponsor; those cases return false rather than throwing.
            if (value is MarshalByRefObject objRef)
                return clientSponsor.Register(objRef);
            else
                return false;
        }

        public void Renew(ILease lease)
        {
            clientSponsor.Renewal(lease);
        }

        public void Close()
        {
            clientSponsor.Close();
        }
    }
}
