/*
 * Tests the QuickRest string extensions against a local TestHttpServer. Its handler maps each
 * request to a status code and a body, and it records requests so tests can check the method,
 * headers and content type. Item is the data contract used by the typed calls and the serializer
 * round trip. The last test reads XML through the dynamic XmlNode wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using QuickRest;
using Xunit;

namespace Backend.Tests
{
    [DataContract]
    public class Item
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Value { get; set; }
    }

    public class QuickRestTests
    {
        private static Tuple<int, string> Answer(int status, string body)
        {
            return Tuple.Create(status, body);
        }

        [Fact]
        public void GetResolvesTemplateAndReadsTextAndTypedReplies()
        {
            // The handler echoes the request path in Name, so the typed reply shows how the
            // template was filled in.
            using (var server = new TestHttpServer(r => Answer(200, "{\"Name\":\"" + r.Path + "\",\"Value\":5}")))
            {
                // The key ID and the placeholders {Id} and {id} differ in case, yet both resolve
                // to 42, giving /items/42.
                var arguments = new Dictionary<string, string> { { "ID", "42" } };

                string text = server.Url("items/{Id}").RestGetString(arguments);
                Item item = server.Url("items/{id}").RestGet<Item>(arguments);

                Assert.Equal("{\"Name\":\"/items/42\",\"Value\":5}", text);
                Assert.Equal("/items/42", item.Name);
                Assert.Equal(5, item.Value);
                // The typed get is the second request, and it asks for JSON in its Accept header.
                Assert.Equal("application/json", server.Requests[1].Headers["Accept"]);
            }
        }

        [Fact]
        public void PostSendsTypedJsonAndTextAndDeleteOverridesGet()
        {
            // The handler echoes the request body. A typed post therefore returns the item it
            // sent, and a text post returns the string as a quoted JSON string.
            using (var server = new TestHttpServer(r => r.Path == "/missing" ? Answer(404, "gone") : Answer(200, r.Body)))
            {
                Item echoed = server.Url("items").RestPost(new Item { Name = "a", Value = 3 });
                string text = server.Url("notes").RestPost("hello");
                // RestDelete sends a GET with X-Http-Method-Override set to DELETE. It returns
                // true on success and false on a 404 instead of throwing.
                bool deleted = server.Url("items/1").RestDelete();
                bool failed = server.Url("missing").RestDelete();

                Assert.Equal("a", echoed.Name);
                Assert.Equal(3, echoed.Value);
                Assert.Equal("POST", server.Requests[0].Method);
                Assert.Equal("application/json", server.Requests[0].ContentType);
                Assert.Equal("\"hello\"", text);
                Assert.Equal("POST", server.Requests[1].Method);
                Assert.True(deleted);
                Assert.Equal("GET", server.Requests[2].Method);
                Assert.Equal("DELETE", server.Requests[2].Headers["X-Http-Method-Override"]);
                Assert.False(failed);
            }
        }

        [Fact]
        public void AsyncCallsReachTheirCallbackOrTheirErrorCallback()
        {
            using (var server = new TestHttpServer(r => r.Path == "/bad" ? Answer(500, "broken") : Answer(200, "{\"Name\":\"n\",\"Value\":9}")))
            {
                var done = new ManualResetEvent(false);
                var failed = new ManualResetEvent(false);
                Item result = null;
                Uri failedUri = null;

                // The typed callback gets the parsed item. The 500 reply instead goes to the error
                // callback, which receives the request URI; each wait allows 10 seconds.
                server.Url("items").RestGetAsync<Item>(item => { result = item; done.Set(); });
                server.Url("bad").RestGetAsync<Item>(item => { }, (ex, text, uri) => { failedUri = uri; failed.Set(); });

                Assert.True(done.WaitOne(10000));
                Assert.Equal(9, result.Value);
                Assert.True(failed.WaitOne(10000));
                Assert.Equal(server.Url("bad"), failedUri.ToString());
            }
        }

        [Fact]
        public void ErrorStatusThrowsTypedRestExceptionWithReplyAndAddress()
        {
            using (var server = new TestHttpServer(r => Answer(400, "bad input")))
            {
                // An error status throws TypedRestException, which carries the reply text and the
                // address that was called.
                var ex = Assert.Throws<TypedRestException>(() => server.Url("items").RestGet());

                Assert.Equal("bad input", ex.ResponseText);
                Assert.Equal(server.Url("items"), ex.Uri.ToString());
            }
        }

        [Fact]
        public void SerializersRoundTripADataContract()
        {
            // Non-ASCII text survives the JSON round trip, and text made only of whitespace
            // deserializes to null.
            string json = new Item { Name = "Café", Value = 7 }.Serialize();
            Item back = json.Deserialize<Item>();

            Assert.Equal("Café", back.Name);
            Assert.Equal(7, back.Value);
            Assert.Null("  ".Deserialize<Item>());
        }

        [Fact]
        public void XmlNodeReadsNamesValuesAttributesChildrenAndLists()
        {
            // A dynamic member resolves to an attribute (id) or to the first child element with
            // that name, so a gives 5, not 6. Value joins all descendant text into 5xy6. Nodes
            // holds the three direct children, while SelectAll finds all five descendants.
            // SelectChildren picks direct children by name, and SelectAll with a name searches the
            // whole tree.
            dynamic root = new XmlNode(System.Xml.Linq.XElement.Parse(
                "<root id=\"r1\"><a>5</a><b><c>x</c><c>y</c></b><a>6</a></root>"));

            Assert.Equal("root", root.Name);
            Assert.Equal("r1", root.id);
            Assert.Equal("5", root.a);
            Assert.Equal("b", root.b.Name);
            Assert.Equal("x", root.b.c);
            Assert.Equal("5xy6", root.Value);
            Assert.Equal(3, root.Nodes.Count);
            Assert.Equal(5, root.SelectAll().Count);
            Assert.Equal(new[] { "5", "6" }, ((IEnumerable<XmlNode>)root.SelectChildren("a")).Select(n => (string)((dynamic)n).Value).ToArray());
            Assert.Equal("y", root.SelectAll("c")[1].Value);
        }
    }
}
