namespace Cyratia.Api
{
    /// <summary>
    /// Represents a request for forwarding the user to a new menu item page when login has succeeded.
    /// </summary>
    public interface IForwardState
    {
        /// <summary>
        /// Indicates whether a forward has been requested.
        /// </summary>
        bool HasValue { get; }

        /// <summary>
        /// Gets or sets the identifier of the menu item, i.e. page, to forward to.
        /// </summary>
        int? ForwardMenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the menu group that should be activate for the forward. <c>null</c> means no change.
        /// </summary>
        int? ForwardMenuGroupId { get; set; }

        bool IsReadOnly { get; }

        /// <summary>
        /// Passing fields are values handed to the forwarded page.
        /// </summary>
        void SetPassingField(string name, string value);

        void SetPassingField(string name, int value);

        void SetPassingField(string name, bool value);

        /// <summary>
        /// After this call IsReadOnly is true and later changes should not be accepted.
        /// </summary>
        void MakeReadOnly();
    }
}
