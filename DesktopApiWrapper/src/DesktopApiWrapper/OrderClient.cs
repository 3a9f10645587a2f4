/*
 * Wraps a MiroliaOrderClient for order entry and for account, order, position and route queries.
 * The private DoOn methods build the event args for one public delegate, wrapping any Mirolia
 * object in its wrapper type, and raise it through EventManager.Raise with this client as sender.
 * SubmitOrder, ReplaceOrder and CancelOrder tag the outgoing text with an SDKID identifier and
 * convert enums to int and decimals to double. Each returns the string the wrapped client passed
 * back by ref, or null on failure. The collection properties build new wrappers on every read,
 * except Positions, which is cached in m_Positions.
 */
using System;
using System.Collections.Generic;
using MBTORDERSLib;

namespace DesktopApiWrapper
{
    public partial class OrderClient : IDisposable
    {

        /// <summary>
        /// These are public delegate fields, not events, so outside code can assign or invoke them
        /// directly as well as attach handlers with +=.
        /// </summary>
        public EventHandler<EventArgs> AccountsListBuilt;
        public EventHandler<AccountEventArgs> AccountLoaded;
        public EventHandler<AccountEventArgs> AccountLoading;
        public EventHandler<AccountEventArgs> AccountUnavailable;
        public EventHandler<AccountEventArgs> BalanceUpdate;
        public EventHandler<AccountEventArgs> DefaultAccountChanged;
        public EventHandler<OrderEventArgs> Acknowledge;
        public EventHandler<OrderEventArgs> CancelPlaced;
        public EventHandler<OrderEventArgs> CancelRejected;
        public EventHandler<OrderEventArgs> Execute;
        public EventHandler<OrderEventArgs> Remove;
        public EventHandler<OrderEventArgs> ReplacePlaced;
        public EventHandler<OrderEventArgs> ReplaceRejected;
        public EventHandler<OrderEventArgs> Submit;
        public EventHandler<ErrorCodeEventArgs> Close;
        public EventHandler<EventArgs> Connected;
        public EventHandler<OrderHistoryEventArgs> HistoryAdded;
        public EventHandler<EventArgs> ClientLogonSucceed;
        public EventHandler<PositionEventArgs> PositionAdded;
        public EventHandler<PositionEventArgs> PositionUpdated;
        public EventHandler<PositionStrategyGroupEventArgs> PositionStrategyGroupAdded;
        public EventHandler<PositionStrategyGroupEventArgs> PositionStrategyGroupRemoved;
        public EventHandler<PositionStrategyGroupEventArgs> PositionStrategyGroupUpdated;
        public EventHandler<MessageEventArgs> JournalSubmit;

        /// <summary>
        /// The wrapped client that every member reads or calls; it is readonly, so it cannot be
        /// replaced after construction.
        /// </summary>
        private readonly MiroliaOrderClient m_OrderClient;
        /// <summary>
        /// Positions wrapper reused across reads of the Positions property; it stays null until the
        /// first read.
        /// </summary>
        private Positions m_Positions;

        internal MiroliaOrderClient ObjectRef { get { return m_OrderClient; } }

