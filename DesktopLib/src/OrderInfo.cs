/*
 * The class is serialized under DataContract rules, so each DataMember is matched in the JSON by
 * its property name. UtcTimeExpire is the only nullable value: a body that leaves it out gives
 * null. Other value-type members left out keep zero, false or the enum's zero value, and a missing
 * string stays null.
 */
using System;
using System.Runtime.Serialization;
using Api = DesktopApiWrapper;

namespace DesktopLib
{
    /// <summary>
    /// The JSON body of submitorder and replaceorder: the order's values as MiroliaComWrapper takes
    /// them. OrderToken and Message are written back with what the desktop answers.
    /// </summary>
    [DataContract]
    public class OrderInfo
    {
        /// <summary>
        /// The account identifier of one of the desktop's accounts.
        /// </summary>
        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public Api.BuySellValues BuySell { get; set; }

        [DataMember]
        public int Volume { get; set; }

        [DataMember]
        public string Symbol { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public decimal StopPrice { get; set; }

        [DataMember]
        public Api.TimeInForceValues Tif { get; set; }

        [DataMember]
        public Api.CapacityValues Capacity { get; set; }

        [DataMember]
        public Api.OrderTypeValues OrderType { get; set; }

        [DataMember]
        public Api.VolType VolType { get; set; }

        [DataMember]
        public int DisplayQuantity { get; set; }

        [DataMember]
        public string Market { get; set; }

        [DataMember]
        public decimal PriceOther { get; set; }

        [DataMember]
        public decimal PriceOther2 { get; set; }

        /// <summary>
        /// This is null when the body omits it or sends null. It is the only member here whose
        /// absence can be told apart from a real value.
        /// </summary>
        [DataMember]
        public DateTime? UtcTimeExpire { get; set; }

        [DataMember]
        public int ExpMonth { get; set; }

        [DataMember]
        public int ExpYear { get; set; }

        [DataMember]
        public decimal StrikePrice { get; set; }

        [DataMember]
        public string ConditionalSymbol { get; set; }

        [DataMember]
        public Api.ConditionalOrderTypes ConditionalOrderType { get; set; }

        [DataMember]
        public decimal ConditionalPriceDesired { get; set; }

        [DataMember]
        public Api.GroupType GroupType { get; set; }

        [DataMember]
        public string GroupId { get; set; }

        [DataMember]
        public bool ManuallyPlaced { get; set; }

        /// <summary>
        /// These two members are empty on the way in and filled with the desktop's reply. A body
        /// that sends them gets them overwritten.
        /// </summary>
        [DataMember]
        public string OrderToken { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
