// Stands in for the host: creates each plug-in in a second AppDomain, hands in its services and
// calls the Invoke… members across that Remoting boundary, as the server does.
using Cyratia.Api;
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Must end in '/', because HostEnvironment appends "plugins/" to it directly.
        /// </summary>
        public const string RootPath = "/cyratia/";

        public static int Main(string[] args)
        {
            // Exit codes: 2 for usage, 1 for failed authentication, 0 when every step ran.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Cyratia.Api.Example.exe USERNAME PASSWORD [EVENT-ARGUMENT...]");
                return 2;
            }
            var eventArguments = args.Skip(2).ToArray();
            // Copies this domain's setup, so the plug-in domain resolves the same assemblies from
            // the same base directory.
            var domain = AppDomain.CreateDomain("plug-ins", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                return Run(domain, args[0], args[1], eventArguments);
            }
            finally
            {
                // In finally, so the domain is unloaded even when Run throws an exception that is
                // not caught.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs the public parameterless constructor of T inside the given domain and casts
        /// whatever CreateInstanceAndUnwrap returns to T.
        /// </summary>
        public static T Create<T>(AppDomain domain) => (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);

        private static int Run(AppDomain domain, string username, string password, string[] eventArguments)
        {
            var userState = new HostUserState { Username = username };
            var preLogin = Create<NormalisingPreLogin>(domain);
            preLogin.UserState = userState;
            preLogin.InvokeBeforeLogin();
            // Read back after the call, because the plug-in changed the host object through its
            // proxy; " Alice " comes back as "alice".
            var name = userState.Username;
            Console.WriteLine($"pre-login: user '{name}', skip multi-step verification: {preLogin.SkipMultiStepVerification}");

            var authentication = Create<PasswordAuthentication>(domain);
            var answer = authentication.InvokeAuthenticateUser(name, password, true);
            Console.WriteLine($"authentication: {answer}");
            // Any answer other than exactly "OK" ends the run with exit code 1.
            if (answer != "OK")
                return 1;

            var forward = new HostForwardState();
            var postLogin = Create<MenuForwardPostLogin>(domain);
            postLogin.ForwardState = forward;
            postLogin.QueryString = new HostParameters(eventArguments);
            postLogin.InvokeAfterLogin();
            Console.WriteLine(forward.HasValue ? $"post-login: forward to menu item {forward.ForwardMenuItemId}" : "post-login: no forward asked for");

            var customPage = new HostPage();
            var page = Create<GreetingPage>(domain);
            // Without a forward the page gets menu item 0.
            page.MenuItemId = forward.ForwardMenuItemId ?? 0;
            page.Parameters = new HostParameters(eventArguments);
            // Each plug-in gets its own HostSession, so the page and the component see different
            // session ids.
            page.SessionVariables = new HostSession(name);
            page.CustomPage = customPage;
            page.InvokePageLoad();
            foreach (var script in customPage.Scripts)
                Console.WriteLine($"page: {script}");

            var component = Create<OrderComponent>(domain);
            component.DbRequestFactory = new HostRequestFactory();
            component.SessionVariables = new HostSession(name);
            component.EventArguments = eventArguments;
            // Only these two exception types are caught here; any other one goes up through Main,
            // where the domain is still unloaded.
            try
            {
                component.InvokeExecute();
            }
            catch (AdminMessageException e)
            {
                Console.WriteLine($"component: admin message, phrase id {e.PhraseId}");
            }
            catch (SubstituteException e)
            {
                Console.WriteLine($"component: substitute exception {e}");
            }
            // After a failed Execute this is null when there were no arguments, or a request that
            // never ran when an argument was malformed.
            var forwardRequest = component.InvokeGetForwardRequest();
            Console.WriteLine($"component: forward request {forwardRequest?.RequestName ?? "none"}");
            // The lease is read through the component's proxy once before and once after
            // RenewTimeout, to show what the renewal did.
            var lease = (ILease)RemotingServices.GetLifetimeService(component);
            Console.WriteLine($"component: lease {lease.CurrentLeaseTime.TotalSeconds:0} s");
            component.RenewTimeout(600);
            Console.WriteLine($"component: lease after RenewTimeout(600) {lease.CurrentLeaseTime.TotalSeconds:0} s");
            component.Dispose();

            var logout = Create<RootLogout>(domain);
            logout.Environment = new HostEnvironment(RootPath);
            logout.InvokeOnLogout();
            Console.WriteLine($"logout: redirect to {logout.RedirectUrl}");
            return 0;
        }
    }
}
