// Stands in for the trading desktop's COM library MBTORDERSLib: its accounts, orders, order
// history, positions, routes and strategy legs, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using MBTCOMLib;

namespace MBTORDERSLib
{
    public class MiroliaAccount
    {
        private readonly MiroliaOrderClient m_Client;
        private readonly List<Tuple<int, int, bool>> m_Counts = new List<Tuple<int, int, bool>>();

        internal MiroliaAccount(MiroliaOrderClient client)
        {
            m_Client = client;
        }

        public string Bank { get; set; }
        public string Branch { get; set; }
        public string Customer { get; set; }
        public string Account { get; set; }
        public int AcctType { get; set; }
        public uint AliasColor { get; set; }
        public string AliasName { get; set; }
        public string BaseCurrency { get; set; }
        public double Credit { get; set; }
        public double CurrentEquity { get; set; }
        public double CurrentExcess { get; set; }
        public double DailyRealizedPL { get; set; }
        public bool DemoAccount { get; set; }
        public double MMRMultiplier { get; set; }
        public double MMRUsed { get; set; }
        public double MorningCash { get; set; }
        public double MorningEquity { get; set; }
        public double MorningExcess { get; set; }
        public double OvernightExcess { get; set; }
        public bool PermedForCADEquities { get; set; }
        public bool PermedForEquities { get; set; }
        public bool PermedForForex { get; set; }
        public bool PermedForFutures { get; set; }
        public bool PermedForOptions { get; set; }
        public string RoutingID { get; set; }
        public int State { get; set; }

        public string SemiDelimited
        {
            get { return string.Join(";", Bank, Branch, Customer, Account); }
        }

        /// <summary>
        /// Trades placed today on the route of this index, or on all routes for -1.
        /// </summary>
        public int this[int routeIndex]
        {
            get { return Counts(routeIndex, false).Count(); }
        }

        public int get_SharesToday(int routeIndex)
        {
            return Counts(routeIndex, false).Sum(count => count.Item2);
        }

        public int get_CancelsToday(int routeIndex)
        {
            return Counts(routeIndex, true).Count();
        }

        public bool IsDemoAccount()
        {
            return DemoAccount;
        }

        /// <summary>
        /// A forex pair such as EUR/USD needs the forex permission, any other symbol the equities
        /// one.
        /// </summary>
        public bool IsPermedForSymbol(string symbol)
        {
            return !string.IsNullOrEmpty(symbol) && (symbol.Contains("/") ? PermedForForex : PermedForEquities);
        }

        public void Load()
        {
            State = 1;
            m_Client.AccountLoading(this);
            State = 3;
            m_Client.AccountLoaded(this);
        }

        internal void Counted(int routeIndex, int shares, bool cancel)
        {
            lock (m_Counts)
                m_Counts.Add(Tuple.Create(routeIndex, shares, cancel));
        }

        private List<Tuple<int, int, bool>> Counts(int routeIndex, bool cancels)
        {
            lock (m_Counts)
                return m_Counts.FindAll(count => count.Item3 == cancels && (routeIndex == -1 || count.Item1 == routeIndex));
        }
    }

    public class MiroliaAccounts : MiroliaCollection<MiroliaAccount>
    {
        private readonly MiroliaOrderClient m_Client;
        private MiroliaAccount m_DefaultAccount;

        internal MiroliaAccounts(MiroliaOrderClient client)
        {
            m_Client = client;
        }

        /// <summary>
        /// The first account until another one is set.
        /// </summary>
        public MiroliaAccount DefaultAccount
        {
            get { return m_DefaultAccount ?? (Count > 0 ? this[0] : null); }
            set
            {
                m_DefaultAccount = value;
                m_Client.DefaultAccountChanged(value);
            }
        }

        public MiroliaAccount Find(string bank, string branch, string customer, string account)
        {
            return FindBySemiDelimited(string.Join(";", bank, branch, customer, account));
        }

        public MiroliaAccount FindBySemiDelimited(string semiDelimited)
        {
            return Snapshot().FirstOrDefault(account => account.SemiDelimited == semiDelimited);
        }

