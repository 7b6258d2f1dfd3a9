namespace Cyratia.Api
{
    /// <summary>
    /// Provides a way of working with request parameters that is independent of query string, POST form items, or whatever is used by the ASP.NET framework that hosts the plugin.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Getters that take an <c>out</c> parameter return <c>false</c> instead of throwing an exception if the parameter is not found or is not of an acceptable type.
    /// </para>
    /// </remarks>
    public interface IParameters
    {
        /// <summary>
        /// The Get methods throw when the parameter is missing or has the wrong type; the Try
        /// methods return false instead.
        /// </summary>
        string GetString(string name);
        bool TryGetString(string name, out string value);
        int GetInt(string name);
        bool TryGetInt(string name, out int value);
        bool GetBool(string name);
        bool TryGetBool(string name, out bool value);
    }
}
