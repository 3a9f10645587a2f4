/*
 * Read-only data-contract view of a COM position strategy group. Every property reads the COM
 * object on each access, and each lookup wraps the COM leg it returns in a new
 * PositionStrategyLeg.
 */
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public class PositionStrategyGroup
    {
        private readonly MBTORDERSLib.MiroliaPositionStrategyGroup m_PositionStrategyGroup;

        internal PositionStrategyGroup(MBTORDERSLib.MiroliaPositionStrategyGroup positionStrategyGroup)
        {
            m_PositionStrategyGroup = positionStrategyGroup;
        }

        internal MBTORDERSLib.MiroliaPositionStrategyGroup ObjectRef
        {
            get { return m_PositionStrategyGroup; }
        }

        /// <summary>
        /// Each call creates a new wrapper, so two lookups of the same symbol give distinct
        /// objects; whatever the COM lookup returns for an unknown symbol is wrapped as is.
        /// </summary>
        public PositionStrategyLeg FindByLegSymbol(string symbol)
        {
            return new PositionStrategyLeg(m_PositionStrategyGroup.FindByLegSymbol(symbol));
        }

        public PositionStrategyLeg GetLegByIndex(int legIndex)
        {
            // The index is passed straight to the COM indexer, which alone decides the valid
            // range.
            return new PositionStrategyLeg(m_PositionStrategyGroup[legIndex]);
        }

        [DataMember]
        public int CurrentPosition
        {
            get { return m_PositionStrategyGroup.CurrentPosition; }
            // The empty setter lets the data contract serializer assign the member; assigned
            // values are dropped and the getter keeps reading COM.
            set { }
        }

        [DataMember]
        public string Description
        {
            get { return m_PositionStrategyGroup.Description; }
            set { }
        }

        [DataMember]
        public int NumLegs
        {
            get { return m_PositionStrategyGroup.NumLegs; }
            set { }
        }

        [DataMember]
        public OptionStrategyCodeValues OptionStrategyCode
        {
            // The COM code is cast without a check, so a code with no named member still yields
            // that raw value.
            get { return (OptionStrategyCodeValues)m_PositionStrategyGroup.OptionStrategyCode; }
            set { }
        }

        [DataMember]
        public int PendingCloseQuantity
        {
            get { return m_PositionStrategyGroup.PendingCloseQuantity; }
            set { }
        }

        [DataMember]
        public int PendingOpenQuantity
        {
            get { return m_PositionStrategyGroup.PendingOpenQuantity; }
            set { }
        }

        [DataMember]
        public string Symbol
        {
            get { return m_PositionStrategyGroup.Symbol; }
            set { }
        }

        [DataMember]
        public string Underlier
        {
            get { return m_PositionStrategyGroup.Underlier; }
            set { }
        }
    }
}
