using System.Security.Principal;

namespace Cyratia.Api.Login
{
    public abstract class LoginPlugin : Plugin
    {
        /// <summary>
        /// The internal constructor allows only the login plugin kinds in this assembly to derive
        /// from this class.
        /// </summary>
        internal LoginPlugin()
        {
        }

        /// <summary>
        /// This interface is used to direct users to pages after login.
        /// </summary>
        public IForwardState ForwardState { get; set; }

        /// <summary>
        /// Query string parameters.
        /// </summary>
        public IParameters QueryString { get; set; }

        /// <summary>
        /// HTTP request headers.
        /// </summary>
        public IHttpHeaders HttpHeaders { get; set; }

        /// <summary>
        /// User identity. Set during <see cref="PreLoginPlugin.BeforeLogin"/> and <see cref="PostLoginPlugin.AfterLogin"/>.
        /// </summary>
        public IPrincipal UserPrincipal { get; set; }
    }
}
