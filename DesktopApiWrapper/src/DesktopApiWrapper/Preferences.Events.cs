using System;

namespace DesktopApiWrapper
{
    /// <summary>
    /// Sets the COM preferences and hooks the DoOn handlers to their events of the same name.
    /// </summary>
    public partial class Preferences : IDisposable
    {
        /// <summary>
        /// Creates the preferences on the preferences of the manager's COM object.
        /// </summary>
        /// <param name="manager">The communication manager.</param>
        public Preferences(CommunicationManager manager)
        {
            m_Preferences = manager.ComObject.Prefs;
            m_Preferences.OnBasketAdded += DoOnBasketAdded;
            m_Preferences.OnBasketRemoved += DoOnBasketRemoved;
            m_Preferences.OnBasketRenamed += DoOnBasketRenamed;
            m_Preferences.OnChartAdded += DoOnChartAdded;
            m_Preferences.OnChartRemoved += DoOnChartRemoved;
            m_Preferences.OnChartRenamed += DoOnChartRenamed;
            m_Preferences.OnFXBoardAdded += DoOnFXBoardAdded;
            m_Preferences.OnFXBoardRemoved += DoOnFXBoardRemoved;
            m_Preferences.OnFXBoardRenamed += DoOnFXBoardRenamed;
            m_Preferences.OnPrefsChanged += DoOnPrefsChanged;
            m_Preferences.OnWatchlistAdded += DoOnWatchlistAdded;
            m_Preferences.OnWatchlistRemoved += DoOnWatchlistRemoved;
            m_Preferences.OnWatchlistRenamed += DoOnWatchlistRenamed;
        }

        /// <summary>
        /// Detaches the DoOn handlers from the COM preferences.
        /// </summary>
        public void Dispose()
        {
            m_Preferences.OnBasketAdded -= DoOnBasketAdded;
            m_Preferences.OnBasketRemoved -= DoOnBasketRemoved;
            m_Preferences.OnBasketRenamed -= DoOnBasketRenamed;
            m_Preferences.OnChartAdded -= DoOnChartAdded;
            m_Preferences.OnChartRemoved -= DoOnChartRemoved;
            m_Preferences.OnChartRenamed -= DoOnChartRenamed;
            m_Preferences.OnFXBoardAdded -= DoOnFXBoardAdded;
            m_Preferences.OnFXBoardRemoved -= DoOnFXBoardRemoved;
            m_Preferences.OnFXBoardRenamed -= DoOnFXBoardRenamed;
            m_Preferences.OnPrefsChanged -= DoOnPrefsChanged;
            m_Preferences.OnWatchlistAdded -= DoOnWatchlistAdded;
            m_Preferences.OnWatchlistRemoved -= DoOnWatchlistRemoved;
            m_Preferences.OnWatchlistRenamed -= DoOnWatchlistRenamed;
        }
    }
}
