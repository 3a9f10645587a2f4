/*
 * Holds an encoding, a message selection, a port and a direction flag as a data contract whose
 * properties are all serialized.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class EventsStart
    {
        [DataMember] 
        public string Encoding { get; set; }
        [DataMember] 
        public string Messages { get; set; }
        [DataMember] 
        public int Port { get; set; } 
        [DataMember] 
        public bool Direction { get; set; }
    }
}
