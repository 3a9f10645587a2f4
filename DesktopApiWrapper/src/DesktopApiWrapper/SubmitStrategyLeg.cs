/*
 * Describes one leg of a strategy order, either standalone through the public constructor or bound
 * to a COM leg. While bound, each getter copies the COM value into its backing field before
 * returning it, so a value just set is replaced on the next read. Setters only change the local
 * field and never write to the COM object.
 */
namespace DesktopApiWrapper
{
    public class SubmitStrategyLeg
    {
        private readonly MBTORDERSLib.MiroliaSubmitStrategyLeg m_SubmitStrategyLeg;

        /// <summary>
        /// These initial values are what the getters return only while no COM leg is bound.
        /// </summary>
        private BuySellValues m_BuySell = BuySellValues.Buy;
        private double m_Ratio;
        private double m_StrikePrice;
        private string m_Symbol = string.Empty;
        
        private int m_ExpMonth = 1;
        private int m_ExpYear = 2010;

        public SubmitStrategyLeg()
        {
        }

        internal SubmitStrategyLeg(MBTORDERSLib.MiroliaSubmitStrategyLeg strategyLeg)
        {
            m_SubmitStrategyLeg = strategyLeg;
        }

        internal MBTORDERSLib.MiroliaSubmitStrategyLeg ObjectRef
        {
            get { return m_SubmitStrategyLeg; }
        }

        public BuySellValues BuySell
        {
            get
            {
                // The COM value is cast without validation, so an unnamed value passes through
                // unchanged.
                if (m_SubmitStrategyLeg != null)
                    m_BuySell = (BuySellValues)m_SubmitStrategyLeg.BuySell;
                return m_BuySell;
            }
            set { m_BuySell = value; }
        }

        public int ExpMonth
        {
            get
            {
                if (m_SubmitStrategyLeg != null)
                    m_ExpMonth = m_SubmitStrategyLeg.ExpMonth;
                return m_ExpMonth;
            }
            set { m_ExpMonth = value; }
        }

        public int ExpYear
        {
            get
            {
                if (m_SubmitStrategyLeg != null)
                    m_ExpYear = m_SubmitStrategyLeg.ExpYear;
                return m_ExpYear;
            }
            set { m_ExpYear = value; }
        }

        public double Ratio
        {
            get
            {
                if (m_SubmitStrategyLeg != null)
                    m_Ratio = m_SubmitStrategyLeg.Ratio;
                return m_Ratio;
            }
            set { m_Ratio = value; }
        }

        public double StrikePrice
        {
            get
            {
                if (m_SubmitStrategyLeg != null)
                    m_StrikePrice = m_SubmitStrategyLeg.StrikePrice;
                return m_StrikePrice;
            }
            set { m_StrikePrice = value; }
        }

        public string Symbol
        {
            get
            {
                // Overwrites any locally assigned symbol with the COM one on every read while
                // bound.
                if (m_SubmitStrategyLeg != null)
                    m_Symbol = m_SubmitStrategyLeg.Symbol;
                return m_Symbol;
            }
            set { m_Symbol = value; }
        }
    }
}
