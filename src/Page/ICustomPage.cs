namespace Cyratia.Api.Page
{
    /// <summary>
    /// Represents capabilities of a page plugin.
    /// </summary>
    /// <remarks>
    /// Plugin functionality is executed on a server component, whereas page functionality (with the exception of page plugins) is executed on a client in the browser. This technical constraint makes some plugin functionality more difficult to write than necessary, so this interface offers you a straight-forward way to inject scripts into the ASP.NET page.
    /// 
    /// <para>
    /// For increased simplicity, scripts are added to a pending queue synchronously directly as they are written in the plugin code. They are finally emitted in the category they are stored once the page is ready to be certain the current client-side DOM is set up.
    /// </para>
    /// </remarks>
    public interface ICustomPage
    {
        /// <summary>
        /// The URL is queued and emitted later with the page, not loaded immediately.
        /// </summary>
        void AddScriptFileImport(string url);
        void AddScriptDeclaration(string script);
        /// <summary>
        /// Queued and run only once the client-side DOM is ready, so the script may rely on page
        /// elements.
        /// </summary>
        void AddOnReadyScript(string script);
    }
}
