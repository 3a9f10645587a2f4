/*
 * Exposes one MiroliaStrategyLeg as a data contract whose properties read the wrapped object on
 * every access. Every setter is empty, so values assigned by callers or by deserialization are
 * discarded. The setters exist because DataContractSerializer requires a set accessor on
 * DataMember properties.
 */
using System.Runtime.Serialization;
using MBTORDERSLib;

namespace DesktopApiWrapper
{
    [DataContract]
    public class StrategyLeg
    {
        /// <summary>
        /// Nothing reassigns this reference after construction, so each property read reflects the
        /// current state of the same wrapped leg.
        /// </summary>
        private readonly MiroliaStrategyLeg m_StrategyLeg;

        internal StrategyLeg(MiroliaStrategyLeg strategyLeg)
        {
            m_StrategyLeg = strategyLeg;
        }

        internal MiroliaStrategyLeg ObjectRef { get { return m_StrategyLeg; } }

        [DataMember]
        public BuySellValues BuySell
        {
            // The raw value is cast to BuySellValues, so a number with no named member still comes
            // through as that number.
            get { return (BuySellValues) m_StrategyLeg.BuySell; }
            set { }
        }

        [DataMember]
        public int ExecQuantity
        {
            get { return m_StrategyLeg.ExecQuantity; }
            set { }
        }

        [DataMember]
        public int ExpMonth
        {
            get { return m_StrategyLeg.ExpMonth; }
            set { }
        }

        [DataMember]
        public int ExpYear
        {
            get { return m_StrategyLeg.ExpYear; }
            set { }
        }

        [DataMember]
        public int Quantity
        {
            get { return m_StrategyLeg.Quantity; }
            set { }
        }

        [DataMember]
        public double Ratio
        {
            get { return m_StrategyLeg.Ratio; }
            set { }
        }

        [DataMember]
        public string RefId
        {
            get { return m_StrategyLeg.RefID; }
            set { }
        }

        [DataMember]
        public int RemainingQuantity
        {
            get { return m_StrategyLeg.RemainingQuantity; }
            set { }
        }

        [DataMember]
        public double StrikePrice
        {
            get { return m_StrategyLeg.StrikePrice; }
            set { }
        }

        [DataMember]
        public string Symbol
        {
            get { return m_StrategyLeg.Symbol; }
            set { }
        }
    }
}
