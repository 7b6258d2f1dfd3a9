/*
 * Base for components the host process runs remotely. Service objects arrive through the
 * properties, and InvokeExecute and InvokeGetForwardRequest run the derived code. Each service
 * setter first registers the value with the shared Sponsor, so remoted services keep their leases
 * while the component uses them. The request factory is also wrapped so that every request it
 * creates gets registered with the same Sponsor. Exceptions leaving Execute, GetForwardRequest and
 * Dispose pass through SubstituteException, and Dispose closes the Sponsor.
 */
using Cyratia.Api.Database;
using Cyratia.Api.Ui;

using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace Cyratia.Api
{
    /// <summary>
    /// All custom components extend this class.
    /// </summary>
    public abstract class CustomComponent : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Backing fields for the service properties below; each setter fills its field only after
        /// offering the value to Sponsor.
        /// </summary>
        private IDbRequestFactory dbRequestFactory;
        private ISessionVariables sessionVariables;
        private IParameters parameters;
        private ISystemSettings systemSettings;
        private ICookies cookies;
        private IEnvironment environment;
        private IProgressWindow progressWindow;
        private IDebugWindow debugWindow;
        private ICredentialsStore credentialsStore;
        private string[] eventArguments;

        // Sponsor plays a role in .Net Remoting, not COM.
        internal IClientSponsor Sponsor = new ClientSponsorWrapper(new ClientSponsor());

        /// <summary>
        /// Entry point a derived component implements; the host reaches it through InvokeExecute,
        /// which converts any exception it throws.
        /// </summary>
        public abstract void Execute();

        public ICredentialsStore CredentialsStore
        {
            get => credentialsStore;
            set
            {
                // TryRegister sponsors a remoted store's lease; a value that is not a
                // MarshalByRefObject, including null, is still stored, just unsponsored.
                Sponsor.TryRegister(value);
                this.credentialsStore = value;
            }
        }

        public IDbRequestFactory DbRequestFactory
        {
            get => dbRequestFactory;
            set
            {
                Sponsor.TryRegister(value);
                // The getter returns this wrapper, never the assigned factory, so requests created
                // through DbRequestFactory are also registered with Sponsor.
                this.dbRequestFactory = new SponsoringRequestFactory(value, Sponsor);
            }
        }

        public IParameters Parameters
        {
            get => parameters;
            set
            {
                Sponsor.TryRegister(value);
                this.parameters = value;
            }
        }

        public ISessionVariables SessionVariables
        {
            get => sessionVariables;
            set
            {
                Sponsor.TryRegister(value);
                this.sessionVariables = value;
            }
        }

        public ISystemSettings SystemSettings
        {
            get => systemSettings;
            set
            {
                Sponsor.TryRegister(value);
                this.systemSettings = value;
            }
        }

        public ICookies Cookies
        {
            get => cookies;
            set
            {
                Sponsor.TryRegister(value);
                this.cookies = value;
            }
        }

        public IEnvironment Environment
        {
            get => environment;
            set
            {
                Sponsor.TryRegister(value);
                this.environment = value;
            }
        }

        public string[] EventArguments
        {
            get => eventArguments;
            // Copies the array so later changes to the caller's array do not reach the component;
            // null stays null.
            set => eventArguments = (string[])value?.Clone();
        }

        public IProgressWindow ProgressWindow
        {
            get => progressWindow;
            set
            {
                Sponsor.TryRegister(value);
                this.progressWindow = value;
            }
        }

        public IDebugWindow DebugWindow
        {
            get => debugWindow;
            set
            {
                Sponsor.TryRegister(value);
                this.debugWindow = value;
            }
        }

        public virtual string DocumentationUrl => null;

        /// <summary>
        /// The default of null comes back through InvokeGetForwardRequest unchanged.
        /// </summary>
        public virtual IDbRequest GetForwardRequest() => null;

        public void Dispose()
        {
            try
            {
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                // Exception types outside the System and Cyratia namespaces, or with such an inner
                // exception, are replaced before leaving. The rest are rethrown with their
                // original stack.
                if (SubstituteException.TryConvert(e, out var converted))
                    throw converted;
                else
                    throw;
            }
        }

        /// <summary>
        /// Sealed so derived components cannot change how they are marshaled or leased; both keep
        /// the MarshalByRefObject defaults.
        /// </summary>
        public sealed override ObjRef CreateObjRef(Type requestedType) => base.CreateObjRef(requestedType);
        public sealed override object InitializeLifetimeService() => base.InitializeLifetimeService();

        /// <summary>
        /// Invoked by code in the host process of the component.
        /// </summary>
        internal void InvokeExecute() => SubstituteException.ConvertThrownExceptions(Execute);
        internal IDbRequest InvokeGetForwardRequest() => SubstituteException.ConvertThrownExceptions(GetForwardRequest);

        internal void RenewTimeout(int timeoutInSeconds)
        {
            // The lease is null when the object has none, and then timeLeft is null and nothing is
            // renewed.
            var lifetimeService = (ILease)GetLifetimeService();
            var timeLeft = lifetimeService?.CurrentLeaseTime;

            // The component can set its timeout in seconds to be sure it doesn't auto-disconnect when running a very long job.
            // The events host process corresponding to this object will then renew its call to this call to a larger timeout IF the current timeout is less than the component's timeout.
            if (timeLeft.HasValue && timeLeft.Value < TimeSpan.FromSeconds(timeoutInSeconds))
            {
                // Example: a 600-second timeout with 120 seconds left renews to 600 seconds, while
                // 900 seconds left skips both calls.
                lifetimeService.Renew(TimeSpan.FromSeconds(timeoutInSeconds));
                Sponsor.Renew(lifetimeService);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Closing ends sponsorship of every object registered through the setters and the
            // request factory, so an override that skips this base call leaves them sponsored.
            Sponsor.Close();
        }
    }
}
