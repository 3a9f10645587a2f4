using System;

namespace QuickRest
{
    /// <summary>
    /// Thrown by TypedRestClientJson when a request fails; it keeps the reply text, the address and
    /// the code, since that is all a caller catching it has to go on.
    /// </summary>
    public class TypedRestException : Exception
    {
        public TypedRestException(string responseText, Uri uri, string message, int code)
            : base(message)
        {
            ResponseText = responseText;
            Uri = uri;
            Code = code;
        }

        /// <summary>
        /// The text of the reply, empty when there was none.
        /// </summary>
        public string ResponseText { get; private set; }

        /// <summary>
        /// The address that was requested.
        /// </summary>
        public Uri Uri { get; private set; }

        public int Code { get; private set; }
    }
}
