namespace Cyratia.Api.Login
{
    /// <summary>
    /// Base class for login plugins that actually authenticate the user.
    /// </summary>
    public abstract class UserAuthenticationPlugin : Plugin
    {
        /// <summary>
        /// Determines whether the specified user and password is valid according to some algorithm.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="exists"></param>
        /// <returns>it returns either the constant string 'OK' (indicating success) or an error message. </returns>
        public abstract string AuthenticateUser(string username, string password, bool exists);

        /// <summary>
        /// The arguments are captured in a closure so the generic conversion wrapper can be used.
        /// The returned string is passed through unchanged.
        /// </summary>
        internal string InvokeAuthenticateUser(string username, string password, bool exists)
            => SubstituteException.ConvertThrownExceptions(() => AuthenticateUser(username, password, exists));
    }
}
