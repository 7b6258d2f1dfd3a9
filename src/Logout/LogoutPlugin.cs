/*
 * Base for logout plugins. The host runs OnLogout through InvokeOnLogout, and the derived code may
 * set RedirectUrl once.
 */
using System;

namespace Cyratia.Api.Logout
{
    /// <summary>
    /// Base class for logout plugins.
    /// </summary>
    public abstract class LogoutPlugin : Plugin
    {
        public abstract void OnLogout();

        internal string RedirectUrl { get; private set; }

        internal void InvokeOnLogout() => SubstituteException.ConvertThrownExceptions(OnLogout);

        protected void SetRedirectUrl(string url)
        {
            // Passing null leaves RedirectUrl null, so a later call still succeeds.
            if (RedirectUrl != null)
                throw new InvalidOperationException("Redirect URL may only be set once.");
            RedirectUrl = url;
        }
    }
}
