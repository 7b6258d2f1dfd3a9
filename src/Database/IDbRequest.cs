using System;
using System.Data;

namespace Cyratia.Api.Database
{
    /// <summary>
    /// Represents an executable SPROC with parameters and result sets. Provides control of when the SPROC is executed.
    /// </summary>
    /// <remarks>
    /// The actual request is not executed until (unless) either of <see cref="ExecuteNonQuery()"/> or <see cref="GetDataSet()"/> are called.
    /// </remarks>
    public interface IDbRequest : IDisposable
    {
        /// <summary>
        /// Gets the name of the SPROC.
        /// </summary>
        string RequestName { get; }
        /// <summary>
        /// Gets the return code of the request.
        /// </summary>
        /// <remarks>
        /// After <see cref="ExecuteNonQuery()"/> or <see cref="GetDataSet()"/> have been called, this property holds the return code from the request.
        /// </remarks>
        int ReturnCode { get; }

        /// <summary>
        /// Sets a parameter in the request with a value given as an <c>object</c>.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        void SetParameter(string name, object value);

        /// <summary>
        /// Adds a temporary table parameter for the next invocation of the SPROC.
        /// </summary>
        /// <param name="table"></param>
        void AddTempTable(DataTable table);

        /// <summary>
        /// Executes the request and returns a data set.
        /// </summary>
        /// <returns></returns>
        DataSet GetDataSet();

        /// <summary>
        /// Executes the request to produce a potential return code, otherwise no result.
        /// </summary>
        void ExecuteNonQuery();
    }
}
