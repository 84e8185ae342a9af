/*
 * Covers how reply and event payload slots are filled and read back. A reply built from another
 * reply class's parameters must read the same values. A packed event must be found by its code,
 * and the current server URL must follow the configured environment.
 */
using System;
using Obravel.Protocol.Http.Interfaces;
using Obravel.Protocol.Http.RequestAndResponse;
using Xunit;

namespace Obravel.Protocol.Http.Tests
{
    public class PayloadTests
    {
        [Fact]
        public void SlotsFillOnceAndReadBackAbsentAsDefault()
        {
            // The constructor that takes a response fills the response slot. A second
            // SetParameters must throw ArgumentException, and the changed slot, never filled,
            // reads back as null.
            var reply = new CustomHttpOperationResponse(3, new GreetResponse { Text = "a" });

            Assert.Throws<ArgumentException>(() => reply.SetParameters(new GreetResponse()));
            Assert.Null(reply.GetChangedFromParameters<GreetChanged>());
        }

        [Fact]
        public void OtherReplyVersionUsesTheSameKeys()
        {
            // Built from the Helpers reply class. Passing its Parameters into the other reply type
            // must give the same response and changed values through either reader.
            var other = new Helpers.CustomHttpOperationResponse(3, new GreetResponse { Text = "a" });
            other.AddToParameters(new GreetChanged { Count = 2 });
            var reply = new CustomHttpOperationResponse(3, other.Parameters);

            Assert.Equal("a", reply.GetResponseFromParameters<GreetResponse>().Text);
            Assert.Equal(2, reply.GetChangedFromParameters<GreetChanged>().Count);
            Assert.Equal(2, other.GetChangedFromParameters<GreetChanged>().Count);
        }

        [Fact]
        public void EventPacksUnderItsCodeAndIsFoundByIt()
        {
            var greetEvent = new GreetEvent();
            var data = greetEvent.ProcessResponse(new GreetResponse { Text = "hi" }, new GreetChanged { Count = 4 });

            Assert.Equal(greetEvent.Code, data.Code);
            Assert.Equal("hi", data.GetResponseFromParameters<GreetResponse>().Text);
            Assert.Equal(4, data.GetChangedFromParameters<GreetChanged>().Count);
            Assert.IsType<GreetEvent>(new TestEvents().Find(data.Code));
        }

        private class TestConfigurations : IConfigurationsPersistence
        {
            public string AppId => "app";
            public string AppVersion => "1.0";
            public string AppKey => "key";
            public string ContentEncoding => Helpers.Constants.ContentEncodingGzip;
            public string ContentType => "application/json";
            public string Environment => "stage";

            public string GetServerUrl(string environment) => "https://" + environment + ".local";
        }

        [Fact]
        public void CurrentServerUrlFollowsEnvironment()
        {
            Assert.Equal("https://stage.local", new TestConfigurations().GetCurrentServerUrl());
        }
    }
}
