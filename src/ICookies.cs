namespace Cyratia.Api
{
    /// <summary>
    /// Provides access to HTTP cookies.
    /// </summary>
    public interface ICookies
    {
        /// <summary>
        /// Gets a cookie value if the cookie is found, otherwise <c>null</c>.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string this[string name] { get; }
    }
}
