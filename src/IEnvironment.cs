namespace Cyratia.Api
{
    /// <summary>
    /// This interface provides general access to variables describing the environment in which the component is executed.
    /// </summary>
    /// <remarks>
    /// The properties of this interface are immutable after authentication is performed. Before authentication is performed, they are mutable so that your authentication algorithm may choose to use this for lookups.
    /// </remarks>
    public interface IEnvironment
    {
        /// <summary>
        ///  Gets the root URL of where the root of the virtual directory where Cyratia is accessed.
        /// </summary>
        string RootPath { get; }
        /// <summary>
        /// Gets the root URL of where the plugins and forms (i.e. the plugins directory) is accessed.
        /// </summary>
        string PluginsPath { get; }
        /// <summary>
        /// Gets the value of the Host header during the original request into the application. This is unaffected by redirects.
        /// </summary>
        string RequestHost { get; }
    }
}
