/*
 * Wraps a COM strategy-legs collection while deriving from List<StrategyLeg>. The constructors
 * never fill the inherited list; lookups, Count and the quantity totals all read the COM
 * collection.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    public class StrategyLegs : List<StrategyLeg>
    {
        /// <summary>
        /// Stays null after the public constructor, so every member that reads it then throws
        /// NullReferenceException.
        /// </summary>
        private readonly MBTORDERSLib.MiroliaStrategyLegs m_StrategyLegs;

        internal StrategyLegs(MBTORDERSLib.MiroliaStrategyLegs strategyLegs)
            : base()
        {
            m_StrategyLegs = strategyLegs;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="T:DesktopApiWrapper.StrategyLegs"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is provided publicly for serialization support.
        /// </remarks>
        public StrategyLegs()
        {
        }

        internal MBTORDERSLib.MiroliaStrategyLegs ObjectRef
        {
            get { return m_StrategyLegs; }
        }

        public StrategyLeg FindByLegRefId(string legRefId)
        {
            // Returns a new StrategyLeg wrapper on each call around whatever the COM lookup finds.
            return new StrategyLeg(m_StrategyLegs.FindByLegRefID(legRefId));
        }

        public StrategyLeg FindByLegSymbol(string symbol)
        {
            return new StrategyLeg(m_StrategyLegs.FindByLegSymbol(symbol));
        }

        public StrategyLeg GetLegByIndex(int legIndex)
        {
            return new StrategyLeg(m_StrategyLegs[legIndex]);
        }

        [DataMember]
        public int CompleteStrategyExecQuantity
        {
            get { return m_StrategyLegs.CompleteStrategyExecQuantity; }
            set { }
        }

        /// <summary>
        /// Hides List&lt;StrategyLeg&gt;.Count; through a List reference the base list's own count
        /// is returned instead.
        /// </summary>
        public int Count
        {
            get { return m_StrategyLegs.Count; }
        }

        [DataMember]
        public int TotalExecQuantity
        {
            get { return m_StrategyLegs.TotalExecQuantity; }
            // The empty setter only lets serialization assign the member; the value comes from
            // COM.
            set { }
        }

        [DataMember]
        public int TotalQuantity
        {
            get { return m_StrategyLegs.TotalQuantity; }
            set { }
        }

        [DataMember]
        public int TotalRemainingQuantity
        {
            get { return m_StrategyLegs.TotalRemainingQuantity; }
            set { }
        }
    }
}
