/*
 * Converts objects to and from JSON with DataContractJsonSerializer, using UTF-8 for the string
 * forms. The string overloads wrap a MemoryStream and delegate to the stream overloads.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace QuickRest
{
    public static class Serializers
    {
        public static string Serialize<T>(this T obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            using (var ms = new MemoryStream())
            {
                obj.Serialize(ms);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static void Serialize<T>(this T obj, Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (obj == null) throw new ArgumentNullException("obj");

            // The contract comes from the runtime type, so an object passed as a base T writes its
            // own members.
            var ser = new DataContractJsonSerializer(obj.GetType());
            ser.WriteObject(stream, obj);
        }

        public static T Deserialize<T>(this string json)
        {
            // Null, empty or whitespace-only text yields default(T) rather than a parse error.
            if (string.IsNullOrWhiteSpace(json)) return default(T);

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return ms.Deserialize<T>();
            }
        }

        public static T Deserialize<T>(this Stream stream)
        {
            if (stream == null) return default(T);
            // Here the static T picks the contract, since the stream content carries no type.
            var ser = new DataContractJsonSerializer(typeof(T));
            return (T) ser.ReadObject(stream);
        }
    }
}
