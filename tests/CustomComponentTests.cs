/*
 * Tests a custom component created in the shared plug-in domain against the services the host
 * hands it: which requests it builds, which request it forwards, and how long the leases of the
 * component and of those services last. The lifetime test builds a third domain whose leases last
 * two seconds, then gives services to two components, disposes only one of them and waits past the
 * lease time. RenewTimeout is measured on the lease of the component itself.
 */
using Example;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using Xunit;

namespace Cyratia.Api.Tests
{
    public class CustomComponentTests
    {
        [Fact]
        public void ExecuteRunsRequestsOfTheHandedInFactory()
        {
            var factory = new HostRequestFactory();
            var component = PluginDomain.Create<OrderComponent>();
            component.DbRequestFactory = factory;
            component.SessionVariables = new HostSession("alice");
            component.EventArguments = new[] { "qty=3" };

            component.InvokeExecute();

            // Assert.Single also checks that exactly one request was created; the dictionaries
            // compare by content, so the argument "qty=3" has to arrive as the string "3" next to
            // the user name.
            var request = Assert.Single(factory.Created);
            Assert.Equal(new Dictionary<string, object> { ["user"] = "alice", ["qty"] = "3" }, request.Parameters);
            Assert.Same(request, component.InvokeGetForwardRequest());
            component.Dispose();

            // A host in the component's own domain hands in services without a lease; they are not sponsored.
            var localFactory = new HostRequestFactory();
            // Built with new in the test's own domain, so every call is direct and no Remoting
            // proxy sits between the component and its services.
            var local = new OrderComponent { DbRequestFactory = localFactory, SessionVariables = new HostSession("bob"), EventArguments = new[] { "qty=1" } };
            local.InvokeExecute();
            Assert.Equal("bob", Assert.Single(localFactory.Created).Parameters["user"]);
        }

        [Fact]
        public void HandedInServicesAndRequestsStaySponsoredUntilDispose()
        {
            // The services live in a host domain whose leases last two seconds, unless a sponsor renews them.
            var host = AppDomain.CreateDomain("host", null, AppDomain.CurrentDomain.SetupInformation);
            // DoCallBack runs ShortenLeases inside the host domain, so its lifetime settings apply
            // to the objects created there; it runs before any object is created in that domain.
            host.DoCallBack(ShortenLeases);
            // Uses the overload that takes constructor arguments, so HostSession and
            // HostEnvironment can be built in the host domain with their name and root path.
            T InHost<T>(params object[] arguments) => (T)host.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName, false, 0, null, arguments, null, null);
            MarshalByRefObject[] HandIn(CustomComponent component)
            {
                var factory = InHost<HostRequestFactory>();
                var session = InHost<HostSession>("alice");
                var parameters = InHost<HostParameters>(new List<string>());
                var environment = InHost<HostEnvironment>(Program.RootPath);
                component.DbRequestFactory = factory;
                component.SessionVariables = session;
                component.Parameters = parameters;
                component.Environment = environment;
                component.EventArguments = new[] { "qty=3" };
                component.InvokeExecute();
                // The fifth object is the forward request, which the host factory created in the
                // host domain during Execute; it is checked just like the services handed in.
                return new[] { factory, session, parameters, environment, (MarshalByRefObject)component.InvokeGetForwardRequest() };
            }
            var kept = HandIn(PluginDomain.Create<OrderComponent>());
            var disposedComponent = PluginDomain.Create<OrderComponent>();
            var disposed = HandIn(disposedComponent);
            disposedComponent.Dispose();

            // Four seconds is twice the two-second lease, and the lease manager polls every 100
            // ms, so any unsponsored lease has lapsed by now.
            Thread.Sleep(4000);

            // A call on a service whose lease lapsed throws; the leases themselves are not called, for they lapse too.
            foreach (var service in kept)
                Assert.NotNull(RemotingServices.GetLifetimeService(service));
            foreach (var service in disposed)
                Assert.Throws<RemotingException>(() => RemotingServices.GetLifetimeService(service));
            AppDomain.Unload(host);
        }

        /// <summary>
        /// Static, so DoCallBack can run it in the other domain without a target object to marshal.
        /// </summary>
        private static void ShortenLeases()
        {
            LifetimeServices.LeaseTime = TimeSpan.FromSeconds(2);
            LifetimeServices.RenewOnCallTime = TimeSpan.FromSeconds(2);
            LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMilliseconds(100);
        }

        [Fact]
        public void RenewTimeoutExtendsOnlyAShorterLease()
        {
            var component = PluginDomain.Create<OrderComponent>();
            var lease = (ILease)RemotingServices.GetLifetimeService(component);

            component.RenewTimeout(600);
            // The range allows for time passing between the renewal and the read: the lease counts
            // down from 600 seconds.
            Assert.InRange(lease.CurrentLeaseTime.TotalSeconds, 590, 600);

            component.RenewTimeout(60);
            // Asking for 60 seconds on a lease that still has about 600 left is expected to leave
            // it unchanged.
            Assert.InRange(lease.CurrentLeaseTime.TotalSeconds, 590, 600);
        }
    }
}
