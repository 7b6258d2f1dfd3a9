namespace Cyratia.Api.Page
{
    /// <summary>
    /// Base class for page plugins.
    /// </summary>
    public abstract class PagePlugin : Plugin
    {
        /// <summary>
        /// This method is invoked when the page associated to this plugin is loaded.
        /// </summary>
        public abstract void PageLoad();

        /// <summary>
        /// Gets the identifier of the page (menu item) associated to this plugin.
        /// </summary>
        public int MenuItemId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this plugin is associated a parameter page.
        /// </summary>
        /// <remarks>
        /// A parameter page is a page of type <c>Param</c> in ADMIN_MENUITEM, in other words a <em>subpage</em>.
        /// Inverse: The plugin is associated to a regular (menu) page. See <see cref="MenuItemId"/> for more information. 
        /// 
        /// <para>
        /// (For rare technical reasons it is sometimes important to know this. Use with caution.)
        /// </para>
        /// </remarks>
        public bool IsParameterPage { get; set; }

        /// <summary>
        /// Additional capabilities for the page associated to this plugin.
        /// </summary>
        public ICustomPage CustomPage { get; set; }

        /// <summary>
        /// Contains the HTTP parameters passed to the page. The parameters are set as attributes in the URL, both on the initial request and on Ajax requests.
        /// </summary>
        public IParameters Parameters { get; set; }

        /// <summary>
        /// Called by the host. Exceptions from PageLoad are replaced by SubstituteException when
        /// their types cannot be loaded across the boundary.
        /// </summary>
        internal void InvokePageLoad() => SubstituteException.ConvertThrownExceptions(PageLoad);
    }
}
