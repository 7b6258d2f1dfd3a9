/*
 * Wraps another request factory so that every request it creates is registered with a given
 * sponsor before being returned. CustomComponent builds one around its own Sponsor.
 */
namespace Cyratia.Api.Database
{
    /// <summary>
    /// Automatically sponsors hosting component of requests produced routed through this factory.
    /// </summary>
    internal sealed class SponsoringRequestFactory : IDbRequestFactory
    {
        private readonly IDbRequestFactory innerFactory;
        private readonly IClientSponsor sponsor;

        public SponsoringRequestFactory(IDbRequestFactory innerFactory, IClientSponsor sponsor)
        {
            this.innerFactory = innerFactory;
            this.sponsor = sponsor;
        }

        public IDbRequest CreateRequest(string requestName)
        {
            var request = innerFactory.CreateRequest(requestName);

            // The result is ignored, so a request that cannot be sponsored is still returned, with
            // no error.
            sponsor.TryRegister(request);

            return request;
        }
    }
}
