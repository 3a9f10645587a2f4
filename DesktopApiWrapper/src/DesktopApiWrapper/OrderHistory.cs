/*
 * Presents a MiroliaOrderHistory record from MBTORDERSLib as a read-only data contract. The
 * constructor stores the COM record, and each property getter reads it again, so serialization
 * captures the record's values at that moment. Numeric COM codes are cast to the wrapper's
 * buy/sell, capacity, order type, time-in-force and volume enums, and the strategy legs are
 * wrapped in a StrategyLegs object. The setters exist but discard their values.
 */
using System;
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class OrderHistory
    {
        #region Constructors

        /// <summary>
        /// Only the reference is stored here; nothing is read from the record until a property is
        /// accessed.
        /// </summary>
        internal OrderHistory(MBTORDERSLib.MiroliaOrderHistory orderHistory)
        {
            m_OrderHistory = orderHistory;
        }

        #endregion

        #region Object Reference

        private readonly MBTORDERSLib.MiroliaOrderHistory m_OrderHistory;
        /// <summary>
        /// Lets other types in this assembly reach the raw COM record behind the wrapper.
        /// </summary>
        internal MBTORDERSLib.MiroliaOrderHistory ObjectRef { get { return m_OrderHistory; } }

        #endregion

        #region Properties

        [DataMember]
        public string Account
        {
            // Reads through the record's Account object to its Account string, so a null Account
            // object makes this getter throw NullReferenceException.
            get { return m_OrderHistory.Account.Account; }
            // Like every setter in this class, this one ignores the value. DataContractSerializer
            // needs a set accessor on a data-member property, and the COM record is never changed
            // through this wrapper.
            set { }
        }

        [DataMember]
        public BuySellValues BuySell
        {
            // Enum casts like this one keep the COM number unchanged. They depend on BuySellValues
            // and the other wrapper enums having the same numeric values as the COM enums, and a
            // number with no match passes through unchecked.
            get { return (BuySellValues) m_OrderHistory.BuySell; }
            set { }
        }

        [DataMember]
        public CapacityValues Capacity
        {
            get {return (CapacityValues) m_OrderHistory.Capacity; }
            set { }
        }

        [DataMember]
        public int ContractsAhead
        {
            get { return m_OrderHistory.ContractsAhead; }
            set { }
        }

        [DataMember]
        public string Date
        {
            get { return m_OrderHistory.Date; }
            set { }
        }

        [DataMember]
        public double DiscretionaryPrice
        {
            get { return m_OrderHistory.DiscPrice; }
            set { }
        }

        [DataMember]
        public int DisplayQuantity
        {
            get { return m_OrderHistory.DisplayQuantity; }
            set { }
        }

        [DataMember]
        public string Event
        {
            get { return m_OrderHistory.Event; }
            set { }
        }

        [DataMember]
        public int ExecId
        {
            get { return m_OrderHistory.ExecId; }
            set { }
        }

        [DataMember]
        public string Message
        {
            get { return m_OrderHistory.Message; }
            set { }
        }

        [DataMember]
        public int NumLegs
        {
            get { return m_OrderHistory.NumLegs; }
            set { }
        }

        [DataMember]
        public string OrderNumber
        {
            get { return m_OrderHistory.OrderNumber; }
            set { }
        }

        [DataMember]
        public OrderTypeValues OrderType
        {
            get { return (OrderTypeValues) m_OrderHistory.OrderType; }
            set { }
        }

        [DataMember]
        public string OrigTraderId
        {
            get { return m_OrderHistory.OrigTraderID; }
            set { }
        }

        [DataMember]
        public string PrefMmid
        {
            get { return m_OrderHistory.PrefMMID; }
            set { }
        }

        [DataMember]
        public double Price
        {
            get { return m_OrderHistory.Price; }
            set { }
        }

        [DataMember]
        public int Quantity
        {
            get { return m_OrderHistory.Quantity; }
            set { }
        }

        [DataMember]
        public string RemoteId
        {
            get { return m_OrderHistory.RemoteID; }
            set { }
        }

        [DataMember]
        public string Route
        {
            get { return m_OrderHistory.Route; }
            set { }
        }

        [DataMember]
        public int SharesFilled
        {
            get { return m_OrderHistory.SharesFilled; }
            set { }
        }

        [DataMember]
        public double StopLimit
        {
            // StopLimit is backed by the COM StopPrice field; no separate limit value sits behind
            // it.
            get { return m_OrderHistory.StopPrice; }
            set { }
        }

        [DataMember]
        public StrategyLegs StrategyLegs
        {
            // A new StrategyLegs wrapper is built on every read, so repeated reads return distinct
            // instances and their references should not be compared.
            get { return new StrategyLegs(m_OrderHistory.StrategyLegs); }
            set { }
        }

        [DataMember]
        public string Symbol
        {
            get { return m_OrderHistory.Symbol; }
            set { }
        }

        [DataMember]
        public string Time
        {
            get { return m_OrderHistory.Time; }
            set { }
        }

        [DataMember]
        public TimeInForceValues TimeInForce
        {
            get { return (TimeInForceValues) m_OrderHistory.TimeInForce; }
            set { }
        }

        [DataMember]
        public string Token
        {
            get { return m_OrderHistory.Token; }
            set { }
        }

        [DataMember]
        public string TraderId
        {
            get { return m_OrderHistory.TraderID; }
            set { }
        }

        [DataMember]
        public DateTime UtcDateTime
        {
            // UtcDateTime comes from its own COM field as a DateTime, separate from the Date and
            // Time strings; nothing here derives one from the others.
            get { return m_OrderHistory.UTCDateTime; }
            set { }
        }

        [DataMember]
        public VolumeTypes VolumeType
        {
            get { return (VolumeTypes) m_OrderHistory.VolumeType; }
            set { }
        }

        #endregion
    }
}
