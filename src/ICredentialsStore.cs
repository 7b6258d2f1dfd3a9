namespace Cyratia.Api
{
    /// <summary>
    /// Provides secure access to usernames and passwords.
    /// </summary>
    public interface ICredentialsStore
    {
        /// <summary>
        /// Gets a credential with a specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="accountName"></param>
        /// <param name="accountPassword"></param>
        void GetCredentials(string name, out string accountName, out string accountPassword);

        /// <summary>
        /// Gets a secret key with a specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="secret"></param>
        void GetSecretKey(string name, out string secret);
    }
}
