/*
 * Pairs an index string with a state string as a serializable data contract.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class HealthUpdateValue
    {
        [DataMember]
        public string Index { get; set; }
        [DataMember]
        public string State { get; set; }
    }
}
