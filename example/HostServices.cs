// Stands in for the host: the services that the server hands to its plug-ins, in its own domain.
using Cyratia.Api;
using Cyratia.Api.Database;
using Cyratia.Api.Login;
using Cyratia.Api.Page;
using System;
using System.Collections.Generic;
using System.Data;

namespace Example
{
    /// <summary>
    /// Derives from MarshalByRefObject, so a plug-in in another domain gets a proxy; its changes to
    /// Username land in this object, and the host can read the result back after the call.
    /// </summary>
    public class HostUserState : MarshalByRefObject, IUserState
    {
        public string Username { get; set; }
        public int? UserId { get; set; }
    }

    /// <summary>
    /// The request parameters, read from event arguments of the form <c>name=value</c>.
    /// </summary>
    public class HostParameters : MarshalByRefObject, IParameters
    {
        /// <summary>
        /// A later argument with the same name overwrites an earlier one. An argument without '='
        /// is dropped, so "qty" alone adds no entry.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public HostParameters(IEnumerable<string> eventArguments)
        {
            foreach (var argument in eventArguments)
            {
                // Splitting into at most two parts keeps any further '=' in the value: "a=b=c"
                // gives the name "a" and the value "b=c".
                var parts = argument.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                    values[parts[0]] = parts[1];
            }
        }

        /// <summary>
        /// A missing name throws KeyNotFoundException; GetInt and GetBool pass that on and add
        /// FormatException for text that doesn't parse, while the Try forms return false instead.
        /// </summary>
        public string GetString(string name) => values[name];
        public bool TryGetString(string name, out string value) => values.TryGetValue(name, out value);
        public int GetInt(string name) => int.Parse(GetString(name));
        public bool TryGetInt(string name, out int value)
        {
            // The out value has to be assigned before the short-circuit: when the name is missing,
            // TryParse never runs and the caller gets 0.
            value = 0;
            return TryGetString(name, out var text) && int.TryParse(text, out value);
        }
        public bool GetBool(string name) => bool.Parse(GetString(name));
        public bool TryGetBool(string name, out bool value)
        {
            // As in TryGetInt: a missing name leaves false in the out value.
            value = false;
            return TryGetString(name, out var text) && bool.TryParse(text, out value);
        }
    }

    public class HostForwardState : MarshalByRefObject, IForwardState
    {
        /// <summary>
        /// Depends only on the menu item id; setting a menu group id alone does not count as a
        /// forward.
        /// </summary>
        public bool HasValue => ForwardMenuItemId.HasValue;
        public int? ForwardMenuItemId { get; set; }
        public int? ForwardMenuGroupId { get; set; }
        /// <summary>
        /// Becomes true only through MakeReadOnly and is never cleared.
        /// </summary>
        public bool IsReadOnly { get; private set; }
        public Dictionary<string, object> PassingFields { get; } = new Dictionary<string, object>();

        /// <summary>
        /// All three overloads box their values into the same dictionary, so a later field with the
        /// same name replaces the earlier one whatever its type.
        /// </summary>
        public void SetPassingField(string name, string value) => PassingFields[name] = value;
        public void SetPassingField(string name, int value) => PassingFields[name] = value;
        public void SetPassingField(string name, bool value) => PassingFields[name] = value;
        public void MakeReadOnly() => IsReadOnly = true;
    }

    public class HostSession : MarshalByRefObject, ISessionVariables
    {
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public HostSession(string username)
        {
            Username = username;
        }

        /// <summary>
        /// A new GUID for each instance, written in the "N" format as 32 hex digits without
        /// hyphens.
        /// </summary>
        public string SessionId { get; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// User, role and language are fixed at 1, so the administrator flag, which needs a role of
        /// -1, is always false here.
        /// </summary>
        public int UserId => 1;
        public int RoleId => 1;
        public int LanguageId => 1;
        public string Username { get; }
        public bool IsCyratiaAdministrator => RoleId == -1;
        public object this[string name]
        {
            // A name that was never set reads as null instead of throwing; setting a name again
            // replaces its value.
            get => variables.TryGetValue(name, out var value) ? value : null;
            set => variables[name] = value;
        }
    }

    /// <summary>
    /// Queues the scripts of a page; the host would emit them with the page.
    /// </summary>
    public class HostPage : MarshalByRefObject, ICustomPage
    {
        /// <summary>
        /// Keeps the scripts in the order they were added, each marked by its prefix: "import " for
        /// a file, none for a declaration, "on ready: " for a ready script.
        /// </summary>
        public List<string> Scripts { get; } = new List<string>();

        public void AddScriptFileImport(string url) => Scripts.Add("import " + url);
        public void AddScriptDeclaration(string script) => Scripts.Add(script);
        public void AddOnReadyScript(string script) => Scripts.Add("on ready: " + script);
    }

    public class HostEnvironment : MarshalByRefObject, IEnvironment
    {
        public HostEnvironment(string rootPath)
        {
            RootPath = rootPath;
        }

        public string RootPath { get; }
        /// <summary>
        /// Joined without a separator, so RootPath must end in '/': "/cyratia/" gives
        /// "/cyratia/plugins/".
        /// </summary>
        public string PluginsPath => RootPath + "plugins/";
        public string RequestHost => "localhost";
    }

    public class HostRequestFactory : MarshalByRefObject, IDbRequestFactory
    {
        /// <summary>
        /// Records each request it hands out, in order, so the caller can inspect the parameters
        /// after the plug-in has run.
        /// </summary>
        public List<HostRequest> Created { get; } = new List<HostRequest>();

        public IDbRequest CreateRequest(string requestName)
        {
            // The request is created in whatever domain this factory lives in, and a proxy is
            // returned to a caller in another domain.
            var request = new HostRequest(requestName);
            Created.Add(request);
            return request;
        }
    }

    /// <summary>
    /// Has no database behind it: running it prints what it received, in the host's domain.
    /// </summary>
    public class HostRequest : MarshalByRefObject, IDbRequest
    {
        public HostRequest(string requestName)
        {
            RequestName = requestName;
        }

        public string RequestName { get; }
        /// <summary>
        /// Always 0, since no database runs the request.
        /// </summary>
        public int ReturnCode => 0;
        public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();
        public List<DataTable> TempTables { get; } = new List<DataTable>();

        /// <summary>
        /// Setting the same name again replaces the earlier value.
        /// </summary>
        public void SetParameter(string name, object value) => Parameters[name] = value;
        public void AddTempTable(DataTable table) => TempTables.Add(table);

        /// <summary>
        /// Prints the request the same way ExecuteNonQuery does, then returns an empty DataSet
        /// named after the request.
        /// </summary>
        public DataSet GetDataSet()
        {
            ExecuteNonQuery();
            return new DataSet(RequestName);
        }

        public void ExecuteNonQuery()
        {
            // The domain's friendly name shows where the code actually runs: a call from a plug-in
            // through a proxy runs in the domain that created this request.
            Console.WriteLine($"request {RequestName} ({AppDomain.CurrentDomain.FriendlyName}):");
            foreach (var parameter in Parameters)
                Console.WriteLine($"  {parameter.Key} = {parameter.Value}");
            Console.WriteLine($"  return code {ReturnCode}");
        }

        /// <summary>
        /// There is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
