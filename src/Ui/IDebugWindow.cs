namespace Cyratia.Api.Ui
{
    /// <summary>
    /// Provides means of producing temporary debug information.
    /// </summary>
    /// <remarks>
    /// The debug window is only available when Cyratia is running in an <em>unsafe</em> mode (which is controlled by a mechanism that the administrator of any given Cyratia installation may use to configure Cyratia as an experimental or <em>development</em> environment).
    /// </remarks>
    public interface IDebugWindow
    {
        /// <summary>
        /// Gets a value indicating whether the debug window is available. When <c>false</c>, operations in this interface are silently void.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Writes text (possibly multi-line) to the debug window using default formatting.
        /// </summary>
        /// <param name="messageText"></param>
        /// <remarks>
        /// If no debug window is available, <c>Write</c> and <c>WriteLine</c> will allocate the debug window if both the current user and setting <c>"sys_debug_user"</c> are equal.
        /// </remarks>
        void Write(string messageText);

        /// <summary>
        /// Writes text (possibly multi-line) to the debug window using a specific title.
        /// </summary>
        /// <param name="titleText"></param>
        /// <param name="messageText"></param>
        /// <remarks>
        /// If no debug window is available, <c>Write</c> and <c>WriteLine</c> will allocate the debug window if both the current user and setting <c>"sys_debug_user"</c> are equal.
        /// </remarks>
        void Write(string titleText, string messageText);
    }
}
