using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Cyratia.Api
{
    /// <summary>
    /// Occurs when a predefined message should be shown to the user. The message is read from the database, typically from the table <c>ADMIN_PHRASE</c>.
    /// </summary>
    [Serializable]
    public sealed class AdminMessageException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdminMessageException"/> class.
        /// </summary>
        public AdminMessageException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminMessageException"/> class with a specified error message.
        /// </summary>
        /// <param name="message"></param>
        public AdminMessageException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminMessageException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public AdminMessageException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminMessageException"/> class with an identifier referring to the predefined error message.
        /// </summary>
        /// <param name="phraseId"></param>
        /// <param name="innerException"></param>
        public AdminMessageException(int phraseId, Exception innerException = null) : base(null, innerException)
        {
            // The message-only constructors leave PhraseId null, so a non-null PhraseId is the
            // signal that the text must be looked up by identifier rather than taken from Message.
            PhraseId = phraseId;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        private AdminMessageException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Read back as a nullable int because GetObjectData always writes the value, null
            // included; the name must match the one used there.
            PhraseId = (int?)info.GetValue(nameof(PhraseId), typeof(int?));
        }

        /// <summary>
        /// Gets the identifier referring to the predefined message.
        /// </summary>
        public int? PhraseId { get; }

        /// <summary>
        /// Without this override PhraseId would be dropped when the exception is serialized across
        /// a process boundary, and the receiver would see a null identifier.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(nameof(PhraseId), PhraseId);
        }
    }
}
