using System;
using System.Collections.Generic;
using System.Security;

namespace DesktopApiWrapper
{
    /// <summary>
    /// Manages the communication and connection to the back end of 
    /// the API. This is a required connect to the API before performing
    /// any other functionality.
    /// </summary>
    public partial class CommunicationManager : IDisposable
    {
        /// <summary>
        /// Fires when a new alert is sent from the Back-end.
        /// </summary>
        public EventHandler<AlertEventArgs> AlertAdded;

        /// <summary>
        /// Fires when the list of non-central alerts has changed.
        /// </summary>
        public EventHandler<EventArgs> AlertsRefresh;

        /// <summary>
        /// Fires when the app should be shutting down.
        /// </summary>
        public EventHandler<EventArgs> CriticalShutdown;

        /// <summary>
        /// Raised with the server index and its new connection state.
        /// </summary>
        public EventHandler<HealthUpdateEventArgs> HealthUpdate;

        /// <summary>
        /// Fires when the login is denied/rejected by the server.
        /// </summary>
        public EventHandler<StringEventArgs> LogonDeny;

        /// <summary>
        /// Fires when the login and authentication succeed.
        /// </summary>
        public EventHandler<EventArgs> LogonSucceed;

        /// <summary>
        /// The rest of this partial class sets this field and hooks up the DoOn handlers.
        /// </summary>
        private readonly MBTCOMLib.MiroliaComMgr m_ComMgr;

        /// <summary>
        /// Gets the underlying COM object.
        /// </summary>
        public MBTCOMLib.MiroliaComMgr ComObject
        {
            get { return m_ComMgr; }
        }

        private void DoOnHealthUpdate(MBTCOMLib.enumServerIndex index, MBTQUOTELib.enumConnectionState state)
        {
            // Each DoOn method forwards a COM callback to the matching public event through
            // EventManager.Raise.
            EventManager.Raise(HealthUpdate, this, new HealthUpdateEventArgs(index, state));
        }

        private void DoOnManagerLogonSucceed()
        {
            EventManager.Raise(LogonSucceed, this, EventArgs.Empty);
        }

        private void DoOnLogonDeny(string reason)
        {
            EventManager.Raise(LogonDeny, this, new StringEventArgs(reason));
        }

        private void DoOnCriticalShutdown()
        {
            EventManager.Raise(CriticalShutdown, this, EventArgs.Empty);
        }

        private void DoOnAlertsRefresh() 
        {
            EventManager.Raise(AlertsRefresh, this, EventArgs.Empty);
        }

        private void DoOnAlertAdded(MBTCOMLib.MiroliaAlert alert)
        {
            // Wraps the COM alert before it is raised, so subscribers never get the raw COM
            // object.
            EventManager.Raise(AlertAdded, this, new AlertEventArgs(new Alert(alert)));
        }

        /// <summary>
        /// Gets all the alerts sent from the back-end.
        /// </summary>
        public List<Alert> Alerts
        {
            // Builds a fresh copy on every read; returns null rather than an empty list when there
            // are no alerts.
            get
            {
                List<Alert> list = new List<Alert>();
                if (m_ComMgr.Alerts != null && m_ComMgr.Alerts.Count > 0)
                {
                    // Locks the COM collection so Count and the items stay consistent while
                    // copying; it is unlocked even when the copy throws.
                    m_ComMgr.Alerts.LockItems();
                    try
                    {
                        for (int i = 0; i < m_ComMgr.Alerts.Count; i++)
                        {
                            list.Add(new Alert(m_ComMgr.Alerts[i]));
                        }
                    }
                    finally
                    {
                        m_ComMgr.Alerts.UnlockItems();
                    }
                }
                return (list.Count > 0) ? list : null;
            }
        }

        /// <summary>
        /// Perform the login and authentication.
        /// </summary>
        /// <param name="hostId">The host id.</param>
        /// <param name="userName">The username.</param>
        /// <param name="password">The password.</param>
        public void DoLogin(int hostId, string userName, string password)
        {
            // The fourth COM argument is always passed as an empty string.
            m_ComMgr.DoLogin(hostId, userName, password, string.Empty);
        }

        /// <summary>
        /// Perform the login and authentication with a secure password.
        /// </summary>
        public void DoLogin(int hostId, string userName, SecureString password)
        {
            // Converts the secure password to a plain managed string, which then stays in memory
            // until collected.
            DoLogin(hostId, userName, Secure.ConvertToUnsecureString(password));
        }

        /// <summary>
        /// Gets a value indicating when a connection to the back-end has been established.
        /// </summary>
        /// <value>
        /// <c>true</c> if a successfull connection to the back-end exists; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get { return m_ComMgr.IsConnected; }
        }

        public string NavVersion
        {
            get { return m_ComMgr.NavVersion; }
        }

        public CustomerTypeValues CustomerType
        {
            // Direct cast; COM values not defined in CustomerTypeValues come through unnamed.
            get { return (CustomerTypeValues)m_ComMgr.CustomerType; }
        }
    }
}
