namespace Cyratia.Api.Database
{
    /// <summary>
    /// Creates named stored procedure requests. Components receive a wrapper that sponsors each
    /// created request.
    /// </summary>
    public interface IDbRequestFactory
    {
        /// <summary>
        /// Creates a request ready to accept parameters and temporary tables. Will also add the connection parameters and "run user" parameter automatically.
        /// </summary>
        /// <param name="requestName"></param>
        /// <returns></returns>
        IDbRequest CreateRequest(string requestName);
    }
}
