namespace Cyratia.Api
{
    /// <summary>
    /// Represents HTTP request headers.
    /// </summary>
    public interface IHttpHeaders
    {
        /// <summary>
        /// Gets a request header value if the header is found, otherwise <c>null</c>.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string this[string name] { get; }
    }
}
