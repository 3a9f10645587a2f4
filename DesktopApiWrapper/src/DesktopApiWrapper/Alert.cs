/*
 * Exposes a MiroliaAlert COM object from MBTCOMLib as a serializable data contract. Most getters
 * read the wrapped alert each time they are called, casting its numeric Severity and Event to
 * AlertSeverities and AlertCategories. Every setter except the one for Processed discards its
 * value.
 */
using System;
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class Alert
    {
        #region Constructors

        internal Alert(MBTCOMLib.MiroliaAlert alert)
        {
            m_Alert = alert;
        }

        #endregion

        #region Object Reference

        private readonly MBTCOMLib.MiroliaAlert m_Alert;
        internal MBTCOMLib.MiroliaAlert ObjectRef { get { return m_Alert; } }

        #endregion

        #region Properties

        [DataMember]
        public AlertSeverities Severity
        {
            // The cast keeps the COM number as it is and does not check that it names a defined
            // AlertSeverities member.
            get { return (AlertSeverities)m_Alert.Severity; }
            set { }
        }

        [DataMember]
        public AlertCategories Category
        {
            get { return (AlertCategories)m_Alert.Event; }
            set { }
        }

        [DataMember]
        public string Message
        {
            get { return m_Alert.Message; }
            set { }
        }

        [DataMember]
        public string Date
        {
            get { return m_Alert.Date; }
            set { }
        }

        [DataMember]
        public string Time
        {
            get { return m_Alert.Time; }
            set { }
        }

        [DataMember]
        public string Url
        {
            get { return String.Empty; }
            set { }
        }

        [DataMember]
        public DateTime UtcDateTime
        {
            get { return m_Alert.UTCDateTime; }
            set { }
        }

        /// <summary>
        /// Processed is stored in this wrapper rather than in the COM alert, so it is the only
        /// value a caller can set.
        /// </summary>
        [DataMember]
        public bool Processed { get; set; }

        #endregion
    }
}
