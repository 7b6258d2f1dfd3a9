using Cyratia.Api.Database;
using System;

namespace Cyratia.Api.Diagnostics
{
    /// <summary>
    /// Provides operations for making error messages available to the core Cyratia application for diagnostic purposes.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Writes an error log message reflecting a caught exception.
        /// This method should be used instead of <c>catch{}</c> in clients where diagnostic logging is desired.
        /// </summary>
        /// <param name="error"></param>
        void LogError(Exception error);

        /// <summary>
        /// Writes an error log message optionally reflecting an exception and a database request.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="error"></param>
        /// <param name="request"></param>
        void LogError(string message, Exception error = null, IDbRequest request = null);
    }
}
