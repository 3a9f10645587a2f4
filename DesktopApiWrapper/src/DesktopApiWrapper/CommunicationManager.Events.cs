namespace DesktopApiWrapper
{
    /// <summary>
    /// Sets the COM object and hooks the DoOn handlers to its events of the same name.
    /// </summary>
    public partial class CommunicationManager
    {
        /// <summary>
        /// Creates the manager on the given COM object.
        /// </summary>
        /// <param name="comMgr">The desktop's communication manager.</param>
        public CommunicationManager(MBTCOMLib.MiroliaComMgr comMgr)
        {
            m_ComMgr = comMgr;
            m_ComMgr.OnHealthUpdate += DoOnHealthUpdate;
            m_ComMgr.OnLogonSucceed += DoOnManagerLogonSucceed;
            m_ComMgr.OnLogonDeny += DoOnLogonDeny;
            m_ComMgr.OnCriticalShutdown += DoOnCriticalShutdown;
            m_ComMgr.OnAlertsRefresh += DoOnAlertsRefresh;
            m_ComMgr.OnAlertAdded += DoOnAlertAdded;
        }

        /// <summary>
        /// Detaches the DoOn handlers from the COM object.
        /// </summary>
        public void Dispose()
        {
            m_ComMgr.OnHealthUpdate -= DoOnHealthUpdate;
            m_ComMgr.OnLogonSucceed -= DoOnManagerLogonSucceed;
            m_ComMgr.OnLogonDeny -= DoOnLogonDeny;
            m_ComMgr.OnCriticalShutdown -= DoOnCriticalShutdown;
            m_ComMgr.OnAlertsRefresh -= DoOnAlertsRefresh;
            m_ComMgr.OnAlertAdded -= DoOnAlertAdded;
        }
    }
}
