// Stands in for WebOperationContext.CreateTextResponse(string), which Mono's System.ServiceModel.Web
// lacks: without it, every NavService operation that names it fails before it runs.
using System.Net;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace System.ServiceModel.Web
{
    public static class WebOperationContextExtensions
    {
        /// <summary>
        /// Makes a plain-text response message whose body is the text.
        /// </summary>
        public static Message CreateTextResponse(this WebOperationContext context, string text)
        {
            Message message = Message.CreateMessage(MessageVersion.None, null, new TextBodyWriter(text));
            message.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Raw));
            var response = new HttpResponseMessageProperty();
            response.Headers[HttpResponseHeader.ContentType] = "text/plain; charset=utf-8";
            message.Properties.Add(HttpResponseMessageProperty.Name, response);
            return message;
        }

        /// <summary>
        /// Writes the text as UTF-8 bytes, the way the raw format carries a body.
        /// </summary>
        private sealed class TextBodyWriter : BodyWriter
        {
            private readonly byte[] m_Bytes;

            public TextBodyWriter(string text)
                : base(true)
            {
                m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement("Binary");
                writer.WriteBase64(m_Bytes, 0, m_Bytes.Length);
                writer.WriteEndElement();
            }
        }
    }
}
