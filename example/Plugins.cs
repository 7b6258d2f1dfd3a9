// Stands in for the host's plug-ins: what a customer would write against Cyratia.Api. The host
// creates each of them in its plug-in domain.
using Cyratia.Api;
using Cyratia.Api.Database;
using Cyratia.Api.Login;
using Cyratia.Api.Logout;
using Cyratia.Api.Page;
using System;

namespace Example
{
    public class NormalisingPreLogin : PreLoginPlugin
    {
        /// <summary>
        /// Trims first and then lowercases without regard to culture: " Alice " becomes "alice". A
        /// null name throws.
        /// </summary>
        public override void BeforeLogin() => UserState.Username = UserState.Username.Trim().ToLowerInvariant();
    }

    public class PasswordAuthentication : UserAuthenticationPlugin
    {
        /// <summary>
        /// Success is the exact string "OK"; any other answer is a message, and Program treats it
        /// as a failure. A null or empty password gets the message.
        /// </summary>
        public override string AuthenticateUser(string username, string password, bool exists)
            => string.IsNullOrEmpty(password) ? $"No password was given for {username}." : "OK";
    }

    public class MenuForwardPostLogin : PostLoginPlugin
    {
        public override void AfterLogin()
        {
            // Sets the forward only when "menu" is present and parses as an int: "menu=12" gives
            // 12. Otherwise the forward state is left as it was.
            if (QueryString.TryGetInt("menu", out var menuItemId))
                ForwardState.ForwardMenuItemId = menuItemId;
        }
    }

    public class GreetingPage : PagePlugin
    {
        public override void PageLoad()
            => CustomPage.AddOnReadyScript($"alert('Hello {SessionVariables.Username}, this is menu item {MenuItemId}.');");
    }

    /// <summary>
    /// Sends the event arguments to the request <c>order_add</c>.
    /// </summary>
    public class OrderComponent : CustomComponent
    {
        /// <summary>
        /// The phrase id for the admin message that is thrown when there are no event arguments.
        /// </summary>
        public const int NoArgumentsPhraseId = 1001;

        /// <summary>
        /// Kept so GetForwardRequest can return it after Execute. It stays null until Execute
        /// reaches CreateRequest. After a malformed argument it holds a request that never ran.
        /// </summary>
        private IDbRequest request;

        public override void Execute()
        {
            if (EventArguments == null || EventArguments.Length == 0)
                throw new AdminMessageException(NoArgumentsPhraseId);

            request = DbRequestFactory.CreateRequest("order_add");
            // Set before the event arguments, so an argument named "user" replaces the session's
            // name.
            request.SetParameter("user", SessionVariables.Username);
            foreach (var argument in EventArguments)
            {
                var parts = argument.Split(new[] { '=' }, 2);
                if (parts.Length != 2)
                    throw new EventArgumentException($"The event argument '{argument}' is not of the form name=value.");
                request.SetParameter(parts[0], parts[1]);
            }
            request.ExecuteNonQuery();
        }

        public override IDbRequest GetForwardRequest() => request;
    }

    public class EventArgumentException : Exception
    {
        public EventArgumentException(string message) : base(message)
        {
        }
    }

    public class RootLogout : LogoutPlugin
    {
        public override void OnLogout() => SetRedirectUrl(Environment.RootPath);
    }
}
