/*
 * A serializable container that holds a single string Value.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class StringValue
    {
        #region Properties

        [DataMember]
        public string Value { get; set; }

        #endregion
    }
}
