namespace Cyratia.Api.Login
{
    /// <summary>
    /// Base class for login plugins that run before the user is authenticated.
    /// </summary>
    public abstract class PreLoginPlugin : LoginPlugin
    {
        /// <summary>
        /// Implement the pre-authentication logic here. Exceptions are converted by
        /// InvokeBeforeLogin before they reach the host.
        /// </summary>
        public abstract void BeforeLogin();

        /// <summary>
        /// State of the user being authenticated.
        /// </summary>
        public IUserState UserState { get; set; }

        /// <summary>
        /// Gets a value indicating whether multi-step verification should be skipped.
        /// </summary>
        public virtual bool SkipMultiStepVerification => false;

        /// <summary>
        /// Called by the host. Any exception leaving BeforeLogin is converted before crossing the
        /// process boundary.
        /// </summary>
        internal void InvokeBeforeLogin() => SubstituteException.ConvertThrownExceptions(BeforeLogin);
    }
}