        public void LoadAll()
        {
            Snapshot().ForEach(account => account.Load());
        }

        /// <summary>
        /// There is no screen here: the answer is the one a user gives who confirms the preselected
        /// account.
        /// </summary>
        public bool ShowSelectAcctDlg(MiroliaAccount initial, bool insertAllItem, out MiroliaAccount selected)
        {
            selected = initial;
            return true;
        }

        internal bool Contains(MiroliaAccount account)
        {
            return Snapshot().Contains(account);
        }
    }

    /// <summary>
    /// What open orders and history records share.
    /// </summary>
    public abstract class MiroliaOrder
    {
        protected MiroliaOrder()
        {
            StrategyLegs = new MiroliaStrategyLegs();
        }

        public MiroliaAccount Account { get; set; }
        public int BuySell { get; set; }
        public int Capacity { get; set; }
        public int ContractsAhead { get; set; }
        public string Date { get; set; }
        public double DiscPrice { get; set; }
        public int DisplayQuantity { get; set; }
        public int NumLegs { get; set; }
        public string OrderNumber { get; set; }
        public int OrderType { get; set; }
        public string PrefMMID { get; set; }
        public double Price { get; set; }
        public int Quantity { get; set; }
        public string Route { get; set; }
        public int SharesFilled { get; set; }
        public double StopPrice { get; set; }
        public MiroliaStrategyLegs StrategyLegs { get; set; }
        public string Symbol { get; set; }
        public string Time { get; set; }
        public int TimeInForce { get; set; }
        public string Token { get; set; }
        public string TraderID { get; set; }
        public DateTime UTCDateTime { get; set; }
        public int VolumeType { get; set; }
    }

    public class MiroliaOpenOrder : MiroliaOrder
    {
        public bool Acknowledged { get; set; }
        public string CurrentEvent { get; set; }
        public bool Replaceable { get; set; }
        public double TrailingOffset { get; set; }

        /// <summary>
        /// There is no screen here: the dialog changes nothing.
        /// </summary>
        public void ShowChangeOrderDlg()
        {
        }
    }

    public class MiroliaOpenOrders : MiroliaCollection<MiroliaOpenOrder>
    {
        private readonly MiroliaOrderClient m_Client;

        internal MiroliaOpenOrders(MiroliaOrderClient client)
        {
            m_Client = client;
        }

        public void CancelAll(MiroliaAccount account)
        {
            Cancel(Snapshot().FindAll(order => order.Account == account));
        }

        public void CancelAllByAcctSymbol(MiroliaAccount account, string symbol)
        {
            Cancel(Snapshot().FindAll(order => order.Account == account && order.Symbol == symbol));
        }

        public MiroliaOpenOrder FindByOrderNumber(string orderNumber)
        {
            return Snapshot().FirstOrDefault(order => order.OrderNumber == orderNumber);
        }

        public MiroliaOpenOrder FindByToken(string token)
        {
            return Snapshot().FirstOrDefault(order => order.Token == token);
        }

        public MiroliaOpenOrder FindMostRecentByAcctSymbol(MiroliaAccount account, string symbol)
        {
            return Snapshot().LastOrDefault(order => order.Account == account && order.Symbol == symbol);
        }

        private void Cancel(List<MiroliaOpenOrder> orders)
        {
            foreach (MiroliaOpenOrder order in orders)
            {
                string message = string.Empty;
                m_Client.Cancel(order.OrderNumber, ref message);
            }
        }
    }

    public class MiroliaOrderHistory : MiroliaOrder
    {
        internal MiroliaOrderHistory(MiroliaOrder order)
        {
            foreach (var property in typeof(MiroliaOrder).GetProperties())
                property.SetValue(this, property.GetValue(order));
            OrigTraderID = order.TraderID;
        }

        public string Event { get; set; }
        public int ExecId { get; set; }
        public string Message { get; set; }
        public string OrigTraderID { get; set; }
        public string RemoteID { get; set; }
    }

    public class MiroliaOrderHistories : MiroliaCollection<MiroliaOrderHistory>
    {
    }

