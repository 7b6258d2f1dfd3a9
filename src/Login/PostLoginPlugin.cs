namespace Cyratia.Api.Login
{
    /// <summary>
    /// Base class for login plugins that run after the user is authenticated.
    /// </summary>
    /// <remarks>
    /// This plugin is informative only. It lets you run code after a successful login and perform redirects by using <see cref="PostLoginPlugin.ForwardState"/>.
    /// </remarks>
    public abstract class PostLoginPlugin : LoginPlugin
    {
        public abstract void AfterLogin();

        /// <summary>
        /// Called by the host. Any exception leaving AfterLogin is converted before crossing the
        /// process boundary.
        /// </summary>
        internal void InvokeAfterLogin() => SubstituteException.ConvertThrownExceptions(AfterLogin);
    }
}
