/*
 * COM interop declarations describe color slots, preference pages, security types and server
 * indexes as enums, and give the delegate signatures that handlers for the alert, health, logon,
 * shutdown and preference events must match. Each type carries a TypeIdentifier holding one shared
 * scope GUID and its full name, which lets the runtime treat it as equivalent to any other type
 * declared with the same pair, so these local definitions can stand in for the type library's own.
 * Every enum member has an explicit value, so the integers that cross the COM boundary stay fixed,
 * and the delegates set how each argument is marshaled.
 */
using System;
using System.Runtime.InteropServices;
using MBTQUOTELib;

namespace MBTCOMLib
{
    /// <summary>
    /// Type equivalence compares exactly the scope GUID and name given here, so editing either
    /// string stops this enum from matching its COM counterpart, and editing a member value changes
    /// what integer the COM side sees.
    /// </summary>
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.enumColors")]
    [Guid("B434C5D6-042E-4C99-A755-71D83EF78742")]
    public enum enumColors
    {
        /// <summary>
        /// Indices run from 0 to 142 with no gaps, so colorMAX at 143 equals the number of color
        /// slots and colorILG at -1 lies outside them; a loop from 0 to colorMAX - 1 also visits
        /// colorDeprecated13.
        /// </summary>
        colorILG = -1,
        colorTickerTradeAboveAsk = 0,
        colorTickerTradeFormT = 1,
        colorTickerTradeAtAsk = 2,
        colorTickerTradeAtBid = 3,
        colorTickerTradeBelowBid = 4,
        colorTickerTradeFavorBuy = 5,
        colorTickerTradeFavorSell = 6,
        colorBuyOrder = 7,
        colorL2EcnText = 8,
        colorDowntick = 9,
        colorOpenEven = 10,
        colorOpenBkgnd = 11,
        colorOpenGridText = 12,
        colorDeprecated13 = 13,
        colorL2Text = 14,
        colorOpenOdd = 15,
        colorSellOrder = 16,
        colorShortSellOrder = 17,
        colorTickerBackground = 18,
        colorUptick = 19,
        colorTickerVolume = 20,
        colorOrderCxl = 21,
        colorOrderEntered = 22,
        colorOrderExecuted = 23,
        colorOrderLive = 24,
        colorOrderText = 25,
        colorOrderReject = 26,
        colorL2Row1 = 27,
        colorL2Row2 = 28,
        colorL2Row3 = 29,
        colorL2Row4 = 30,
        colorL2Row5 = 31,
        colorL2Row6 = 32,
        colorBookOdd = 33,
        colorBookEven = 34,
        colorBookBkgnd = 35,
        colorBookText = 36,
        colorPositionsOdd = 37,
        colorPositionsEven = 38,
        colorPositionsBkgnd = 39,
        colorPositionsText = 40,
        colorWatchOdd = 41,
        colorWatchEven = 42,
        colorWatchBkgnd = 43,
        colorWatchText = 44,
        colorAlertsNormal = 45,
        colorAlertsCritical = 46,
        colorAlertsText = 47,
        colorAlertsOdd = 48,
        colorAlertsEven = 49,
        colorAlertsBkgnd = 50,
        colorOpenGrid = 51,
        colorBookGrid = 52,
        colorPositionsGrid = 53,
        colorWatchGrid = 54,
        colorAlertsGrid = 55,
        colorTradeFlowBuy = 56,
        colorTradeFlowSell = 57,
        colorBuyButton = 58,
        colorSellButton = 59,
        colorCancelButton = 60,
        colorOptChainOdd = 61,
        colorOptChainEven = 62,
        colorOptChainBkgnd = 63,
        colorOptChainText = 64,
        colorSubmitButton = 65,
        colorStatusPositive = 66,
        colorStatusNegative = 67,
        colorL2MonitoredMMID = 68,
        colorL2MonitoredPrice = 69,
        colorBasketOdd = 70,
        colorBasketEven = 71,
        colorBasketBkgnd = 72,
        colorBasketText = 73,
        colorOrderAccepted = 74,
        colorFXSymbol = 75,
        colorFXBidAsk = 76,
        colorFXHandle = 77,
        colorFXPips = 78,
        colorFXCell = 79,
        colorFXSMNarrow = 80,
        colorFXSMMedium = 81,
        colorFXSMOther = 82,
        colorFXBackground = 83,
        colorFXPosition = 84,
        colorBasketGrid = 85,
        colorMatOdd = 86,
        colorMatEven = 87,
        colorMatText = 88,
        colorMatBkgnd = 89,
        colorMatGrid = 90,
        colorMatInactive = 91,
        colorMatError = 92,
        colorBasketInactive = 93,
        colorMatRootText = 94,
        colorMatGroupText = 95,
        colorMatRootBkgnd = 96,
        colorMatGroupBkgnd = 97,
        colorFXSMWide = 98,
        colorTickerBid = 99,
        colorTickerAsk = 100,
        colorTickerTimestamp = 101,
        colorTickerTradeIrg = 102,
        colorDOMTier1 = 103,
        colorDOMTier2 = 104,
        colorDOMTier3 = 105,
        colorDOMTier4 = 106,
        colorDOMTier5 = 107,
        colorDOMText = 108,
        colorDOMHighLight = 109,
        colorDOMBid = 110,
        colorDOMBidText = 111,
        colorDOMBidOrder = 112,
        colorDOMBidOrderText = 113,
        colorDOMAsk = 114,
        colorDOMAskText = 115,
        colorDOMAskOrder = 116,
        colorDOMAskOrderText = 117,
        colorDOMVPBk = 118,
        colorDOMVPBars = 119,
        colorDOMVPText = 120,
        colorDOMOpenOrder = 121,
        colorDOMOpenOrderText = 122,
        colorFXSpreadBarText = 123,
        colorDOMPosition = 124,
        colorDOMPositionText = 125,
        colorDOMBackground = 126,
        colorDOMBackgroundText = 127,
        colorDOMTier6 = 128,
        colorDOMTier7 = 129,
        colorDOMOpenOrderAsk = 130,
        colorDOMOpenOrderAskText = 131,
        colorDOMPositionShort = 132,
        colorDOMPositionShortText = 133,
        colorDOMPositionProfit = 134,
        colorDOMPositionLoss = 135,
        colorOrderPendCxl = 136,
        colorDOMBidSize = 137,
        colorDOMBidSizeText = 138,
        colorDOMAskSize = 139,
        colorDOMAskSizeText = 140,
        colorDOMBidClose = 141,
        colorDOMAskClose = 142,
        colorMAX = 143
    }

