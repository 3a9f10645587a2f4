/*
 * Read-only, serializable view of one leg of a position strategy: it wraps a
 * MiroliaPositionStrategyLeg, and every data member reads straight from it, while the empty
 * setters let the data contract serializer accept the members and discard assigned values.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract()]
    public class PositionStrategyLeg
    {
        /// <summary>
        /// Set once by the internal constructor.
        /// </summary>
        private readonly MBTORDERSLib.MiroliaPositionStrategyLeg m_PositionStrategyLeg;

        internal PositionStrategyLeg(MBTORDERSLib.MiroliaPositionStrategyLeg positionStrategyLeg)
        {
            this.m_PositionStrategyLeg = positionStrategyLeg;
        }

        internal MBTORDERSLib.MiroliaPositionStrategyLeg ObjectRef { get { return m_PositionStrategyLeg; } }

        [DataMember]
        public int ExpMonth { get { return this.m_PositionStrategyLeg.ExpMonth; } set { } }

        [DataMember]
        public int ExpYear { get { return this.m_PositionStrategyLeg.ExpYear; } set { } }
        
        [DataMember]
        public double Ratio { get { return this.m_PositionStrategyLeg.Ratio; } set { } }

        [DataMember]
        public double StrikePrice { get { return this.m_PositionStrategyLeg.StrikePrice; } set { } }

        [DataMember]
        public string Symbol { get { return this.m_PositionStrategyLeg.Symbol; } set { } }
        
    }
}
