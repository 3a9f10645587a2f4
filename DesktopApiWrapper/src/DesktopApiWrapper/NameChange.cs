/*
 * Serializable data contract pairing an old name with its replacement.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class NameChange
    {
        [DataMember]
        public string OldName { get; set; }
        [DataMember]
        public string NewName { get; set; }
    }
}