    public class MiroliaPosition
    {
        private readonly MiroliaOrderClient m_Client;

        internal MiroliaPosition(MiroliaOrderClient client, MiroliaAccount account)
        {
            m_Client = client;
            Account = account;
        }

        public MiroliaAccount Account { get; private set; }
        public string Symbol { get; set; }
        public int AggregatePosition { get; set; }
        public double AveragePrice2 { get; set; }
        public int CloseableShares { get; set; }
        public double Commission { get; set; }
        public int IntradayPosition { get; set; }
        public double IntradayPrice { get; set; }
        public double MMRPct { get; set; }
        public double MMRUsed { get; set; }
        public int OvernightPosition { get; set; }
        public double OvernightPrice { get; set; }
        public int PendingBuyShares { get; set; }
        public int PendingSellShares { get; set; }
        public double RealizedPNL { get; set; }
        public double RealizedPNL2 { get; set; }
        public int StrategyShares { get; set; }

        public bool Close()
        {
            return ClosePartial(CloseableShares);
        }

        public bool ClosePartial(int quantity)
        {
            return m_Client.Close(this, quantity);
        }

        /// <summary>
        /// There is no screen here: the dialog changes nothing.
        /// </summary>
        public void ShowClosePartDlg()
        {
        }
    }

    public class MiroliaPositions : MiroliaCollection<MiroliaPosition>
    {
        public int OpenCount
        {
            get { return Snapshot().Count(position => position.AggregatePosition != 0); }
        }

        public void CloseAll(MiroliaAccount account)
        {
            foreach (MiroliaPosition position in Snapshot())
                if (position.Account == account && position.AggregatePosition != 0)
                    position.Close();
        }

        public MiroliaPosition Find(MiroliaAccount account, string symbol)
        {
            return Snapshot().FirstOrDefault(position => position.Account == account && position.Symbol == symbol);
        }
    }

    public class MiroliaPositionStrategyLeg
    {
        public int ExpMonth { get; set; }
        public int ExpYear { get; set; }
        public double Ratio { get; set; }
        public double StrikePrice { get; set; }
        public string Symbol { get; set; }
    }

    public class MiroliaPositionStrategyGroup : MiroliaCollection<MiroliaPositionStrategyLeg>
    {
        public int CurrentPosition { get; set; }
        public string Description { get; set; }
        public int OptionStrategyCode { get; set; }
        public int PendingCloseQuantity { get; set; }
        public int PendingOpenQuantity { get; set; }
        public string Symbol { get; set; }
        public string Underlier { get; set; }

        public int NumLegs
        {
            get { return Count; }
        }

        public MiroliaPositionStrategyLeg FindByLegSymbol(string symbol)
        {
            return Snapshot().FirstOrDefault(leg => leg.Symbol == symbol);
        }
    }

    public class MiroliaRoute
    {
        public string Name { get; set; }

        /// <summary>
        /// The exchanges the route reaches, separated by commas.
        /// </summary>
        public string Exchanges { get; set; }

        public bool AllowConditional { get; set; }
        public bool AllowCoveredCalls { get; set; }
        public bool AllowDay { get; set; }
        public bool AllowDayPlus { get; set; }
        public bool AllowDiscReserve { get; set; }
        public bool AllowDiscretionary { get; set; }
        public bool AllowForexPNP { get; set; }
        public bool AllowGTC { get; set; }
        public bool AllowGTX { get; set; }
        public bool AllowIOC { get; set; }
        public bool AllowLOC { get; set; }
        public bool AllowLOO { get; set; }
        public bool AllowMarket { get; set; }
        public bool AllowMOC { get; set; }
        public bool AllowMOO { get; set; }
        public bool AllowOptionsFutures { get; set; }
        public bool AllowPegged { get; set; }
        public bool AllowPref { get; set; }
        public bool AllowReplace { get; set; }
        public bool AllowReserve { get; set; }
        public bool AllowStop { get; set; }
        public bool AllowStopLimit { get; set; }
        public bool AllowTimeTriggered { get; set; }
        public bool AllowTrailingStop { get; set; }
        public bool AllowTTO { get; set; }
        public bool AllowVWAP { get; set; }

