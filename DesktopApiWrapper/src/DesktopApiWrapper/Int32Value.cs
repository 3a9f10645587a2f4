/*
 * Serializable data contract carrying a single integer value.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract()]
    public class Int32Value
    {
        [DataMember]
        public int Value { get; set; }
    }
}
