/*
 * Wraps a MiroliaPrefs COM object from MBTCOMLib so that desktop preferences can be read, a few
 * can be changed, and the whole set can be serialized as a data contract. Each method and property
 * forwards to m_Preferences. Indexed preferences take a market string, an int, or a
 * SecurityTypeValues cast to enumSecurityType. Only ConfirmOrderCancel, ConfirmOrderChange and
 * ConfirmOrderPlace write values back; every other setter discards its value. Thirteen public
 * handler fields report basket, chart, FX board and watchlist additions, removals and renames,
 * plus a general preferences change. The private DoOn helpers raise them, with this instance as
 * sender.
 */
using System;
using System.Runtime.Serialization;

namespace DesktopApiWrapper
{
    [DataContract]
    public partial class Preferences
    {
        /// <summary>
        /// Set by the constructor, in the other half of this partial class; every member
        /// dereferences it.
        /// </summary>
        private readonly MBTCOMLib.MiroliaPrefs m_Preferences;

        /// <summary>
        /// These are public delegate fields, not events. Any caller can invoke them or replace the
        /// whole handler list with =, while += and -= still combine handlers. StringEventArgs
        /// carries the one basket, chart, FX board or watchlist name involved.
        /// </summary>
        public EventHandler<StringEventArgs> BasketAdded;
        public EventHandler<StringEventArgs> BasketRemoved;
        public EventHandler<StringEventArgs> ChartAdded;
        public EventHandler<StringEventArgs> ChartRemoved;
        public EventHandler<StringEventArgs> FXBoardAdded;
        public EventHandler<StringEventArgs> FXBoardRemoved;
        public EventHandler<StringEventArgs> WatchlistAdded;
        public EventHandler<StringEventArgs> WatchlistRemoved;
        /// <summary>
        /// The Renamed handlers receive NameChangeEventArgs built from the old name and then the
        /// new name.
        /// </summary>
        public EventHandler<NameChangeEventArgs> BasketRenamed;
        public EventHandler<NameChangeEventArgs> ChartRenamed;
        public EventHandler<NameChangeEventArgs> FXBoardRenamed;
        public EventHandler<NameChangeEventArgs> WatchlistRenamed;
        /// <summary>
        /// PrefsChanged carries no data; its helper always passes EventArgs.Empty.
        /// </summary>
        public EventHandler<EventArgs> PrefsChanged;

