using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    /// <summary>
    /// Represents a position in the current position table.
    /// </summary>
    [DataContract]
    public class Position
    {
        /// <summary>
        /// Wraps a single COM position; all data members read it live rather than from a stored
        /// snapshot.
        /// </summary>
        private readonly MBTORDERSLib.MiroliaPosition m_Position;

        /// <summary>
        /// Creates a new instance of a position.
        /// </summary>
        /// <param name="position"></param>
        public Position(Position position) : this(position.m_Position) { }

        /// <summary>
        /// Creates a new instance of a position.
        /// </summary>
        /// <param name="position"></param>
        internal Position(MBTORDERSLib.MiroliaPosition position)
        {
            m_Position = position;
        }

        /// <summary>
        /// Gets a handle to the underlying API.
        /// </summary>
        internal MBTORDERSLib.MiroliaPosition ObjectRef
        {
            get { return m_Position; }
        }

        /// <summary>
        /// Calls ClosePartial using the CloseableShares for the quantity.
        /// Returns true if there is a quantity to close.
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            return m_Position.Close();
        }

        /// <summary>
        /// Creates a new RoundTrip (MiroliaRoundTrip) corresponding to a closing of a position. 
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public bool ClosePartial(int quantity)
        {
            return m_Position.ClosePartial(quantity);
        }

        /// <summary>
        /// Displays the position close dialog.
        /// </summary>
        public void ShowClosePartDlg()
        {
            m_Position.ShowClosePartDlg();
        }

        /// <summary>
        /// Gets the account.
        /// </summary>
        [DataMember]
        public string Account
        {
            // Walks through the COM account object, so a null Account on the COM side throws here.
            get { return m_Position.Account.Account; }
            // No-op setters let the data contract serializer round-trip the members; deserialized
            // values are ignored.
            set {; }
        }

        /// <summary>
        /// Gets the symbol.
        /// </summary>
        [DataMember]
        public string Symbol
        {
            get { return m_Position.Symbol; }
            set {; }
        }

        /// <summary>
        /// Gets the aggregate position.
        /// </summary>
        [DataMember]
        public int AggregatePosition
        {
            get { return m_Position.AggregatePosition; }
            set {; }
        }

        /// <summary>
        /// None SOD quantity of a position that are free to close.
        /// </summary>
        [DataMember]
        public int CloseableShares
        {
            get { return m_Position.CloseableShares; }
            set {; }
        }

        /// <summary>
        /// The realized Commissions from the activity of the day. 
        /// </summary>
        [DataMember]
        public decimal Commission
        {
            // Any failure in the COM read or the conversion to decimal gives 0, so a zero here can
            // also mean the read failed.
            get { try { return (decimal)m_Position.Commission; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// The cumulative BOD+SOD position (current day).
        /// </summary>
        [DataMember]
        public int IntradayPosition
        {
            get { return m_Position.IntradayPosition; }
            set {; }
        }

        /// <summary>
        /// The weighted average price of the intraday Price.
        /// </summary>
        [DataMember]
        public decimal IntradayPrice
        {
            get { try { return (decimal)m_Position.IntradayPrice; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// The MMR multiplier if applicable -- 1% for 100%
        /// </summary>
        [DataMember]
        public decimal MmrPct
        {
            // Uses the same swallow-and-return-0 pattern as the other decimal properties.
            get { try { return (decimal)m_Position.MMRPct; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// The MMR used in this position.
        /// </summary>
        [DataMember]
        public decimal MmrUsed
        {
            get { try { return (decimal)m_Position.MMRUsed; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// The more senior position of the Initial Date/BOD/SOD 
        /// </summary>
        [DataMember]
        public int OvernightPosition
        {
            get { return m_Position.OvernightPosition; }
            set {; }
        }

        /// <summary>
        /// The weighted average price of the Initial Date/BOD/SOD 
        /// </summary>
        [DataMember]
        public decimal OvernightPrice
        {
            get { try { return (decimal)m_Position.OvernightPrice; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// The total number of shares for buy orders pending on a position.
        /// </summary>
        [DataMember]
        public int PendingBuyShares
        {
            get { return m_Position.PendingBuyShares; }
            set {; }
        }

        /// <summary>
        /// The total number of shares for sell orders pending on a position.
        /// </summary>
        [DataMember]
        public int PendingSellShares
        {
            get { return m_Position.PendingSellShares; }
            set {; }
        }

        /// <summary>
        /// Total of BOD + SOD realized profit/loss. 
        /// </summary>
        [DataMember]
        public decimal RealizedPnl
        {
            get { try { return (decimal)m_Position.RealizedPNL; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// Aggregated position per strategy leg.
        /// </summary>
        [DataMember]
        public int StrategyShares
        {
            get { return m_Position.StrategyShares; }
            set {; }
        }

        /// <summary>
        /// The weighted average of the SOD price.
        /// </summary>
        [DataMember]
        public decimal AveragePrice2
        {
            get { try { return (decimal)m_Position.AveragePrice2; } catch { return 0; } }
            set {; }
        }

        /// <summary>
        /// Total realized profit/loss using average cost from trades done from the beginning of time.
        /// </summary>
        [DataMember]
        public decimal RealizedPnl2
        {
            get { try { return (decimal)m_Position.RealizedPNL2; } catch { return 0; } }
            set {; }
        }
    }
}
