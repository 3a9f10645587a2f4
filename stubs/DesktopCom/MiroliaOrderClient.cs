// Stands in for the trading desktop's COM library MBTORDERSLib: the order client, which places,
// replaces and cancels orders on the desktop's accounts in memory and raises the desktop's events.
using System;
using System.Globalization;
using System.Xml.Linq;
using MBTCOMLib;

namespace MBTORDERSLib
{
    // Events that nothing here gives the stand-in a cause to raise stay unraised.
#pragma warning disable 0067
    public delegate void _IMiroliaOrderClientEvents_OnJournalSubmitEventHandler(string bstrMessage);

    public class MiroliaOrderClient
    {
        private const int Buy = 10000;
        private const int Sell = 10001;
        private const int DayTif = 10011;
        private const int AgencyCapacity = 10020;
        private const int MarketOrder = 10031;
        private const int NormalVolume = 10042;
        private const int OneTriggersAll = 1;
        private const int GreaterOrEqualCondition = 10110;

        private readonly MiroliaComMgr m_Manager;
        private int m_LastOrderNumber;
        private bool m_Connected;
        private bool m_GotLogonSucceed;

        public event _IMiroliaOrderClientEvents_OnAccountLoadedEventHandler OnAccountLoaded;
        public event _IMiroliaOrderClientEvents_OnAccountLoadingEventHandler OnAccountLoading;
        public event _IMiroliaOrderClientEvents_OnAccountUnavailableEventHandler OnAccountUnavailable;
        public event _IMiroliaOrderClientEvents_OnAcknowledgeEventHandler OnAcknowledge;
        public event _IMiroliaOrderClientEvents_OnBalanceUpdateEventHandler OnBalanceUpdate;
        public event _IMiroliaOrderClientEvents_OnCancelPlacedEventHandler OnCancelPlaced;
        public event _IMiroliaOrderClientEvents_OnCancelRejectedEventHandler OnCancelRejected;
        public event _IMiroliaOrderClientEvents_OnCloseEventHandler OnClose;
        public event _IMiroliaOrderClientEvents_OnConnectEventHandler OnConnect;
        public event _IMiroliaOrderClientEvents_OnDefaultAccountChangedEventHandler OnDefaultAccountChanged;
        public event _IMiroliaOrderClientEvents_OnExecuteEventHandler OnExecute;
        public event _IMiroliaOrderClientEvents_OnHistoryAddedEventHandler OnHistoryAdded;
        public event _IMiroliaOrderClientEvents_OnJournalSubmitEventHandler OnJournalSubmit;
        public event _IMiroliaOrderClientEvents_OnLogonSucceedEventHandler OnLogonSucceed;
        public event _IMiroliaOrderClientEvents_OnPositionAddedEventHandler OnPositionAdded;
        public event _IMiroliaOrderClientEvents_OnPositionStrategyGroupAddedEventHandler OnPositionStrategyGroupAdded;
        public event _IMiroliaOrderClientEvents_OnPositionStrategyGroupRemovedEventHandler OnPositionStrategyGroupRemoved;
        public event _IMiroliaOrderClientEvents_OnPositionStrategyGroupUpdatedEventHandler OnPositionStrategyGroupUpdated;
        public event _IMiroliaOrderClientEvents_OnPositionUpdatedEventHandler OnPositionUpdated;
        public event _IMiroliaOrderClientEvents_OnRemoveEventHandler OnRemove;
        public event _IMiroliaOrderClientEvents_OnReplacePlacedEventHandler OnReplacePlaced;
        public event _IMiroliaOrderClientEvents_OnReplaceRejectedEventHandler OnReplaceRejected;
        public event _IMiroliaOrderClientEvents_OnSubmitEventHandler OnSubmit;

        internal MiroliaOrderClient(MiroliaComMgr manager, XElement state)
        {
            m_Manager = manager;
            m_Connected = manager.IsConnected;
            Accounts = new MiroliaAccounts(this);
            Positions = new MiroliaPositions();
            foreach (XElement accountState in state.Elements("Account"))
            {
                MiroliaAccount account = DesktopState.Read(accountState, new MiroliaAccount(this));
                Accounts.Add(account);
                foreach (XElement position in accountState.Elements("Position"))
                    Positions.Add(DesktopState.Read(position, new MiroliaPosition(this, account)));
            }
            Routes = new MiroliaRoutes();
            foreach (XElement route in state.Elements("Route"))
                Routes.Add(DesktopState.Read(route, new MiroliaRoute()));
            OpenOrders = new MiroliaOpenOrders(this);
            OrderHistories = new MiroliaOrderHistories();
            DesktopState.Read(state.Element("OrderClient"), this);
        }

        public MiroliaAccounts Accounts { get; private set; }

        public MiroliaOpenOrders OpenOrders { get; private set; }

        public MiroliaOrderHistories OrderHistories { get; private set; }

        public MiroliaPositions Positions { get; private set; }

        public MiroliaRoutes Routes { get; private set; }

        public string RemoteAddress { get; set; }

        public bool SilentMode { get; set; }

        public void Connect()
        {
            m_Connected = true;
            if (OnConnect != null)
                OnConnect(0);
        }

        public void Disconnect()
        {
            m_Connected = false;
            if (OnClose != null)
                OnClose(0);
        }

        public bool IsConnected()
        {
            return m_Connected;
        }

        public bool GotInitialLogonSucceed()
        {
            return m_GotLogonSucceed;
        }

