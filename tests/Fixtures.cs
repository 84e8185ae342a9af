/*
 * Test doubles shared by the operation, payload and session tests. They include a request,
 * response and changed DTO, byte and short codes, a peer whose header checks can be switched off,
 * a session made of plain properties, two greet operations, an event with its registry, and a
 * handler. The operations carry no handler of their own, so each test binds one before serving.
 * The peer records the X header it issued last, and the tests compare the reply's header against
 * that value.
 */
using System.Collections.Generic;
using Obravel.ByteParser.Types;
using Obravel.Protocol.CustomOperations;
using Obravel.Protocol.Http.Enums;
using Obravel.Protocol.Http.Events;
using Obravel.Protocol.Http.Helpers;
using Obravel.Protocol.Http.Interfaces;
using Obravel.Protocol.Http.Operations;
using Obravel.Protocol.Http.RequestAndResponse;

namespace Obravel.Protocol.Http.Tests
{
    public class GreetRequest : BaseHttpRequest
    {
        public string Name { get; set; }
    }

    public class GreetResponse : BaseHttpResponse
    {
        public string Text { get; set; }
    }

    public class GreetChanged : BaseDTO
    {
        public int Count { get; set; }
    }

    public enum GreetCode : byte
    {
        Greet = 3
    }

    public enum GreetErrorCode : short
    {
        GreetFailed = 7
    }

    /// <summary>
    /// Each flag lets a test make exactly one of the three header checks fail. UpdateHeaderX hands
    /// out numbered values and keeps the latest one in LastX.
    /// </summary>
    public class TestPeer : IServerPeer
    {
        /// <summary>
        /// All three checks pass by default, so a test clears only the one it wants to fail.
        /// </summary>
        public bool AcceptX = true, AcceptAppId = true, AcceptVersion = true;
        public string LastX;
        private int _issued;

        public bool IsValidHeaderX(string value) => AcceptX;
        public bool IsValidAppId(string value) => AcceptAppId;
        public bool IsValidVersion(string value) => AcceptVersion;
        /// <summary>
        /// The prefix increment makes the first value "x1" and the second "x2", so LastX always
        /// holds the value issued most recently.
        /// </summary>
        public string UpdateHeaderX() => LastX = "x" + ++_issued;
    }

    /// <summary>
    /// Nothing but auto-properties, so the Init, Clear, IsTokenExpired and UserName calls in the
    /// session tests act on exactly these fields. GetRequestRequiredHeaderValues adds nothing to
    /// the dictionary it is given.
    /// </summary>
    public class TestSession : ISessionPersistence
    {
        public long UserAppX { get; set; }
        public string UserAppAccessToken { get; set; }
        public string UserAppTokenType { get; set; }
        public long UserAppTokenExpires { get; set; }
        public string AcceptLanguage { get; set; }
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public byte CurrentLoginProvider { get; set; }
        public string CurrentProviderKey { get; set; }
        public byte LoginProviders { get; set; }

        public void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader, Dictionary<string, string> headerValues)
        {
        }
    }

    /// <summary>
    /// Requires the same four request headers that ChecksRequestHeaders supplies and then removes
    /// or empties one at a time.
    /// </summary>
    public class GreetOperation : BaseHttpOperation<GreetRequest, GreetResponse, GreetCode, GreetErrorCode, GreetChanged>
    {
        public override HttpMethodType HttpMethod => HttpMethodType.Post;
        protected override string ControllerName => "users";
        protected override string RouteName => "greet";
        protected override bool IsConcurred => false;
        protected override IEnumerable<string> RequiredRequestHeadersEnumerable => new[] { Constants.HeaderX, Constants.HeaderX_APP_ID, Constants.HeaderX_APP_V, Constants.HeaderAcceptLanguage };
        protected override IEnumerable<string> RequiredResponseHeadersEnumerable => new[] { Constants.HeaderX };
        protected override GreetCode CodeType => GreetCode.Greet;
        protected override GreetErrorCode ErrorCodeType => GreetErrorCode.GreetFailed;
    }

    /// <summary>
    /// The base with six type arguments takes TestSession as an extra type. With no required
    /// request headers, it can be served without any header setup.
    /// </summary>
    public class SessionGreetOperation : BaseHttpOperation<GreetRequest, GreetResponse, GreetCode, GreetErrorCode, TestSession, GreetChanged>
    {
        public override HttpMethodType HttpMethod => HttpMethodType.Get;
        protected override string ControllerName => "session";
        protected override string RouteName => "greet";
        protected override bool IsConcurred => true;
        protected override IEnumerable<string> RequiredRequestHeadersEnumerable => new string[0];
        protected override IEnumerable<string> RequiredResponseHeadersEnumerable => new[] { Constants.HeaderX };
        protected override GreetCode CodeType => GreetCode.Greet;
        protected override GreetErrorCode ErrorCodeType => GreetErrorCode.GreetFailed;
    }

    public class GreetEvent : BaseHttpEvent<GreetResponse, GreetCode, GreetChanged>
    {
        protected override GreetCode CodeType => GreetCode.Greet;
    }

    /// <summary>
    /// Registering in the constructor puts GreetEvent under its code in every new registry. A
    /// second Register with the same code would throw, because the registry stores actions with
    /// Dictionary.Add.
    /// </summary>
    public class TestEvents : BaseHttpEvents
    {
        public TestEvents()
        {
            Register(new GreetEvent());
        }
    }

    public static class Handlers
    {
        /// <summary>
        /// For Name "Ann" this returns Text "Hello Ann" and Count 1, the exact values
        /// AssertGreeting expects.
        /// </summary>
        public static GreetResponse Greet(GreetRequest request, IPeer peer, out GreetChanged changed)
        {
            changed = new GreetChanged { Count = 1 };
            return new GreetResponse { Text = "Hello " + request.Name };
        }
    }
}
