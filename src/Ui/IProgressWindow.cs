namespace Cyratia.Api.Ui
{
    /// <summary>
    /// Provides a user interface for presenting progress indications to the user.
    /// </summary>
    /// <remarks>
    /// Only one <em>progress window</em> is possible to show. Typically, the most informative choice is to present the indication inside the single progress window, rather than relying on additional windows being created.
    /// </remarks>
    public interface IProgressWindow
    {
        /// <summary>
        /// Shows or updates the current progress indicator.
        /// </summary>
        /// <param name="progress">Fractional value between <c>0.0</c> (0%) and <c>1.0</c> (100%).</param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        void SetProgress(float progress, string title = null, string message = null);

        /// <summary>
        /// Indicates that an operation is ongoing, but it is not possible to indicate how long the operation will last.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        void SetIndeterminateProgress(string title, string message = null);
    }
}