    [Guid("D2515CFE-4210-492F-BFBE-C5BB20F65FD2")]
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.enumPrefsPage")]
    public enum enumPrefsPage
    {
        /// <summary>
        /// prefsGeneral through prefsMat carry the same numbers, 0 to 13, as the wrapper's
        /// PreferencePageValues; prefsDOM and prefsSpeedOE extend the list to 15, which makes
        /// prefsMAX 16.
        /// </summary>
        prefsILG = -1,
        prefsGeneral = 0,
        prefsL2 = 1,
        prefsOrderEntry = 2,
        prefsOpenOrders = 3,
        prefsOrderBook = 4,
        prefsPositions = 5,
        prefsWatchlist = 6,
        prefsAlerts = 7,
        prefsOptChain = 8,
        prefsHotKeys = 9,
        prefsSounds = 10,
        prefsBasket = 11,
        prefsForex = 12,
        prefsMat = 13,
        prefsDOM = 14,
        prefsSpeedOE = 15,
        prefsMAX = 16
    }

    [Guid("8F6EA0D3-79AF-4513-AA8D-98150D4EC7BD")]
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.enumSecurityType")]
    public enum enumSecurityType
    {
        /// <summary>
        /// stEquity through stMAX match SecurityTypeValues member for member, 0 to 4, so a cast
        /// between the two keeps its meaning.
        /// </summary>
        stILG = -1,
        stEquity = 0,
        stFuture = 1,
        stOption = 2,
        stForex = 3,
        stMAX = 4
    }

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.enumServerIndex")]
    public enum enumServerIndex
    {
        /// <summary>
        /// siQuotes through siMAX hold 0 to 3, the same numbers as ServerIndexValues; this is the
        /// type OnHealthUpdate passes as its index.
        /// </summary>
        siILG = -1,
        siQuotes = 0,
        siPerms = 1,
        siOrders = 2,
        siMAX = 3
    }
    /// <summary>
    /// The alert arrives as a COM interface pointer wrapped in a runtime callable wrapper; a
    /// handler that stores it keeps the underlying COM object alive until the wrapper is released.
    /// </summary>
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaComMgrEvents_OnAlertAddedEventHandler")]
    public delegate void IMiroliaComMgrEvents_OnAlertAddedEventHandler([MarshalAs(UnmanagedType.Interface), In] MiroliaAlert pAlert);

