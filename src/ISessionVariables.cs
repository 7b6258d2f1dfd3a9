namespace Cyratia.Api
{
    /// <summary>
    /// Provides access to session information contained in the Cyratia session object.
    /// </summary>
    public interface ISessionVariables
    {
        /// <summary>
        /// Gets the identifier of the current Cyratia session.
        /// </summary>
        string SessionId { get; }

        /// <summary>
        /// Gets the surrogate unique identifier of the user who is logged on. <c>-1</c> if guest.
        /// </summary>
        int UserId { get; }

        /// <summary>
        /// Gets the surrogate unique identifier of the user's role.
        /// </summary>
        int RoleId { get; }

        /// <summary>
        /// Gets the surrogate unique identifier of the user's language.
        /// </summary>
        int LanguageId { get; }

        /// <summary>
        /// Gets the user name of the user who is logged on.
        /// </summary>
        string Username { get; }

        /// <summary>
        /// Gets a value indicating whether the user who is logged on is an administrator. Shorthand for <c>RoleId == -1</c>.
        /// </summary>
        bool IsCyratiaAdministrator { get; }

        /// <summary>
        /// Gets a plugin-specific session variable.
        /// </summary>
        /// <param name="name"></param>
        /// <remarks>
        /// Reserved variable names are <c>"menu_group_id"</c> and <c>"menu_item_id"</c>.
        /// </remarks>
        object this[string name] { get; set; }
    }
}
