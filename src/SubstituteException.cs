using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Cyratia.Api
{
    /// <summary>
    /// COM converts exceptions that are known in the exception type hierarchy to COM error objects. Any exception that is <em>not</em> known in the hierarchy retains its class name and constructor parameters. This causes issue for exception types coming from external libraries that are loaded on demand by executed and forwarded-to plugins.
    /// 
    /// Not only are they absent in the hierarchy, but they are not loaded until later either, which means they always fall into the "unknown" category. In the component's host process, Cyratia servers, this causes a type load error for the exception class.
    ///
    /// We solve this by "faking" the exception type before passing anything between Cyratia servers and the hosted component.
    ///
    /// We <em>know</em> that the content of the fake exception is lost. That is why we make sure to retain the original exception's stack trace and (for instrumentation while developing plugins) the exception's string representation. Any additional Win32-specific error information is also lost, because the exception class can't keep track of that anyway.
    /// </summary>
    [Serializable]
    internal class SubstituteException : Exception
    {
        /// <summary>
        /// Exceptions from these namespace prefixes are assumed loadable in the host and pass
        /// through unchanged. The prefix match ignores case, so a namespace such as "SystemX" also
        /// passes through.
        /// </summary>
        private static readonly string[] PassThroughNamespaces = new[] { "System", "Cyratia" };

        public SubstituteException()
        {
        }

        public SubstituteException(string message) : base(message)
        {
        }

        public SubstituteException(string message, Exception inner) : base(message, inner)
        {
        }

        protected SubstituteException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            OriginalStackTrace = info.GetString(nameof(OriginalStackTrace));
            OriginalToString = info.GetString(nameof(OriginalToString));
        }

        /// <summary>
        /// Returns the captured original trace, because a substitute thrown from a catch block
        /// would otherwise report only the trace of the rethrow.
        /// </summary>
        public override string StackTrace => OriginalStackTrace;

        public string OriginalStackTrace { get; private set; }
        public string OriginalToString { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(nameof(OriginalStackTrace), OriginalStackTrace);
            info.AddValue(nameof(OriginalToString), OriginalToString);
        }

        public override string ToString() => OriginalToString;

        internal static bool TryConvert(Exception e, out Exception converted)
        {
            Exception convertedInner = null;

            // Recurses first, so a passing outer exception is still replaced when any inner
            // exception needed conversion. Otherwise the host would have to load the inner type. A
            // type without a namespace is always converted.
            if ((e.InnerException == null || !TryConvert(e.InnerException, out convertedInner)) && !TypeMustBeConverted(e.GetType()))
            {
                converted = null;
                return false;
            }

            // Keeps the original inner exception when it needed no conversion. Message, trace and
            // text are copied, but the original type and any extra fields are not.
            converted = new SubstituteException(e.Message, convertedInner ?? e.InnerException)
            {
                OriginalStackTrace = e.StackTrace,
                OriginalToString = e.ToString()
            };
            
            return true;
        }

        internal static void ConvertThrownExceptions(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // A bare throw keeps the original stack trace when nothing had to be replaced.
                if (TryConvert(e, out var converted))
                    throw converted;
                else
                    throw;
            }
        }

        internal static T ConvertThrownExceptions<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                if (TryConvert(e, out var converted))
                    throw converted;
                else
                    throw;
            }
        }

        private static bool TypeMustBeConverted(Type type)
        {
            // For example, "Cyratia.Api" and "system.io" pass through, while "Newtonsoft.Json" is
            // converted.
            return type.Namespace == null || !PassThroughNamespaces.Any(n => type.Namespace.StartsWith(n, StringComparison.OrdinalIgnoreCase));
        }
    }
}