        /// <summary>
        /// Each DoOn helper wraps its arguments in the matching args type and calls the Raise
        /// extension on the field, with this instance as sender. What happens when no handler is
        /// attached depends on Raise.
        /// </summary>
        private void DoOnPrefsChanged()
        {
            PrefsChanged.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// The order of arguments matters here. oldName goes first and newName second into
        /// NameChangeEventArgs, so swapping them at a call site reverses the reported change.
        /// </summary>
        private void DoOnWatchlistRenamed(string oldName, string newName)
        {
            WatchlistRenamed.Raise(this, new NameChangeEventArgs(oldName, newName));
        }

        private void DoOnFXBoardRenamed(string oldName, string newName)
        {
            FXBoardRenamed.Raise(this, new NameChangeEventArgs(oldName, newName));
        }

        private void DoOnChartRenamed(string oldName, string newName)
        {
            ChartRenamed.Raise(this, new NameChangeEventArgs(oldName, newName));
        }

        private void DoOnWatchlistRemoved(string name)
        {
            WatchlistRemoved.Raise(this, new StringEventArgs(name));
        }

        private void DoOnWatchlistAdded(string name)
        {
            WatchlistAdded.Raise(this, new StringEventArgs(name));
        }

        private void DoOnFXBoardRemoved(string name)
        {
            FXBoardRemoved.Raise(this, new StringEventArgs(name));
        }

        private void DoOnFXBoardAdded(string name)
        {
            FXBoardAdded.Raise(this, new StringEventArgs(name));
        }

        private void DoOnChartRemoved(string name)
        {
            ChartRemoved.Raise(this, new StringEventArgs(name));
        }

        private void DoOnChartAdded(string name)
        {
            ChartAdded.Raise(this, new StringEventArgs(name));
        }

        private void DoOnBasketRenamed(string oldName, string newName)
        {
            BasketRenamed.Raise(this, new NameChangeEventArgs(oldName, newName));
        }

        private void DoOnBasketRemoved(string name)
        {
            BasketRemoved.Raise(this, new StringEventArgs(name));
        }

        private void DoOnBasketAdded(string name)
        {
            BasketAdded.Raise(this, new StringEventArgs(name));
        }

        #region Object Reference

        /// <summary>
        /// Gives other types in this assembly the raw MiroliaPrefs behind this wrapper, for calls
        /// that need the COM object itself.
        /// </summary>
        internal MBTCOMLib.MiroliaPrefs ObjectRef
        {
            get { return m_Preferences; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the names as the single string the COM object produces. Nothing here splits or
        /// parses it, so callers must handle its format themselves.
        /// </summary>
        public string GetBasketNames()
        {
            return m_Preferences.GetBasketNames();
        }

        public string GetFXBoardNames()
        {
            return m_Preferences.GetFXBoardNames();
        }

        public string GetWatchlistNames()
        {
            return m_Preferences.GetWatchlistNames();
        }

        /// <summary>
        /// The IsCurrent checks pass the name straight to the COM object, so any matching rules,
        /// such as case sensitivity, come from there.
        /// </summary>
        public bool IsCurrentBasket(string name)
        {
            return m_Preferences.IsCurrentBasket(name);
        }

        public bool IsCurrentFXBoard(string name)
        {
            return m_Preferences.IsCurrentFXBoard(name);
        }

        public bool IsCurrentWatchlist(string name)
        {
            return m_Preferences.IsCurrentWatchlist(name);
        }

        public bool IsMonitoredMMID(string mmid)
        {
            return m_Preferences.IsMonitoredMMID(mmid);
        }

        /// <summary>
        /// The Remove and Rename methods only forward to the COM object. None of the shown code
        /// here calls the matching DoOn helper, so these calls do not raise the Removed or Renamed
        /// handlers themselves.
        /// </summary>
        public void RemoveBasket(string name)
        {
            m_Preferences.RemoveBasket(name);
        }

        public void RemoveChart(string name)
        {
            m_Preferences.RemoveChart(name);
        }

        public void RemoveFXBoard(string name)
        {
            m_Preferences.RemoveFXBoard(name);
        }

        public void RemoveMonitoredMMID(string mmid)
        {
            m_Preferences.RemoveMonitoredMMID(mmid);
        }

        public void RemoveWatchlist(string name)
        {
            m_Preferences.RemoveWatchlist(name);
        }

        public void RenameBasket(string oldName, string newName)
        {
            m_Preferences.RenameBasket(oldName, newName);
        }

        public void RenameChart(string oldName, string newName)
        {
            m_Preferences.RenameChart(oldName, newName);
        }

        public void RenameFXBoard(string oldName, string newName)
        {
            m_Preferences.RenameFXBoard(oldName, newName);
        }

        public void RenameWatchlist(string oldName, string newName)
        {
            m_Preferences.RenameWatchlist(oldName, newName);
        }

        /// <summary>
        /// Both flags go unchanged to MiroliaPrefs.Serialize; this wrapper gives save and block no
        /// meaning of its own.
        /// </summary>
        public void Serialize(bool save, bool block)
        {
            m_Preferences.Serialize(save, block);
        }

        /// <summary>
        /// The cast reuses the numeric value of page as an enumPrefsPage, so PreferencePageValues
        /// must keep the same numbers as the COM enum. A value with no match is still passed on.
        /// </summary>
        public void ShowPropertySheet(PreferencePageValues page)
        {
            m_Preferences.ShowPropertySheet((MBTCOMLib.enumPrefsPage)page);
        }

        /// <summary>
        /// The Validate methods only return the COM object's verdict on a proposed new name;
        /// calling one creates nothing.
        /// </summary>
        public bool ValidateNewBasketName(string name)
        {
            return m_Preferences.ValidateNewBasketName(name);
        }

        public bool ValidateNewChart(string name)
        {
            return m_Preferences.ValidateNewChart(name);
        }

        public bool ValidateNewFXBoard(string name)
        {
            return m_Preferences.ValidateNewFXBoard(name);
        }

        public bool ValidateNewWatchName(string name)
        {
            return m_Preferences.ValidateNewWatchName(name);
        }

        /// <summary>
        /// Adds the MMID through the COM object; IsMonitoredMMID and RemoveMonitoredMMID work on
        /// the same monitored set.
        /// </summary>
        public void AddMonitoredMMID(string mmid)
        {
            m_Preferences.AddMonitoredMMID(mmid);
        }

        /// <summary>
        /// Market-keyed preferences, here and in OrderRoute, OrderType and TimeInForce, index a COM
        /// property with the market string. The result for an unknown market is whatever the COM
        /// object returns.
        /// </summary>
        public string ClosingRoute(string market)
        {
            return m_Preferences.ClosingRoute[market];
        }

        /// <summary>
        /// Security-type preferences cast SecurityTypeValues to MBTCOMLib.enumSecurityType by
        /// number, so the two enums must stay aligned. For example, a SecurityTypeValues member
        /// with the same value as stEquity reads the equity entry of DefaultQty.
        /// </summary>
        public int DefaultQty(SecurityTypeValues type)
        {
            return m_Preferences.DefaultQty[(MBTCOMLib.enumSecurityType)type];
        }

        /// <summary>
        /// Unlike the other indexed getters, FXSpreadLimit takes a plain integer index and passes
        /// it on without a range check.
        /// </summary>
        public double FXSpreadLimit(int index)
        {
            return m_Preferences.FXSpreadLimit[index];
        }

        public string OrderRoute(string market)
        {
            return m_Preferences.OrderRoute[market];
        }

        /// <summary>
        /// Returns the raw int rather than an OrderTypeValues; callers cast it themselves if they
        /// need the enum.
        /// </summary>
        public int OrderType(string market)
        {
            return m_Preferences.OrderType[market];
        }

        public double PriceMacro(SecurityTypeValues type)
        {
            return m_Preferences.PriceMacro[(MBTCOMLib.enumSecurityType)type];
        }

        public double PriceMicro(SecurityTypeValues type)
        {
            return m_Preferences.PriceMicro[(MBTCOMLib.enumSecurityType)type];
        }

        public double SpinPrice(SecurityTypeValues type)
        {
            return m_Preferences.SpinPrice[(MBTCOMLib.enumSecurityType)type];
        }

        public int SpinQty(SecurityTypeValues type)
        {
            return m_Preferences.SpinQty[(MBTCOMLib.enumSecurityType)type];
        }

        public int QuantityWarning(SecurityTypeValues type)
        {
            return m_Preferences.QuantityWarning[(MBTCOMLib.enumSecurityType)type];
        }

        /// <summary>
        /// The COM value is converted with Convert.ToInt32 and then read by Color.FromArgb as
        /// packed 32-bit ARGB: bits 24 to 31 are alpha, followed by red, green and blue. For
        /// example, 16711680 (0x00FF0000) gives A 0, R 255, G 0, B 0, which is red with zero alpha.
        /// A numeric value outside the Int32 range makes Convert.ToInt32 throw OverflowException.
        /// </summary>
        public System.Drawing.Color Color(ColorIndexValues index)
        {
            return System.Drawing.Color.FromArgb(Convert.ToInt32(m_Preferences.Colors[(MBTCOMLib.enumColors)index]));
        }

        public System.Drawing.Font Font(FontIndexValues index)
        {
            return null;
        }

        /// <summary>
        /// Like OrderType, this returns the raw int stored for the market rather than a
        /// TimeInForceValues.
        /// </summary>
        public int TimeInForce(string market)
        {
            return m_Preferences.TimeInForce[market];
        }

        /// <summary>
        /// The Trailing and TTO getters below follow the DefaultQty pattern: each one reads a
        /// single COM indexed property keyed by the cast security type.
        /// </summary>
        public double TrailingFixed(SecurityTypeValues type)
        {
            return m_Preferences.TrailingFixed[(MBTCOMLib.enumSecurityType)type];
        }

        public int TrailingFormat(SecurityTypeValues type)
        {
            return m_Preferences.TrailingFormat[(MBTCOMLib.enumSecurityType)type];
        }

        public double TrailingPercent(SecurityTypeValues type)
        {
            return m_Preferences.TrailingPercent[(MBTCOMLib.enumSecurityType)type];
        }

        public int TTOFormat(SecurityTypeValues type)
        {
            return m_Preferences.TTOFormat[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOLowerFixed(SecurityTypeValues type)
        {
            return m_Preferences.TTOLowerFixed[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOLowerPercent(SecurityTypeValues type)
        {
            return m_Preferences.TTOLowerPercent[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOStopFixed(SecurityTypeValues type)
        {
            return m_Preferences.TTOStopFixed[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOStopPercent(SecurityTypeValues type)
        {
            return m_Preferences.TTOStopPercent[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOTargetFixed(SecurityTypeValues type)
        {
            return m_Preferences.TTOTargetFixed[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOTargetPercent(SecurityTypeValues type)
        {
            return m_Preferences.TTOTargetPercent[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOUpperFixed(SecurityTypeValues type)
        {
            return m_Preferences.TTOUpperFixed[(MBTCOMLib.enumSecurityType)type];
        }

        public double TTOUpperPercent(SecurityTypeValues type)
        {
            return m_Preferences.TTOUpperPercent[(MBTCOMLib.enumSecurityType)type];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each data member reads the live COM value when its getter runs. Two serializations can
        /// therefore differ if the preferences change in between.
        /// </summary>
        [DataMember]
        public int AlertNotification
        {
            get { return m_Preferences.AlertNotification; }
            // Setters like this one accept the value and discard it. DataContractSerializer needs
            // a set accessor on a data-member property, and the COM object stays unchanged.
            set { }
        }

        [DataMember]
        public string BasketDir
        {
            get { return m_Preferences.BasketDir; }
            set { }
        }

        [DataMember]
        public bool BasketEnterNewLine
        {
            get { return m_Preferences.BasketEnterNewLine; }
            set { }
        }

        [DataMember]
        public bool BoldFocusedRow
        {
            get { return m_Preferences.BoldFocusedRow; }
            set { }
        }

        [DataMember]
        public bool BookScrollLast
        {
            get { return m_Preferences.BookScrollLast; }
            set { }
        }

        [DataMember]
        public BookShowFlagValues BookShowFlags
        {
            // This cast, like the other enum casts in this class, keeps the COM value unchanged
            // and does not check it against the defined BookShowFlagValues members.
            get { return (BookShowFlagValues)m_Preferences.BookShowFlags; }
            set { }
        }

        [DataMember]
        public BookViewOptionValues BookView
        {
            get { return (BookViewOptionValues)m_Preferences.BookView; }
            set { }
        }

        [DataMember]
        public string ChartDir
        {
            get { return m_Preferences.ChartDir; }
            set { }
        }

        [DataMember]
        public bool ConfirmBasketRemoval
        {
            get { return m_Preferences.ConfirmBasketRemoval; }
            set { }
        }

        [DataMember]
        public bool ConfirmFXBoardRemoval
        {
            get { return m_Preferences.ConfirmFXBoardRemoval; }
            set { }
        }

        [DataMember]
        public bool ConfirmOrderCancel
        {
            get { return m_Preferences.ConfirmOrderCancel; }
            // This is one of only three setters that write through. The value is stored on the COM
            // object at once, and no Serialize call happens here.
            set { m_Preferences.ConfirmOrderCancel = value; }
        }

        [DataMember]
        public bool ConfirmOrderChange
        {
            get { return m_Preferences.ConfirmOrderChange; }
            // Writes through to the COM object in the same way as ConfirmOrderCancel.
            set { m_Preferences.ConfirmOrderChange = value; }
        }

        [DataMember]
        public bool ConfirmOrderPlace
        {
            get { return m_Preferences.ConfirmOrderPlace; }
            // The third of the three write-through setters. ConfirmBasketRemoval,
            // ConfirmFXBoardRemoval and ConfirmWatchRemoval, by contrast, are read-only in effect.
            set { m_Preferences.ConfirmOrderPlace = value; }
        }

        [DataMember]
        public bool ConfirmWatchRemoval
        {
            get { return m_Preferences.ConfirmWatchRemoval; }
            set { }
        }

        [DataMember]
        public int ForexLotSize
        {
            get { return m_Preferences.ForexLotSize; }
            set { }
        }

        [DataMember]
        public StopMethodValues ForexStopMethod
        {
            get { return (StopMethodValues)m_Preferences.ForexStopMethod; }
            set { }
        }

        [DataMember]
        public bool ForexUseLots
        {
            get { return m_Preferences.ForexUseLots; }
            set { }
        }

        [DataMember]
        public bool FXPosVisible
        {
            get { return m_Preferences.FXPosVisible; }
            set { }
        }

        [DataMember]
        public bool FXSMVisible
        {
            get { return m_Preferences.FXSMVisible; }
            set { }
        }

        [DataMember]
        public bool InShowPropertySheet
        {
            get { return m_Preferences.InShowPropertySheet; }
            set { }
        }

        [DataMember]
        public bool L2BooksCombined
        {
            get { return m_Preferences.L2BooksCombined; }
            set { }
        }

        [DataMember]
        public bool L2ExcludeClosed
        {
            get { return m_Preferences.L2ExcludeClosed; }
            set { }
        }

        [DataMember]
        public bool L2Scrollbar
        {
            get { return m_Preferences.L2Scrollbar; }
            set { }
        }

        [DataMember]
        public bool L2ShowRoundLots
        {
            get { return m_Preferences.L2ShowRoundLots; }
            set { }
        }

        [DataMember]
        public bool L2ShowSeconds
        {
            get { return m_Preferences.L2ShowSeconds; }
            set { }
        }

        [DataMember]
        public bool L2SortBySize
        {
            get { return m_Preferences.L2SortBySize; }
            set { }
        }

        [DataMember]
        public bool L2UseDefEcnHighlight
        {
            get { return m_Preferences.L2UseDefEcnHighlight; }
            set { }
        }

        [DataMember]
        public bool LiveCloseWarning
        {
            get { return m_Preferences.LiveCloseWarning; }
            set { }
        }

        [DataMember]
        public int LocalToEstSeconds
        {
            get { return m_Preferences.LocalToEstSeconds; }
            set { }
        }

        [DataMember]
        public double MATClosePercent
        {
            get { return m_Preferences.MATClosePercent; }
            set { }
        }

        [DataMember]
        public bool MATLiveHilite
        {
            get { return m_Preferences.MATLiveHilite; }
            set { }
        }

        [DataMember]
        public double MATOpenAddPercent
        {
            get { return m_Preferences.MATOpenAddPercent; }
            set { }
        }

        [DataMember]
        public bool MATOpenUseBookColors
        {
            get { return m_Preferences.MATOpenUseBookColors; }
            set { }
        }

        [DataMember]
        public string NewBasketTitle
        {
            get { return m_Preferences.NewBasketTitle; }
            set { }
        }

        [DataMember]
        public bool OpenOrdersHighlightRemoved
        {
            get { return m_Preferences.OpenOrdersHighlightRemoved; }
            set { }
        }

        [DataMember]
        public int OpenOrdersHighlightSecs
        {
            get { return m_Preferences.OpenOrdersHighlightSecs; }
            set { }
        }

        [DataMember]
        public bool OpenUseBookColors
        {
            get { return m_Preferences.OpenUseBookColors; }
            set { }
        }

        [DataMember]
        public bool OptChainBoldPos
        {
            get { return m_Preferences.OptChainBoldPos; }
            set { }
        }

        [DataMember]
        public bool OptChainLiveHilite
        {
            get { return m_Preferences.OptChainLiveHilite; }
            set { }
        }

        [DataMember]
        public int OptChainPutCall
        {
            get { return m_Preferences.OptChainPutCall; }
            set { }
        }

        [DataMember]
        public StopMethodValues OptionsStopMethod
        {
            get { return (StopMethodValues)m_Preferences.OptionsStopMethod; }
            set { }
        }

        [DataMember]
        public int OrderNotification
        {
            get { return m_Preferences.OrderNotification; }
            set { }
        }

        [DataMember]
        public int OwnerHwnd
        {
            get { return m_Preferences.OwnerHwnd; }
            set { }
        }

        [DataMember]
        public bool PosCloseWarning
        {
            get { return m_Preferences.PosCloseWarning; }
            set { }
        }

        [DataMember]
        public int PositionsView
        {
            get { return m_Preferences.PositionsView; }
            set { }
        }

        [DataMember]
        public double PriceWarningPercent
        {
            get { return m_Preferences.PriceWarningPercent; }
            set { }
        }

        [DataMember]
        public int ReserveShowQty
        {
            // Always reads the stEquity entry of the indexed ReserveShowQty preference, so other
            // security types cannot be reached through this property.
            get { return m_Preferences.ReserveShowQty[MBTCOMLib.enumSecurityType.stEquity]; }
            set { }
        }

        [DataMember]
        public bool ShowConnectAlerts
        {
            get { return m_Preferences.ShowConnectAlerts; }
            set { }
        }

        [DataMember]
        public bool ShowConnectMat
        {
            get { return m_Preferences.ShowConnectMat; }
            set { }
        }

        [DataMember]
        public bool ShowInNav
        {
            get { return m_Preferences.ShowInNav; }
            set { }
        }

        [DataMember]
        public bool SymbolAutoComplete
        {
            get { return m_Preferences.SymbolAutoComplete; }
            set { }
        }

        [DataMember]
        public bool SyncLimitStopPrice
        {
            get { return m_Preferences.SyncLimitStopPrice; }
            set { }
        }

        [DataMember]
        public int TickerMeterHistory
        {
            get { return m_Preferences.TickerMeterHistory; }
            set { }
        }

        [DataMember]
        public bool TickerNewTop
        {
            get { return m_Preferences.TickerNewTop; }
            set { }
        }

        [DataMember]
        public bool TickerShowAsks
        {
            get { return m_Preferences.TickerShowAsks; }
            set { }
        }

        [DataMember]
        public bool TickerShowBids
        {
            get { return m_Preferences.TickerShowBids; }
            set { }
        }

        [DataMember]
        public bool TickerShowTrades
        {
            get { return m_Preferences.TickerShowTrades; }
            set { }
        }

        [DataMember]
        public int TickerTimeFormat
        {
            get { return m_Preferences.TickerTimeFormat; }
            set { }
        }

        [DataMember]
        public bool TickerTradeflow
        {
            get { return m_Preferences.TickerTradeflow; }
            set { }
        }

        [DataMember]
        public TimeZoneValues TimeZone
        {
            // The numeric COM time zone is cast to TimeZoneValues without any check, as with the
            // other enum properties.
            get { return (TimeZoneValues)m_Preferences.TimeZone; }
            set { }
        }

        [DataMember]
        public bool UsePositionQty
        {
            get { return m_Preferences.UsePositionQty; }
            set { }
        }

        [DataMember]
        public bool WatchBidAskColoring
        {
            get { return m_Preferences.WatchBidAskColoring; }
            set { }
        }

        [DataMember]
        public bool WatchEnterNewLine
        {
            get { return m_Preferences.WatchEnterNewLine; }
            set { }
        }

        #endregion
    }
}
