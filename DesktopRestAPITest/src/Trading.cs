using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DesktopRestAPITest
{
    /// <summary>
    /// The legs of one open order, held as a list of StrategyLeg, with the order's fill totals
    /// added as properties on the list itself.
    /// </summary>
    public class StrategyLegs : List<StrategyLeg>
    {

        [DataMember]
        public Int32 CompleteStrategyExecQuantity { get; set; }

        [DataMember]
        public Int32 TotalExecQuantity { get; set; }

        [DataMember]
        public Int32 TotalQuantity { get; set; }

        [DataMember]
        public Int32 TotalRemainingQuantity { get; set; }
    }


    /// <summary>
    /// One leg of an open order, as the service writes it; the side comes as text, as on
    /// OpenOrder.
    /// </summary>
    [DataContract]
    public class StrategyLeg
    {

        [DataMember]
        public String BuySell { get; set; }

        [DataMember]
        public Int32 ExecQuantity { get; set; }

        [DataMember]
        public Int32 ExpMonth { get; set; }

        [DataMember]
        public Int32 ExpYear { get; set; }

        [DataMember]
        public Int32 Quantity { get; set; }

        [DataMember]
        public Double Ratio { get; set; }

        [DataMember]
        public String RefId { get; set; }

        [DataMember]
        public Int32 RemainingQuantity { get; set; }

        [DataMember]
        public Double StrikePrice { get; set; }

        [DataMember]
        public String Symbol { get; set; }
    }


    /// <summary>
    /// With DataContract, only members marked DataMember take part in serialization, so a new
    /// property needs the attribute to be carried.
    /// </summary>
    [DataContract]
    public class OpenOrder
    {

        [DataMember]
        public Boolean Acknowledged { get; set; }

        /// <summary>Gets or sets buy sell.</summary>
        [DataMember]
        public String BuySell { get; set; }

        [DataMember]
        public String Capacity { get; set; }

        [DataMember]
        public Int32 ContractsAhead { get; set; }

        [DataMember]
        public String CurrentEvent { get; set; }

        /// <summary>
        /// Date and Time keep the text as received. UtcDateTime is a separate typed field, so it is
        /// not derived from these two strings.
        /// </summary>
        [DataMember]
        public String Date { get; set; }

        /// <summary>Gets or sets discretionary price.</summary>
        [DataMember]
        public Double DiscretionaryPrice { get; set; }

        /// <summary>Gets or sets display quantity.</summary>
        [DataMember]
        public Int32 DisplayQuantity { get; set; }

        /// <summary>Gets or sets number legs.</summary>
        [DataMember]
        public Int32 NumLegs { get; set; }

        /// <summary>Gets or sets order number.</summary>
        [DataMember]
        public String OrderNumber { get; set; }

        /// <summary>Gets or sets order type.</summary>
        [DataMember]
        public String OrderType { get; set; }

        /// <summary>Gets or sets pref mmid.</summary>
        [DataMember]
        public String PrefMmid { get; set; }

        /// <summary>Gets or sets price.</summary>
        [DataMember]
        public Double Price { get; set; }

        /// <summary>Gets or sets quantity.</summary>
        [DataMember]
        public Int32 Quantity { get; set; }

        /// <summary>Gets or sets replaceable.</summary>
        [DataMember]
        public Boolean Replaceable { get; set; }

        /// <summary>Gets or sets route.</summary>
        [DataMember]
        public String Route { get; set; }

        /// <summary>Gets or sets shares filled.</summary>
        [DataMember]
        public Int32 SharesFilled { get; set; }

        /// <summary>Gets or sets stop limit.</summary>
        [DataMember]
        public Double StopLimit { get; set; }

        /// <summary>
        /// If the payload has no legs member, this stays null, because a missing member keeps its
        /// default unless marked IsRequired. Check for null before reading the totals.
        /// </summary>
        [DataMember]
        public StrategyLegs StrategyLegs { get; set; }

        /// <summary>Gets or sets symbol.</summary>
        [DataMember]
        public String Symbol { get; set; }

        /// <summary>Gets or sets time.</summary>
        [DataMember]
        public String Time { get; set; }

        /// <summary>Gets or sets time in force.</summary>
        [DataMember]
        public String TimeInForce { get; set; }

        /// <summary>Gets or sets token.</summary>
        [DataMember]
        public String Token { get; set; }

        /// <summary>Gets or sets trader id.</summary>
        [DataMember]
        public String TraderId { get; set; }

        /// <summary>Gets or sets trailing offset.</summary>
        [DataMember]
        public Double TrailingOffset { get; set; }

        /// <summary>Gets or sets UTC date time.</summary>
        [DataMember]
        public DateTime UtcDateTime { get; set; }

        /// <summary>Gets or sets volume type.</summary>
        [DataMember]
        public String VolumeType { get; set; }
    }

}
