/*
 * Presents one open order from the MBTORDERSLib COM layer as a serializable data contract by
 * wrapping a MiroliaOpenOrder and forwarding every property read to it, so each read reflects the
 * wrapped object at that moment. Integer codes are cast straight to the wrapper's enums. Account
 * and StrategyLegs build fresh wrapper objects on each read. The one method also delegates to the
 * wrapped order.
 */
using System;
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{

    [DataContract()]
    public class OpenOrder
    {
        /// <summary>
        /// Set only by the internal constructor, and every member below reads through it.
        /// </summary>
        private readonly MBTORDERSLib.MiroliaOpenOrder m_OpenOrder;

        internal OpenOrder(MBTORDERSLib.MiroliaOpenOrder openOrder)
        {
            m_OpenOrder = openOrder;
        }

        internal MBTORDERSLib.MiroliaOpenOrder ObjectRef { get { return m_OpenOrder; } }

        #region Public Methods
        
        /// <summary>
        /// Delegates to the wrapped order; nothing is returned and no state in this wrapper
        /// changes.
        /// </summary>
        public void ShowChangeOrderDlg()
        {
            m_OpenOrder.ShowChangeOrderDlg();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Left out of serialization because it has no DataMember attribute; each read wraps the
        /// order's account in a new Account.
        /// </summary>
        public Account Account { get { return new Account(m_OpenOrder.Account); } }

        /// <summary>
        /// Like every data member here, the empty setter only lets the serializer treat the
        /// property as writable; assigned values are discarded and reads always come from the
        /// wrapped order.
        /// </summary>
        [DataMember]
        public bool Acknowledged { get { return m_OpenOrder.Acknowledged; } set { } }

        /// <summary>
        /// The raw integer is cast without validation, so a code outside the named values passes
        /// through as an unnamed enum value.
        /// </summary>
        [DataMember]
        public BuySellValues BuySell { get { return (BuySellValues)m_OpenOrder.BuySell; } set { } }

        [DataMember]
        public CapacityValues Capacity { get { return (CapacityValues) m_OpenOrder.Capacity; } set { } }

        [DataMember]
        public int ContractsAhead { get { return m_OpenOrder.ContractsAhead; } set { } }

        [DataMember]
        public string CurrentEvent { get { return m_OpenOrder.CurrentEvent; } set { } }

        [DataMember]
        public string Date { get { return m_OpenOrder.Date; } set { } }

        [DataMember]
        public double DiscretionaryPrice { get { return m_OpenOrder.DiscPrice; } set { } }

        [DataMember]
        public int DisplayQuantity { get { return m_OpenOrder.DisplayQuantity; } set { } }

        [DataMember]
        public int NumLegs { get { return m_OpenOrder.NumLegs; } set { } }

        [DataMember]
        public string OrderNumber { get { return m_OpenOrder.OrderNumber; } set { } }

        [DataMember]
        public OrderTypeValues OrderType { get { return (OrderTypeValues)m_OpenOrder.OrderType; } set { } }

        [DataMember]
        public string PrefMmid { get { return m_OpenOrder.PrefMMID; } set { } }

        [DataMember]
        public double Price { get { return m_OpenOrder.Price; } set { } }

        [DataMember]
        public int Quantity { get { return m_OpenOrder.Quantity; } set { } }

        [DataMember]
        public bool Replaceable { get { return m_OpenOrder.Replaceable; } set { } }

        [DataMember]
        public string Route { get { return m_OpenOrder.Route; } set { } }

        [DataMember]
        public int SharesFilled { get { return m_OpenOrder.SharesFilled; } set { } }

        [DataMember]
        public double StopLimit { get { return m_OpenOrder.StopPrice; } set { } }

        /// <summary>
        /// Each read builds a new StrategyLegs wrapper, so two reads return different instances.
        /// </summary>
        [DataMember]
        public StrategyLegs StrategyLegs { get { return new StrategyLegs(m_OpenOrder.StrategyLegs); } set { } }

        [DataMember]
        public string Symbol { get { return m_OpenOrder.Symbol; } set { } }

        [DataMember]
        public string Time { get { return m_OpenOrder.Time; } set { } }

        [DataMember]
        public TimeInForceValues TimeInForce { get { return (TimeInForceValues)m_OpenOrder.TimeInForce; } set { } }

        [DataMember]
        public string Token { get { return m_OpenOrder.Token; } set { } }

        [DataMember]
        public string TraderId { get { return m_OpenOrder.TraderID; } set { } }

        [DataMember]
        public double TrailingOffset { get { return m_OpenOrder.TrailingOffset; } set { } }

        [DataMember]
        public DateTime UtcDateTime { get { return m_OpenOrder.UTCDateTime; } set { } }

        [DataMember]
        public VolumeTypes VolumeType { get { return (VolumeTypes)m_OpenOrder.VolumeType; } set { } }

        #endregion
    }
}
