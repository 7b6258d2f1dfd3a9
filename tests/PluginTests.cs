/*
 * Drives each kind of plug-in through its Invoke member in the shared plug-in domain and checks
 * what lands in host objects created in the test's domain. Those results are the queued page
 * script, the normalised user name, the authentication answer passed back unchanged, the forward
 * menu item and the logout redirect. TabPage and UrlsLogout exist only for these tests.
 */
using Cyratia.Api.Logout;
using Cyratia.Api.Page;
using Example;
using System;
using Xunit;

// Mono at times fails to load an assembly into a domain that several threads create instances in at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyratia.Api.Tests
{
    /// <summary>
    /// The second domain in which the tests, like the host, create plug-ins and components.
    /// </summary>
    internal static class PluginDomain
    {
        /// <summary>
        /// One domain serves every test in this assembly; it is created when the class is first
        /// initialised and shares this domain's setup, so the test and example assemblies load
        /// there as well.
        /// </summary>
        public static readonly AppDomain Domain = AppDomain.CreateDomain("plug-ins", null, AppDomain.CurrentDomain.SetupInformation);

        public static T Create<T>() => Program.Create<T>(Domain);
    }

    public class TabPage : PagePlugin
    {
        /// <summary>
        /// GetString throws when the parameters have no "tab" entry; with "tab=orders" and menu
        /// item 12 the script reads open(12, 'orders').
        /// </summary>
        public override void PageLoad() => CustomPage.AddOnReadyScript($"open({MenuItemId}, '{Parameters.GetString("tab")}');");
    }

    public class UrlsLogout : LogoutPlugin
    {
        public string[] Urls { get; set; }

        public override void OnLogout()
        {
            // Each URL reaches SetRedirectUrl in turn, so the test controls how many times the
            // redirect is set.
            foreach (var url in Urls)
                SetRedirectUrl(url);
        }
    }

    public class PluginTests
    {
        [Fact]
        public void PageLoadQueuesScriptsFromMenuItemAndParameters()
        {
            var customPage = new HostPage();
            var page = PluginDomain.Create<TabPage>();
            page.MenuItemId = 12;
            page.Parameters = new HostParameters(new[] { "tab=orders" });
            page.CustomPage = customPage;

            page.InvokePageLoad();

            // HostPage adds the "on ready: " prefix; the plug-in supplies only the script after
            // it.
            Assert.Equal(new[] { "on ready: open(12, 'orders');" }, customPage.Scripts);
        }

        [Fact]
        public void PreLoginChangesUserState()
        {
            var userState = new HostUserState { Username = " Alice " };
            var preLogin = PluginDomain.Create<NormalisingPreLogin>();
            preLogin.UserState = userState;

            preLogin.InvokeBeforeLogin();

            Assert.Equal("alice", userState.Username);
            // The plug-in never sets SkipMultiStepVerification, so the test expects it to stay
            // false.
            Assert.False(preLogin.SkipMultiStepVerification);
        }

        [Fact]
        public void AuthenticationAnswerIsPassedUnchanged()
        {
            var authentication = PluginDomain.Create<PasswordAuthentication>();

            Assert.Equal("OK", authentication.InvokeAuthenticateUser("alice", "secret", true));
            // An empty password takes the failure branch, and its message comes back unchanged
            // with the user name in it.
            Assert.Equal("No password was given for alice.", authentication.InvokeAuthenticateUser("alice", "", true));
        }

        [Fact]
        public void PostLoginSetsForwardState()
        {
            var forward = new HostForwardState();
            var postLogin = PluginDomain.Create<MenuForwardPostLogin>();
            postLogin.ForwardState = forward;
            postLogin.QueryString = new HostParameters(new[] { "menu=12" });

            postLogin.InvokeAfterLogin();

            // "menu=12" is parsed by TryGetInt in the plug-in, and the host object receives the
            // integer 12.
            Assert.Equal(12, forward.ForwardMenuItemId);
        }

        [Fact]
        public void LogoutRedirectUrlIsSetOnce()
        {
            string RedirectAfter(params string[] urls)
            {
                var logout = PluginDomain.Create<UrlsLogout>();
                logout.Urls = urls;
                logout.InvokeOnLogout();
                return logout.RedirectUrl;
            }

            Assert.Equal("/cyratia/", RedirectAfter("/cyratia/"));
            // A null URL is expected not to count as setting the redirect, so the later URL still
            // succeeds.
            Assert.Equal("/cyratia/", RedirectAfter(null, "/cyratia/"));
            // Setting the redirect a second time is expected to throw, even with the same URL.
            Assert.Throws<InvalidOperationException>(() => RedirectAfter("/cyratia/", "/cyratia/"));
        }
    }
}
