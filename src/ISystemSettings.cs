namespace Cyratia.Api
{
    /// <summary>
    /// Provides access to system settings. These are name-value pairs stored in the table <c>ADMIN_SYSTEM</c>.
    /// </summary>
    public interface ISystemSettings
    {
        /// <summary>
        /// Gets a system setting.
        /// </summary>
        /// <param name="name"></param>
        string this[string name] { get; }
    }
}
