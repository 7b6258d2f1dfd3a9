/*
 * Base for every plugin type. Its service properties are plain auto-properties, which, unlike
 * CustomComponent's, are not sponsored. The internal constructor means code outside this assembly
 * can only derive from its subclasses.
 */
using Cyratia.Api.Database;
using System;
using System.Runtime.Remoting;

namespace Cyratia.Api
{
    /// <summary>
    /// Base class for plugins.
    /// </summary>
    public abstract class Plugin : MarshalByRefObject
    {
        internal Plugin()
        {
        }

        public IDbRequestFactory RequestFactory { get; set; }
        public ISessionVariables SessionVariables { get; set; }
        public ISystemSettings SystemSettings { get; set; }
        public ICookies Cookies { get; set; }
        public IEnvironment Environment { get; set; }
        
        /// <summary>
        /// Sealed so plugins keep the default MarshalByRefObject marshaling and lease behaviour.
        /// </summary>
        public sealed override ObjRef CreateObjRef(Type requestedType) => base.CreateObjRef(requestedType);
        public sealed override object InitializeLifetimeService() => base.InitializeLifetimeService();
    }
}
