namespace Cyratia.Api.Login
{
    /// <summary>
    /// Lets pre-login plugins read or change which user is being authenticated.
    /// </summary>
    public interface IUserState
    {
        /// <summary>
        /// Username of the user being authenticated, valid only while <em>authenticating</em>. Authentication is successful when exactly one user is found.
        /// </summary>
        string Username { get; set; }

        /// <summary>
        ///  The surrogate unique identifier of the user being authenticated. This (and UserName) is set by Cyratia core after authentication succeeds and is supplied by plugins that come after it.
        ///  Anything except a plugin of type LoginPlugin should ignore this field.
        /// </summary>
        int? UserId { get; set; }
    }
}
