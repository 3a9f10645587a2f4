/*
 * Wraps a MiroliaRoute so callers can ask which order types, time-in-force values, volume types
 * and exchanges a route accepts, and can serialize its capability flags as a data contract. Each
 * method and property reads from the wrapped route on every call. When no route is wrapped, as
 * after the public parameterless constructor, each check returns false and Name returns an empty
 * string. The empty setters let the serializer treat members as writable while discarding assigned
 * values.
 */
using System;
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract()]
    public class Route
    {
        /// <summary>
        /// Null for instances made with the parameterless constructor; every member checks it
        /// before use.
        /// </summary>
        private readonly MBTORDERSLib.MiroliaRoute m_Route;

        internal Route(MBTORDERSLib.MiroliaRoute route)
        {
            m_Route = route;
        }

        /// <summary>
        /// Gives a Route with no underlying route, so it reports no capabilities at all.
        /// </summary>
        public Route()
        {
        }

        internal MBTORDERSLib.MiroliaRoute ObjectRef { get { return m_Route; } }

        #region Methods

        /// <summary>
        /// The order type is a raw integer code passed straight to the route; no enum conversion
        /// happens here.
        /// </summary>
        public bool IsAllowableOrderType(int orderType)
        {
            return m_Route != null && m_Route.IsAllowableOrderType(orderType);
        }

        /// <summary>
        /// Same null rule: a missing route allows no time-in-force code.
        /// </summary>
        public bool IsAllowableTif(int tif)
        {
            return m_Route != null && m_Route.IsAllowableTif(tif);
        }

        public bool IsAllowableVolType(int volType)
        {
            return m_Route != null && m_Route.IsAllowableVolType(volType);
        }

        /// <summary>
        /// Exchange names go to the wrapped route as given; with no route, every exchange is
        /// reported as unsupported.
        /// </summary>
        public bool IsExchangeSupported(string exchange)
        {
            return m_Route != null && m_Route.IsExchangeSupported(exchange);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each flag below short-circuits on a missing route, so the COM property is not read and
        /// the flag serializes as false.
        /// </summary>
        [DataMember]
        public bool AllowConditional { get { return m_Route != null && m_Route.AllowConditional; } set { } }

        [DataMember]
        public bool AllowCoveredCalls { get { return m_Route != null && m_Route.AllowCoveredCalls; } set { } }

        [DataMember]
        public bool AllowDay { get { return m_Route != null && m_Route.AllowDay; } set { } }

        [DataMember]
        public bool AllowDayPlus { get { return m_Route != null && m_Route.AllowDayPlus; } set { } }

        [DataMember]
        public bool AllowDiscReserve { get { return m_Route != null && m_Route.AllowDiscReserve; } set { } }

        [DataMember]
        public bool AllowDiscretionary { get { return m_Route != null && m_Route.AllowDiscretionary; } set { } }

        [DataMember]
        public bool AllowForexPNP { get { return m_Route != null && m_Route.AllowForexPNP; } set { } }

        [DataMember]
        public bool AllowGTC { get { return m_Route != null && m_Route.AllowGTC; } set { } }

        [DataMember]
        public bool AllowGTX { get { return m_Route != null && m_Route.AllowGTX; } set { } }

        [DataMember]
        public bool AllowIOC { get { return m_Route != null && m_Route.AllowIOC; } set { } }

        [DataMember]
        public bool AllowLOC { get { return m_Route != null && m_Route.AllowLOC; } set { } }

        [DataMember]
        public bool AllowLOO { get { return m_Route != null && m_Route.AllowLOO; } set { } }

        [DataMember]
        public bool AllowMarket { get { return m_Route != null && m_Route.AllowMarket; } set { } }

        [DataMember]
        public bool AllowMOC { get { return m_Route != null && m_Route.AllowMOC; } set { } }

        [DataMember]
        public bool AllowMOO { get { return m_Route != null && m_Route.AllowMOO; } set { } }

        [DataMember]
        public bool AllowOptionsFutures { get { return m_Route != null && m_Route.AllowOptionsFutures; } set { } }

        [DataMember]
        public bool AllowPegged { get { return m_Route != null && m_Route.AllowPegged; } set { } }

        [DataMember]
        public bool AllowPref { get { return m_Route != null && m_Route.AllowPref; } set { } }

        [DataMember]
        public bool AllowReplace { get { return m_Route != null && m_Route.AllowReplace; } set { } }

        [DataMember]
        public bool AllowReserve { get { return m_Route != null && m_Route.AllowReserve; } set { } }

        [DataMember]
        public bool AllowStop { get { return m_Route != null && m_Route.AllowStop; } set { } }

        [DataMember]
        public bool AllowStopLimit { get { return m_Route != null && m_Route.AllowStopLimit; } set { } }

        [DataMember]
        public bool AllowTimeTriggered { get { return m_Route != null && m_Route.AllowTimeTriggered; } set { } }

        [DataMember]
        public bool AllowTrailingStop { get { return m_Route != null && m_Route.AllowTrailingStop; } set { } }

        [DataMember]
        public bool AllowTto { get { return m_Route != null && m_Route.AllowTTO; } set { } }

        [DataMember]
        public bool AllowVwap { get { return m_Route != null && m_Route.AllowVWAP; } set { } }

        /// <summary>
        /// Unlike the flags, Name falls back to String.Empty, so an unwrapped route serializes an
        /// empty name rather than null.
        /// </summary>
        [DataMember]
        public string Name { get { return m_Route != null ? m_Route.Name : String.Empty; } set { } }

        #endregion
    }
}