        internal void LoggedOn()
        {
            m_Connected = true;
            m_GotLogonSucceed = true;
            if (OnLogonSucceed != null)
                OnLogonSucceed();
        }

        /// <summary>
        /// Places an order for one of the desktop's accounts while it is logged in: the order
        /// becomes an acknowledged open order with a new number and a history record.
        /// </summary>
        public bool Submit(int buySell, int volume, string symbol, double price, double stopPrice, int timeInForce, int capacity,
            int orderType, int volumeType, int displayQuantity, MiroliaAccount account, string market, string message,
            double priceOther, double priceOther2, DateTime firstTime, DateTime secondTime, int expMonth, int expYear,
            double strikePrice, string conditionalSymbol, int conditionalOrderType, double conditionalPriceDesired,
            int groupType, string groupId, bool manuallyPlaced, ref string orderToken)
        {
            if (!m_Manager.IsConnected || account == null || !Accounts.Contains(account) || volume <= 0 || string.IsNullOrEmpty(symbol))
                return false;

            int routeIndex = Routes.IndexOf(market);
            MiroliaRoute route = routeIndex < 0 ? null : Routes[routeIndex];
            DateTime now = DateTime.UtcNow;
            var order = new MiroliaOpenOrder
            {
                Account = account,
                Acknowledged = true,
                BuySell = buySell,
                Capacity = capacity,
                CurrentEvent = "Acknowledged",
                Date = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                DisplayQuantity = displayQuantity,
                OrderNumber = (++m_LastOrderNumber).ToString(CultureInfo.InvariantCulture),
                OrderType = orderType,
                Price = price,
                Quantity = volume,
                Replaceable = route == null || route.AllowReplace,
                Route = market,
                StopPrice = stopPrice,
                Symbol = symbol,
                Time = now.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                TimeInForce = timeInForce,
                Token = string.IsNullOrEmpty(orderToken) ? Guid.NewGuid().ToString("N") : orderToken,
                TraderID = m_Manager.UserName,
                UTCDateTime = now,
                VolumeType = volumeType,
            };
            orderToken = order.Token;
            OpenOrders.Add(order);
            account.Counted(routeIndex, volume, false);

            if (OnSubmit != null)
                OnSubmit(order);
            if (OnAcknowledge != null)
                OnAcknowledge(order);
            AddHistory(order, "Submit", message);
            return true;
        }

        /// <summary>
        /// Changes an open order that can be replaced; one that can't raises OnReplaceRejected.
        /// </summary>
        public bool Replace(string orderNumber, int quantity, int displayQuantity, int orderType, int timeInForce, double price,
            double stopPrice, double priceOther, double priceOther2, int conditionalOrderType, double conditionalPriceDesired,
            bool manuallyPlaced, ref string message)
        {
            MiroliaOpenOrder order = OpenOrders.FindByOrderNumber(orderNumber);
            if (order == null)
                return false;
            if (!order.Replaceable)
            {
                if (OnReplaceRejected != null)
                    OnReplaceRejected(order);
                return false;
            }

            order.Quantity = quantity;
            order.DisplayQuantity = displayQuantity;
            order.OrderType = orderType;
            order.TimeInForce = timeInForce;
            order.Price = price;
            order.StopPrice = stopPrice;
            message = string.Format("Replace pending for order {0}", orderNumber);
            if (OnReplacePlaced != null)
                OnReplacePlaced(order);
            return true;
        }

        /// <summary>
        /// Takes an open order off the book, with a history record that carries the message.
        /// </summary>
        public bool Cancel(string orderNumber, ref string message)
        {
            MiroliaOpenOrder order = OpenOrders.FindByOrderNumber(orderNumber);
            if (order == null)
                return false;

            OpenOrders.Remove(order);
            order.Account.Counted(Routes.IndexOf(order.Route), 0, true);
            if (OnCancelPlaced != null)
                OnCancelPlaced(order);
            AddHistory(order, "Cancel", message);
            message = string.Format("Cancel pending for order {0}", orderNumber);
            if (OnRemove != null)
                OnRemove(order);
            return true;
        }

        /// <summary>
        /// Closes shares of a position with a market order on the opposite side.
        /// </summary>
        internal bool Close(MiroliaPosition position, int quantity)
        {
            string token = string.Empty;
            return Submit(position.AggregatePosition > 0 ? Sell : Buy, quantity, position.Symbol, 0, 0, DayTif, AgencyCapacity,
                MarketOrder, NormalVolume, 0, position.Account, string.Empty, string.Empty, 0, 0, DateTime.MinValue,
                DateTime.MinValue, 0, 0, 0, string.Empty, GreaterOrEqualCondition, 0, OneTriggersAll, string.Empty, false, ref token);
        }

        internal void AccountLoading(MiroliaAccount account)
        {
            if (OnAccountLoading != null)
                OnAccountLoading(account);
        }

        internal void AccountLoaded(MiroliaAccount account)
        {
            if (OnAccountLoaded != null)
                OnAccountLoaded(account);
        }

        internal void DefaultAccountChanged(MiroliaAccount account)
        {
            if (OnDefaultAccountChanged != null)
                OnDefaultAccountChanged(account);
        }

        private void AddHistory(MiroliaOpenOrder order, string orderEvent, string message)
        {
            var history = new MiroliaOrderHistory(order) { Event = orderEvent, Message = message };
            OrderHistories.Add(history);
            if (OnHistoryAdded != null)
                OnHistoryAdded(history);
        }
    }
}