        /// <summary>
        /// Limit orders go on every route; each other order type needs its Allow flag.
        /// </summary>
        public bool IsAllowableOrderType(int orderType)
        {
            switch (orderType)
            {
                case 10030: return true;
                case 10031: return AllowMarket;
                case 10032: case 10069: return AllowStop;
                case 10033: return AllowStopLimit;
                case 10034: case 10054: case 10055: case 10065: return AllowTrailingStop;
                case 10037: case 10050: case 10051: case 10052: case 10053: case 10067: return AllowTTO;
                case 10038: return AllowMOO;
                case 10039: return AllowMOC;
                case 10040: return AllowReserve;
                case 10043: return AllowDiscretionary;
                case 10044: return AllowDiscReserve;
                case 10056: return AllowLOO;
                case 10057: return AllowLOC;
                case 10062: return AllowPegged;
                case 10063: return AllowVWAP;
                case 10066: return AllowPegged && AllowReserve;
                default: return false;
            }
        }

        public bool IsAllowableTif(int timeInForce)
        {
            switch (timeInForce)
            {
                case 10008: return AllowGTC;
                case 10009: return AllowDayPlus;
                case 10010: return AllowIOC;
                case 10011: return AllowDay;
                default: return false;
            }
        }

        /// <summary>
        /// Full volume goes on every route; a part shown needs the reserve flag.
        /// </summary>
        public bool IsAllowableVolType(int volumeType)
        {
            return volumeType == 10046 ? AllowReserve : volumeType == 10042 || volumeType == 0;
        }

        public bool IsExchangeSupported(string exchange)
        {
            return (Exchanges ?? string.Empty).Split(',').Any(item => string.Equals(item.Trim(), exchange, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class MiroliaRoutes : MiroliaCollection<MiroliaRoute>
    {
        internal int IndexOf(string name)
        {
            return Snapshot().FindIndex(route => !string.IsNullOrEmpty(name) && string.Equals(route.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class MiroliaStrategyLeg
    {
        public int BuySell { get; set; }
        public int ExecQuantity { get; set; }
        public int ExpMonth { get; set; }
        public int ExpYear { get; set; }
        public int Quantity { get; set; }
        public double Ratio { get; set; }
        public string RefID { get; set; }
        public int RemainingQuantity { get; set; }
        public double StrikePrice { get; set; }
        public string Symbol { get; set; }
    }

    public class MiroliaStrategyLegs : MiroliaCollection<MiroliaStrategyLeg>
    {
        public int TotalExecQuantity
        {
            get { return Snapshot().Sum(leg => leg.ExecQuantity); }
        }

        public int TotalQuantity
        {
            get { return Snapshot().Sum(leg => leg.Quantity); }
        }

        public int TotalRemainingQuantity
        {
            get { return Snapshot().Sum(leg => leg.RemainingQuantity); }
        }

        /// <summary>
        /// Whole strategies executed: the fewest executed ratios over the legs.
        /// </summary>
        public int CompleteStrategyExecQuantity
        {
            get
            {
                List<MiroliaStrategyLeg> legs = Snapshot();
                return legs.Count == 0 ? 0 : legs.Min(leg => leg.Ratio > 0 ? (int)(leg.ExecQuantity / leg.Ratio) : 0);
            }
        }

        public MiroliaStrategyLeg FindByLegRefID(string refId)
        {
            return Snapshot().FirstOrDefault(leg => leg.RefID == refId);
        }

        public MiroliaStrategyLeg FindByLegSymbol(string symbol)
        {
            return Snapshot().FirstOrDefault(leg => leg.Symbol == symbol);
        }
    }

    public class MiroliaSubmitStrategyLeg
    {
        public int BuySell { get; set; }
        public int ExpMonth { get; set; }
        public int ExpYear { get; set; }
        public double Ratio { get; set; }
        public double StrikePrice { get; set; }
        public string Symbol { get; set; }
    }
}