        /// <summary>
        /// A new wrapper around the raw object is built for each notification, so handlers never
        /// share an instance between calls.
        /// </summary>
        private void DoOnSubmit(MiroliaOpenOrder order)
        {
            EventManager.Raise(Submit, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnJournalSubmit(string message)
        {
            EventManager.Raise(JournalSubmit, this, new MessageEventArgs(message));
        }

        private void DoOnReplaceRejected(MiroliaOpenOrder order)
        {
            EventManager.Raise(ReplaceRejected, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnReplacePlaced(MiroliaOpenOrder order)
        {
            EventManager.Raise(ReplacePlaced, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnRemove(MiroliaOpenOrder order)
        {
            EventManager.Raise(Remove, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnPositionUpdated(MiroliaPosition position)
        {
            EventManager.Raise(PositionUpdated, this, new PositionEventArgs(new Position(position)));
        }

        private void DoOnPositionStrategyGroupUpdated(MiroliaPositionStrategyGroup positionStrategyGroup)
        {
            EventManager.Raise(PositionStrategyGroupUpdated, this, new PositionStrategyGroupEventArgs(new PositionStrategyGroup(positionStrategyGroup)));
        }

        private void DoOnPositionStrategyGroupRemoved(MiroliaPositionStrategyGroup positionStrategyGroup)
        {
            EventManager.Raise(PositionStrategyGroupRemoved, this, new PositionStrategyGroupEventArgs(new PositionStrategyGroup(positionStrategyGroup)));
        }

        private void DoOnPositionStrategyGroupAdded(MiroliaPositionStrategyGroup positionStrategyGroup)
        {
            EventManager.Raise(PositionStrategyGroupAdded, this, new PositionStrategyGroupEventArgs(new PositionStrategyGroup(positionStrategyGroup)));
        }

        private void DoOnPositionAdded(MiroliaPosition position)
        {
            EventManager.Raise(PositionAdded, this, new PositionEventArgs(new Position(position)));
        }

        private void DoOnLogonSucceed()
        {
            // A successful logon carries no data, so EventArgs.Empty is passed.
            EventManager.Raise(ClientLogonSucceed, this, EventArgs.Empty);
        }

        private void DoOnHistoryAdded(MiroliaOrderHistory orderHistory)
        {
            EventManager.Raise(HistoryAdded, this, new OrderHistoryEventArgs(new OrderHistory(orderHistory)));
        }

        private void DoOnExecute(MiroliaOpenOrder order)
        {
            EventManager.Raise(Execute, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnDefaultAccountChanged(MiroliaAccount account)
        {
            EventManager.Raise(DefaultAccountChanged, this, new AccountEventArgs(new Account(account)));
        }

        /// <summary>
        /// Connected is declared with plain EventArgs while an ErrorCodeEventArgs is passed, so
        /// handlers reach the code only by casting the args.
        /// </summary>
        private void DoOnConnect(int errorCode)
        {
            EventManager.Raise<EventArgs>(Connected, this, new ErrorCodeEventArgs(errorCode));
        }

        private void DoOnClose(int errorCode)
        {
            EventManager.Raise(Close, this, new ErrorCodeEventArgs(errorCode));
        }

        private void DoOnCancelRejected(MiroliaOpenOrder order)
        {
            EventManager.Raise(CancelRejected, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnCancelPlaced(MiroliaOpenOrder order)
        {
            EventManager.Raise(CancelPlaced, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnBalanceUpdate(MiroliaAccount account)
        {
            EventManager.Raise(BalanceUpdate, this, new AccountEventArgs(new Account(account)));
        }

        private void DoOnAcknowledge(MiroliaOpenOrder order)
        {
            EventManager.Raise(Acknowledge, this, new OrderEventArgs(new OpenOrder(order)));
        }

        private void DoOnAccountUnavailable(MiroliaAccount account)
        {
            EventManager.Raise(AccountUnavailable, this, new AccountEventArgs(new Account(account)));
        }

        private void DoOnAccountLoaded(MiroliaAccount account)
        {
            EventManager.Raise(AccountLoaded, this, new AccountEventArgs(new Account(account)));
        }

        private void DoOnAccountLoading(MiroliaAccount account)
        {
            EventManager.Raise(AccountLoading, this, new AccountEventArgs(new Account(account)));
        }

        /// <summary>
        /// Appends the tag after a pipe, or uses the tag alone when the text is null, empty or
        /// whitespace: ("note", 7) gives "note|SDKID:7" and (null, 7) gives "SDKID:7".
        /// </summary>
        private string EmbedIdentifier(string value, int id)
        {
            if (!String.IsNullOrWhiteSpace(value))
                return String.Format("{0}|SDKID:{1}", value, id);
            
            return String.Format("SDKID:{0}", id);
        }

        /// <summary>
        /// Places a new order and returns the token that the wrapped client left in orderToken, or
        /// null when it reports failure. The caller's message is sent with the SDKID tag for
        /// identifier.
        /// </summary>
        public string SubmitOrder(int identifier, BuySellValues buySell, int volume, string symbol,
                                                      decimal price, decimal stopPrice, TimeInForceValues tif, CapacityValues capacity,
                                                      OrderTypeValues orderType, VolType volType, int displayQuantity, Account account,
                                                      string market, decimal priceOther, decimal priceOther2, DateTime utcTimeExpire,
                                                      int expMonth, int expYear, decimal strikePrice,
                                                      string conditionalSymbol, ConditionalOrderTypes conditionalOrderType, 
                                                      decimal conditionalPriceDesired, GroupType  groupType, string groupId,
                                                      bool manuallyPlaced, string orderToken, string message)
        {
            // Validation runs before anything is sent: identifier must be zero or more, symbol
            // must not be blank, and account must not be null because account.ObjectRef is read
            // below.
            if (identifier < 0)
                throw new ArgumentOutOfRangeException("identifier", string.Format("The identifier '{0}' must be greater than or equal to zero.", identifier));

            if (string.IsNullOrWhiteSpace(symbol))
                throw new ArgumentNullException("symbol");

            if (account == null)
                throw new ArgumentNullException("account");

            string modifiedMessage = EmbedIdentifier(message, identifier);

            // Decimal prices are narrowed to double here, so a value such as 0.1m reaches the
            // client as the nearest double.
            bool ret = m_OrderClient.Submit(
                (int) buySell, 
                volume, 
                symbol, 
                (double) price,
                (double) stopPrice,
                (int) tif, 
                (int) capacity,
                (int) orderType, 
                (int) volType, 
                displayQuantity, 
                account.ObjectRef,
                market, 
                modifiedMessage,
                (double) priceOther,
                (double) priceOther2, 
                DateTime.MinValue,
                DateTime.MinValue,
                expMonth, 
                expYear, 
                (double) strikePrice,
                conditionalSymbol,
                (int) conditionalOrderType,
                (double) conditionalPriceDesired,
                (int) groupType,
                groupId,
                manuallyPlaced,
                ref orderToken);
            // orderToken is both input and output: the caller's value goes in by ref, and whatever
            // the client leaves there is returned on success.
            return ret ? orderToken : null;
        }

        /// <summary>
        /// Replaces an order identified by orderId. retMessage is tagged with the identifier,
        /// passed by ref, and its final value is returned on success, or null on failure.
        /// </summary>
        public string ReplaceOrder(int identifier, string orderId, int quantity, int displayQuantity,
                                                      OrderTypeValues orderType, TimeInForceValues tif, decimal price, decimal stopPrice,
                                                      decimal priceOther, decimal priceOther2, 
                                                      ConditionalOrderTypes conditionalOrderType, decimal conditionalPriceDesired, bool manuallyPlaced, string retMessage)
        {
            if (identifier < 0)
                throw new ArgumentOutOfRangeException("identifier", string.Format("The identifier '{0}' must be greater than or equal to zero.", identifier));

            retMessage = EmbedIdentifier(retMessage, identifier);

            bool ret = m_OrderClient.Replace(
                orderId, 
                quantity, 
                displayQuantity,
                (int) orderType, 
                (int) tif, 
                (double) price,
                (double) stopPrice, 
                (double) priceOther, 
                (double) priceOther2, 
                (int) conditionalOrderType, 
                (double) conditionalPriceDesired,
                manuallyPlaced, 
                ref retMessage);
            return ret ? retMessage : null;
        }

        /// <summary>
        /// The default identifier of 1 produces "…|SDKID:1", or "SDKID:1" when no message is given.
        /// No range check is done here, so -3 is embedded as "SDKID:-3". On success the message
        /// returned through ref is handed back; on failure the result is null.
        /// </summary>
        public string CancelOrder(string orderNumber, string returnMessage, int identifier = 1)
        {
            returnMessage = EmbedIdentifier(returnMessage, identifier);
            bool ret = m_OrderClient.Cancel(orderNumber, ref returnMessage);
            return ret ? returnMessage : null;
        }

        public void Connect() { m_OrderClient.Connect(); }

        public void Disconnect() { m_OrderClient.Disconnect(); }

        public bool GotInitialLogonSucceed()
        { 
            return m_OrderClient.GotInitialLogonSucceed(); 
        }

        public bool IsConnected()
        { 
            return m_OrderClient.IsConnected(); 
        }

        /// <summary>
        /// Returns null, not an empty collection, when there are no accounts; otherwise it builds a
        /// new Accounts snapshot on every read.
        /// </summary>
        public Accounts Accounts { get { return m_OrderClient.Accounts.Count > 0 ? new Accounts(m_OrderClient.Accounts) : null; } }

        /// <summary>
        /// Never null: it copies OpenOrders into a plain list, or returns an empty list when that
        /// property is null.
        /// </summary>
        public List<OpenOrder> OpenOrderList
        {
            get
            {
                var retList = new List<OpenOrder>();
                var openOrders = OpenOrders;
                if (openOrders != null)
                    openOrders.ForEach(retList.Add);
                return retList;
            }
        }

        /// <summary>
        /// Null when the client has no open orders; otherwise a new OpenOrders wrapper is built on
        /// each read.
        /// </summary>
        public OpenOrders OpenOrders { get { return m_OrderClient.OpenOrders.Count > 0 ? new OpenOrders(m_OrderClient.OpenOrders) : null; } }

        /// <summary>
        /// Items are copied between LockItems and UnlockItems, with the unlock in finally so an
        /// exception from the indexer or a wrapper constructor still releases the lock. With no
        /// histories it returns an empty list, not null.
        /// </summary>
        public List<OrderHistory> OrderHistories
        {
            get
            {
                var retOrderHistories = new List<OrderHistory>();
                m_OrderClient.OrderHistories.LockItems();
                try
                {
                    for (int i = 0; i < m_OrderClient.OrderHistories.Count; i++)
                        retOrderHistories.Add(new OrderHistory(m_OrderClient.OrderHistories[i]));
                }
                finally
                {
                    m_OrderClient.OrderHistories.UnlockItems();
                }
                return retOrderHistories;
            }
        }

        /// <summary>
        /// Never null, like OpenOrderList; Positions also never returns null, so the null check
        /// here never triggers.
        /// </summary>
        public List<Position> PositionList
        {
            get
            {
                var retList = new List<Position>();
                var positions = Positions;
                if (positions != null)
                    positions.ForEach(retList.Add);
                return retList;
            }
        }

        /// <summary>
        /// When no list is cached yet, a read wraps the client's positions if there are any, and
        /// otherwise stores an empty Positions so callers never get null. Once a list exists, a
        /// read calls RefreshList whenever its count differs from the client's, for example when 3
        /// are cached and the client now has 4.
        /// </summary>
        public Positions Positions
        {
            get
            {
                if (m_Positions == null && m_OrderClient.Positions.Count > 0)
                    m_Positions = new Positions(m_OrderClient.Positions);

                if (
                    m_OrderClient != null && m_OrderClient.Positions != null && 
                    m_Positions != null && m_Positions.Count != m_OrderClient.Positions.Count)
                {
                    m_Positions.RefreshList();
                }

                return m_Positions ?? (m_Positions = new Positions());
            }
        }

        public string RemoteAddress { get { return m_OrderClient.RemoteAddress; } }

        /// <summary>
        /// Unlike OpenOrderList and OrderHistories, this returns null instead of an empty list when
        /// there are no routes. Items are copied under LockItems, with the unlock in finally.
        /// </summary>
        public List<Route> Routes 
        { 
            get
            {
                var retRoutes = new List<Route>();
                m_OrderClient.Routes.LockItems();
                try
                {
                    for (int i = 0; i < m_OrderClient.Routes.Count; i++)
                        retRoutes.Add(new Route(m_OrderClient.Routes[i]));
                }
                finally
                {
                    m_OrderClient.Routes.UnlockItems();
                }
                return retRoutes.Count > 0 ? retRoutes : null;
            }
        }
        
        /// <summary>
        /// Reads and writes go straight to the wrapped client; nothing is cached.
        /// </summary>
        public bool SilentMode { get { return m_OrderClient.SilentMode; } set { m_OrderClient.SilentMode = value; } } 
    }
}
