/*
 * Checks how exceptions thrown in the plug-in domain reach the caller. An admin message is
 * expected to keep its phrase id or its text. An exception of any other type is expected to arrive
 * as a SubstituteException that carries the original message, stack trace and inner exceptions,
 * and this holds for Dispose too. Thrower throws whatever Error holds from both Execute and
 * Dispose(bool), so each test picks its exception. The last test checks that sponsor registration
 * declines a plain string and a host object that was created locally.
 */
using Example;
using System;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization;
using Xunit;

/// <summary>
/// A type with no namespace, which the host could not load.
/// </summary>
[Serializable]
public class NamelessException : Exception
{
    public NamelessException(string message) : base(message)
    {
    }

    /// <summary>
    /// The serialization constructor of the standard ISerializable pattern; an exception needs it
    /// to be rebuilt from its serialized form.
    /// </summary>
    protected NamelessException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

namespace Cyratia.Api.Tests
{
    public class Thrower : CustomComponent
    {
        public Exception Error { get; set; }

        public override void Execute() => throw Error;

        protected override void Dispose(bool disposing) => throw Error;
    }

    public class ExceptionTests
    {
        [Fact]
        public void AdminMessageKeepsItsPhraseIdAcrossTheBoundary()
        {
            var component = PluginDomain.Create<OrderComponent>();
            // An empty array takes the same path as null and throws the admin message with the
            // constant phrase id.
            component.EventArguments = new string[0];
            Assert.Equal(OrderComponent.NoArgumentsPhraseId, Assert.Throws<AdminMessageException>(() => component.InvokeExecute()).PhraseId);

            var thrower = PluginDomain.Create<Thrower>();
            thrower.Error = new AdminMessageException("Text only.");
            var messageOnly = Assert.Throws<AdminMessageException>(() => thrower.InvokeExecute());
            // An admin message built from text alone has no phrase id, and its text is kept as the
            // message.
            Assert.Null(messageOnly.PhraseId);
            Assert.Equal("Text only.", messageOnly.Message);
        }

        [Fact]
        public void ForeignExceptionReachesTheHostAsSubstitute()
        {
            var component = PluginDomain.Create<OrderComponent>();
            component.DbRequestFactory = new HostRequestFactory();
            component.SessionVariables = new HostSession("alice");
            // "qty" has no '=', so Execute throws EventArgumentException after it has created the
            // request but before it runs it.
            component.EventArguments = new[] { "qty" };

            var substitute = Assert.Throws<SubstituteException>(() => component.InvokeExecute());

            Assert.Equal("The event argument 'qty' is not of the form name=value.", substitute.Message);
            Assert.Contains("OrderComponent.Execute", substitute.StackTrace);
            // The string form begins with the full name of the original type,
            // Example.EventArgumentException, not with SubstituteException.
            Assert.StartsWith("Example.EventArgumentException: The event argument 'qty' is not of the form name=value.", substitute.ToString());
            Assert.Contains("OrderComponent.Execute", substitute.ToString());
        }

        [Fact]
        public void ForeignInnerAndNamelessTypesAreConverted()
        {
            var thrower = PluginDomain.Create<Thrower>();

            // The outer exception is a framework type and the inner one is the type without a
            // namespace; both are expected to come back as substitutes.
            thrower.Error = new InvalidOperationException("Outer.", new NamelessException("Inner."));
            var outer = Assert.Throws<SubstituteException>(() => thrower.InvokeExecute());
            Assert.Equal("Outer.", outer.Message);
            Assert.IsType<SubstituteException>(outer.InnerException);
            Assert.Equal("Inner.", outer.InnerException.Message);

            thrower.Error = new NamelessException("From Dispose.");
            // Dispose() reaches Thrower's Dispose(bool) override, which throws; that exception is
            // expected to be converted as well.
            Assert.Equal("From Dispose.", Assert.Throws<SubstituteException>(() => thrower.Dispose()).Message);
        }

        [Fact]
        public void TryRegisterRefusesValuesAndObjectsWithoutLease()
        {
            var sponsor = new ClientSponsorWrapper(new ClientSponsor());

            Assert.False(sponsor.TryRegister("text"));
            Assert.False(sponsor.TryRegister(new HostSession("alice")));
        }
    }
}