    /// <summary>
    /// OnAlertsRefresh, like OnCriticalShutdown, OnLogonSucceed and OnPrefsChanged, carries no
    /// arguments, so its handler learns only that the event fired and must read any state it needs
    /// elsewhere.
    /// </summary>
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaComMgrEvents_OnAlertsRefreshEventHandler")]
    public delegate void IMiroliaComMgrEvents_OnAlertsRefreshEventHandler();

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaComMgrEvents_OnCriticalShutdownEventHandler")]
    public delegate void IMiroliaComMgrEvents_OnCriticalShutdownEventHandler();

    /// <summary>
    /// The index tells which server, quotes, perms or orders, the state belongs to; only index is
    /// marked In, but a by-value enum is passed in by default, so both arguments travel the same
    /// way.
    /// </summary>
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaComMgrEvents_OnHealthUpdateEventHandler")]
    public delegate void IMiroliaComMgrEvents_OnHealthUpdateEventHandler([In] enumServerIndex index, enumConnectionState state);

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaComMgrEvents_OnLogonSucceedEventHandler")]
    public delegate void IMiroliaComMgrEvents_OnLogonSucceedEventHandler();

    /// <summary>
    /// Both names arrive as BSTRs converted to .NET strings; the new name lacks an explicit In
    /// attribute, yet a by-value string is marshaled in by default, so a handler's changes to
    /// either reach no caller. The chart, FX board and watchlist rename handlers use the same pair.
    /// </summary>
    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaPrefsEvents_OnBasketRenamedEventHandler")]
    public delegate void IMiroliaPrefsEvents_OnBasketRenamedEventHandler([MarshalAs(UnmanagedType.BStr), In] string bstrOldName, [MarshalAs(UnmanagedType.BStr)] string bstrNewName);

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaPrefsEvents_OnChartRenamedEventHandler")]
    public delegate void IMiroliaPrefsEvents_OnChartRenamedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrOldName, [MarshalAs(UnmanagedType.BStr)] string bstrNewName);

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaPrefsEvents_OnFXBoardRenamedEventHandler")]
    public delegate void IMiroliaPrefsEvents_OnFXBoardRenamedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrOldName, [MarshalAs(UnmanagedType.BStr)] string bstrNewName);

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaPrefsEvents_OnPrefsChangedEventHandler")]
    public delegate void IMiroliaPrefsEvents_OnPrefsChangedEventHandler();

    [TypeIdentifier("571a08cb-c4aa-4c57-812f-d6caf7140924", "MBTCOMLib.IMiroliaPrefsEvents_OnWatchlistRenamedEventHandler")]
    public delegate void IMiroliaPrefsEvents_OnWatchlistRenamedEventHandler([MarshalAs(UnmanagedType.BStr), In] string bstrOldName, [MarshalAs(UnmanagedType.BStr)] string bstrNewName);
}
