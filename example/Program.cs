// Plays the host's part: finds an operation by its route, checks the headers, reads the body,
// serves the request, prints the reply, then pushes one event.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obravel.ByteParser.Types;
using Obravel.Protocol.CustomOperations;
using Obravel.Protocol.Http.Enums;
using Obravel.Protocol.Http.Events;
using Obravel.Protocol.Http.Helpers;
using Obravel.Protocol.Http.Operations;
using Obravel.Protocol.Http.RequestAndResponse;
using Obravel.Protocol.RequestAndResponse;
using CustomHttpOperationResponse = Obravel.Protocol.Http.RequestAndResponse.CustomHttpOperationResponse;

namespace Example
{
    /// <summary>
    /// The body given on the command line is deserialized into this type through
    /// operation.RequestType(), and Greet reads Name from it.
    /// </summary>
    public class GreetRequest : BaseHttpRequest
    {
        public string Name { get; set; }
    }

    public class GreetResponse : BaseHttpResponse
    {
        public string Greeting { get; set; }
    }

    public class GreetingsServed : BaseDTO
    {
        public int Count { get; set; }
    }

    public enum ExampleCode : byte
    {
        Greet = 1
    }

    public enum ExampleErrorCode : short
    {
        GreetFailed = 100
    }

    public class GreetOperation : BaseHttpOperation<GreetRequest, GreetResponse, ExampleCode, ExampleErrorCode, GreetingsServed>
    {
        /// <summary>
        /// Counts the greetings this instance has served. The prefix increment makes the first
        /// reply report Count = 1.
        /// </summary>
        private int _served;

        public GreetOperation()
        {
            // Binding the handler here lets Main call OnOperationRequest with no further setup.
            OnRequestHandler = Greet;
        }

        public override HttpMethodType HttpMethod => HttpMethodType.Post;
        protected override string ControllerName => "greetings";
        protected override string RouteName => "hello";
        protected override bool IsConcurred => false;
        /// <summary>
        /// Only these two headers must come as NAME=VALUE arguments. ExamplePeer checks them
        /// against its AppId and Version constants.
        /// </summary>
        protected override IEnumerable<string> RequiredRequestHeadersEnumerable => new[] { Constants.HeaderX_APP_ID, Constants.HeaderX_APP_V };
        /// <summary>
        /// The reply carries an X header. ExamplePeer's UpdateHeaderX issues it, and it is printed
        /// in Main's header loop.
        /// </summary>
        protected override IEnumerable<string> RequiredResponseHeadersEnumerable => new[] { Constants.HeaderX };
        protected override ExampleCode CodeType => ExampleCode.Greet;
        protected override ExampleErrorCode ErrorCodeType => ExampleErrorCode.GreetFailed;

        /// <summary>
        /// With Name "Ann" this returns "Hello, Ann!". A null Name gives "Hello, !", because string
        /// concatenation treats null as empty.
        /// </summary>
        private GreetResponse Greet(GreetRequest request, IPeer peer, out GreetingsServed changed)
        {
            changed = new GreetingsServed { Count = ++_served };
            return new GreetResponse { Greeting = "Hello, " + request.Name + "!" };
        }
    }

    public class ExamplePeer : IServerPeer
    {
        private const string AppId = "example-app";
        private const string Version = "1.0";
        /// <summary>
        /// Holds the X value issued last. IsValidHeaderX matches only that value, so each new value
        /// replaces the one before.
        /// </summary>
        private string _lastHeaderX;

        public bool IsValidAppId(string value) => value == AppId;
        public bool IsValidVersion(string value) => value == Version;
        public bool IsValidHeaderX(string value) => value == _lastHeaderX;
        /// <summary>
        /// Makes a new GUID as 32 hex digits (format "N"), stores it and returns it in a single
        /// expression.
        /// </summary>
        public string UpdateHeaderX() => _lastHeaderX = Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// Uses the same Greet code as the operation, so the event data it packs carries a code that
    /// the registry can look up.
    /// </summary>
    public class GreetEvent : BaseHttpEvent<GreetResponse, ExampleCode, GreetingsServed>
    {
        protected override ExampleCode CodeType => ExampleCode.Greet;
    }

    public class ExampleEvents : BaseHttpEvents
    {
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            // Needs at least a route and a body. The exit code is 2 for usage, 1 for an unknown
            // route or an error reply, and 0 on success.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- ROUTE BODY [NAME=VALUE ...]");
                return 2;
            }

            var peer = new ExamplePeer();
            // Compares the route with == on strings, which is exact and case-sensitive. Per the
            // tests, the canonical URL is controller/route, so this operation answers
            // "greetings/hello".
            var operation = new BaseHttpOperation[] { new GreetOperation() }.FirstOrDefault(o => o.GetCanonicalUrl == args[0]);
            if (operation == null)
            {
                Console.WriteLine("Unknown route '{0}'", args[0]);
                return 1;
            }

            // Split with a count of 2 breaks at the first '=' only, so "a=b=c" gives the value
            // "b=c". An argument with no '=' gets the value "". A repeated name makes ToDictionary
            // throw.
            var headers = args.Skip(2).Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            CustomHttpOperationResponse reply;
            // If the headers fail, the body is never read, and the reply carries
            // InvalidRequestHeaders.
            if (!operation.IsValidHeaders(headers, peer))
                reply = new CustomHttpOperationResponse(operation.Code, (short)HttpErrorCode.InvalidRequestHeaders, null);
            else
            {
                // Stays null when Json.NET throws or when the body is the JSON literal null. Both
                // cases give an InvalidRequestModel reply instead of calling the operation.
                IBaseRequest request = null;
                try
                {
                    request = (IBaseRequest)JsonConvert.DeserializeObject(args[1], operation.RequestType());
                }
                catch (JsonException e)
                {
                    Console.WriteLine("Body not read: " + e.Message);
                }
                reply = request == null
                    ? new CustomHttpOperationResponse(operation.Code, (short)HttpErrorCode.InvalidRequestModel, null)
                    : operation.OnOperationRequest(request, peer);
            }

            Console.WriteLine("Reply: " + JsonConvert.SerializeObject(reply));
            // Stops before reading headers or the payload. The tests show that a failed handler
            // leaves Headers null, which the loop below would not survive.
            if (reply.ReturnCode != 0)
                return 1;
            foreach (var header in reply.Headers)
                Console.WriteLine("Header {0}: {1}", header.Key, header.Value);
            // Reads back the response that the operation stored in the reply's parameters.
            var response = reply.GetResponseFromParameters<GreetResponse>();
            Console.WriteLine("Response: " + response.Greeting);

            // Builds a GreetEvent whose handler prints the greeting, then registers it under its
            // code so the lookup by data.Code further down can find it.
            var greetEvent = new GreetEvent { OnEventHandler = r => Console.WriteLine("Event handler got: " + r.Greeting) };
            var events = new ExampleEvents();
            events.Register(greetEvent);
            // Packs the response together with the changed DTO from the reply under the event's
            // code. Looking up data.Code then returns this same GreetEvent, and its handler
            // receives the unpacked response.
            var data = greetEvent.ProcessResponse(response, reply.GetChangedFromParameters<GreetingsServed>());
            Console.WriteLine("Event: " + JsonConvert.SerializeObject(data));
            ((GreetEvent)events.Find(data.Code)).OnEventHandler(data.GetResponseFromParameters<GreetResponse>());
            return 0;
        }
    }
}
