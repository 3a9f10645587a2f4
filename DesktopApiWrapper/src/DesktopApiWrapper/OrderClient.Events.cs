/*
 * Ties the wrapper's OrderClient to the order client of the manager's COM object for as long as
 * the wrapper lives. The constructor subscribes one DoOn handler to each of 23 COM order client
 * events, and Dispose unsubscribes the same 23 handlers from the same object. Events raised
 * between those two calls reach the handlers. The manager has to exist before this object is
 * created, because the COM order client is taken from it here.
 */
namespace DesktopApiWrapper
{
    /// <summary>
    /// Sets the COM order client and hooks the DoOn handlers to its events of the same name.
    /// </summary>
    public partial class OrderClient
    {
        /// <summary>
        /// Creates the order client on the order client of the manager's COM object.
        /// </summary>
        /// <param name="manager">The communication manager.</param>
        public OrderClient(CommunicationManager manager)
        {
            // The COM order client is read once and kept. Dispose detaches from whatever
            // m_OrderClient holds at that moment, so if the field were pointed at another object
            // in between, these handlers would stay attached to the first one.
            m_OrderClient = manager.ComObject.OrderClient;
            // Each event gets exactly one handler, so the order of these lines has no effect. Any
            // event added here needs a matching removal in Dispose, or its handler keeps receiving
            // calls after Dispose.
            m_OrderClient.OnAccountLoaded += DoOnAccountLoaded;
            m_OrderClient.OnAccountLoading += DoOnAccountLoading;
            m_OrderClient.OnAccountUnavailable += DoOnAccountUnavailable;
            m_OrderClient.OnAcknowledge += DoOnAcknowledge;
            m_OrderClient.OnBalanceUpdate += DoOnBalanceUpdate;
            m_OrderClient.OnCancelPlaced += DoOnCancelPlaced;
            m_OrderClient.OnCancelRejected += DoOnCancelRejected;
            m_OrderClient.OnClose += DoOnClose;
            m_OrderClient.OnConnect += DoOnConnect;
            m_OrderClient.OnDefaultAccountChanged += DoOnDefaultAccountChanged;
            m_OrderClient.OnExecute += DoOnExecute;
            m_OrderClient.OnHistoryAdded += DoOnHistoryAdded;
            m_OrderClient.OnJournalSubmit += DoOnJournalSubmit;
            m_OrderClient.OnLogonSucceed += DoOnLogonSucceed;
            m_OrderClient.OnPositionAdded += DoOnPositionAdded;
            m_OrderClient.OnPositionStrategyGroupAdded += DoOnPositionStrategyGroupAdded;
            m_OrderClient.OnPositionStrategyGroupRemoved += DoOnPositionStrategyGroupRemoved;
            m_OrderClient.OnPositionStrategyGroupUpdated += DoOnPositionStrategyGroupUpdated;
            m_OrderClient.OnPositionUpdated += DoOnPositionUpdated;
            m_OrderClient.OnRemove += DoOnRemove;
            m_OrderClient.OnReplacePlaced += DoOnReplacePlaced;
            m_OrderClient.OnReplaceRejected += DoOnReplaceRejected;
            m_OrderClient.OnSubmit += DoOnSubmit;
        }

        /// <summary>
        /// Detaches the DoOn handlers from the COM order client.
        /// </summary>
        public void Dispose()
        {
            // Mirrors the constructor line for line. After this the wrapper gets no more order
            // client events, though m_OrderClient is still held.
            m_OrderClient.OnAccountLoaded -= DoOnAccountLoaded;
            m_OrderClient.OnAccountLoading -= DoOnAccountLoading;
            m_OrderClient.OnAccountUnavailable -= DoOnAccountUnavailable;
            m_OrderClient.OnAcknowledge -= DoOnAcknowledge;
            m_OrderClient.OnBalanceUpdate -= DoOnBalanceUpdate;
            m_OrderClient.OnCancelPlaced -= DoOnCancelPlaced;
            m_OrderClient.OnCancelRejected -= DoOnCancelRejected;
            m_OrderClient.OnClose -= DoOnClose;
            m_OrderClient.OnConnect -= DoOnConnect;
            m_OrderClient.OnDefaultAccountChanged -= DoOnDefaultAccountChanged;
            m_OrderClient.OnExecute -= DoOnExecute;
            m_OrderClient.OnHistoryAdded -= DoOnHistoryAdded;
            m_OrderClient.OnJournalSubmit -= DoOnJournalSubmit;
            m_OrderClient.OnLogonSucceed -= DoOnLogonSucceed;
            m_OrderClient.OnPositionAdded -= DoOnPositionAdded;
            m_OrderClient.OnPositionStrategyGroupAdded -= DoOnPositionStrategyGroupAdded;
            m_OrderClient.OnPositionStrategyGroupRemoved -= DoOnPositionStrategyGroupRemoved;
            m_OrderClient.OnPositionStrategyGroupUpdated -= DoOnPositionStrategyGroupUpdated;
            m_OrderClient.OnPositionUpdated -= DoOnPositionUpdated;
            m_OrderClient.OnRemove -= DoOnRemove;
            m_OrderClient.OnReplacePlaced -= DoOnReplacePlaced;
            m_OrderClient.OnReplaceRejected -= DoOnReplaceRejected;
            m_OrderClient.OnSubmit -= DoOnSubmit;
        }
    }
}
