/*
 * Serves a greeting through the plain operation, the session-typed operation and an async handler,
 * and checks each reply with one shared helper. It then checks that a throwing handler gives an
 * error reply, and that header validation fails on a missing header, an empty header or any single
 * rejecting peer check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obravel.Protocol.Http.Helpers;
using CustomHttpOperationResponse = Obravel.Protocol.Http.RequestAndResponse.CustomHttpOperationResponse;
using Obravel.Protocol.Http.Operations;
using Obravel.Protocol.Http.RequestAndResponse;
using Xunit;

namespace Obravel.Protocol.Http.Tests
{
    public class OperationTests
    {
        /// <summary>
        /// Passes only if the reply carries the operation's code, ReturnCode 0, the greeting text,
        /// Count 1, and an X header equal to the value the peer issued last.
        /// </summary>
        private static void AssertGreeting(BaseHttpOperation operation, CustomHttpOperationResponse reply, TestPeer peer)
        {
            Assert.Equal(operation.Code, reply.OperationCode);
            Assert.Equal(0, reply.ReturnCode);
            Assert.Equal("Hello Ann", reply.GetResponseFromParameters<GreetResponse>().Text);
            Assert.Equal(1, reply.GetChangedFromParameters<GreetChanged>().Count);
            Assert.Equal(peer.LastX, reply.Headers[Constants.HeaderX]);
        }

        [Fact]
        public void ServesThroughEachTypedBase()
        {
            var peer = new TestPeer();
            var operation = new GreetOperation { OnRequestHandler = Handlers.Greet };
            AssertGreeting(operation, operation.OnOperationRequest(new GreetRequest { Name = "Ann" }, peer), peer);
            // The canonical URL joins the controller and route names with a slash.
            Assert.Equal("users/greet", operation.GetCanonicalUrl);

            // The peer is reused, so this second reply's X header is "x2". The helper still passes
            // because it reads the peer's current LastX.
            var sessionOperation = new SessionGreetOperation { OnRequestHandler = Handlers.Greet };
            AssertGreeting(sessionOperation, sessionOperation.OnOperationRequest(new GreetRequest { Name = "Ann" }, peer), peer);
        }

        [Fact]
        public async Task ServesAsync()
        {
            var peer = new TestPeer();
            // The async handler returns the response and the changed DTO as one tuple, taking the
            // place of the out parameter that the sync handler uses.
            var operation = new GreetOperation
            {
                OnRequestAsyncHandler = (request, p) => Task.FromResult(Tuple.Create(
                    new GreetResponse { Text = "Hello " + request.Name }, new GreetChanged { Count = 1 }))
            };
            AssertGreeting(operation, await operation.OnOperationAsyncRequest(new GreetRequest { Name = "Ann" }, peer), peer);
        }

        [Fact]
        public void FailedHandlerGivesErrorCodeAndNoHeaders()
        {
            var operation = new GreetOperation();
            // An anonymous delegate matches the handler type with its out parameter and never
            // assigns it, because it throws first. The reply must then carry ErrorCode, the
            // exception's message and no headers.
            operation.OnRequestHandler = delegate(GreetRequest request, Obravel.Protocol.CustomOperations.IPeer peer, out GreetChanged changed)
            {
                throw new InvalidOperationException("no greeting");
            };
            var reply = operation.OnOperationRequest(new GreetRequest(), new TestPeer());

            Assert.Equal(operation.ErrorCode, reply.ReturnCode);
            Assert.Equal("no greeting", reply.DebugMessage);
            Assert.Null(reply.Headers);
        }

        [Fact]
        public void ChecksRequestHeaders()
        {
            var operation = new GreetOperation();
            // A factory instead of one shared dictionary, so each case below edits its own copy
            // and the base case stays valid.
            Func<Dictionary<string, string>> headers = () => new Dictionary<string, string>
            {
                [Constants.HeaderX] = "x1",
                [Constants.HeaderX_APP_ID] = "app",
                [Constants.HeaderX_APP_V] = "1.0",
                [Constants.HeaderAcceptLanguage] = "en"
            };
            Assert.True(operation.IsValidHeaders(headers(), new TestPeer()));

            // A header that is removed and a header set to "" must both fail the check.
            var missing = headers();
            missing.Remove(Constants.HeaderX_APP_V);
            Assert.False(operation.IsValidHeaders(missing, new TestPeer()));
            var empty = headers();
            empty[Constants.HeaderX_APP_ID] = "";
            Assert.False(operation.IsValidHeaders(empty, new TestPeer()));

            // Each of the three peer checks is switched off on its own, so this shows that any one
            // of them alone is enough to fail.
            Assert.False(operation.IsValidHeaders(headers(), new TestPeer { AcceptX = false }));
            Assert.False(operation.IsValidHeaders(headers(), new TestPeer { AcceptAppId = false }));
            Assert.False(operation.IsValidHeaders(headers(), new TestPeer { AcceptVersion = false }));
        }
    }
}
