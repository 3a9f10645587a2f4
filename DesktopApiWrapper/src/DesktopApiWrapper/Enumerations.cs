/*
 * Plain enumerations give the wrapper its own names for grids, fonts, preference pages, security
 * types, servers, order parameters, option strategies and message groups, with no behaviour of
 * their own. The index-style enums share one shape: ILG is -1, real entries count up from 0, and a
 * closing MAX equals the number of real entries, so a loop can run from 0 to MAX - 1. The
 * order-parameter enums instead hold fixed five-digit codes with gaps, which cannot serve as
 * indexes.
 */
using System;
using System.ComponentModel;

namespace DesktopApiWrapper
{
    /// <summary>
    /// No member is 0, so default(GroupType), as in an unassigned field, holds 0, which has no name
    /// here.
    /// </summary>
    public enum GroupType
    {
        OTA = 1,
        OCA = 2
    }
    /// <summary>
    /// Each member after None owns one distinct bit, from 2^0 to 2^22, so members combine with |:
    /// HealthUpdate | Alerts | Logon is 1 + 2 + 8 = 11. All is 2^23 - 1 = 8388607, the OR of every
    /// named bit, and HasFlag(None) is always true because None is 0.
    /// </summary>
    [Flags]
    public enum MessageNames
    {
        None = 0,
        HealthUpdate = 1,
        Alerts = 2,
        CriticalShutdown = 4,
        Logon = 8,
        Accounts = 16,
        Acknowledge = 32,
        BalanceUpdate = 64,
        Cancel = 128,
        Close = 256,
        Connected = 512,
        Execute = 1024,
        HistoryAdded = 2048,
        JournalSubmit = 4096,
        Positions = 8192,
        Remove = 16384,
        Replace = 32768,
        Submit = 65536,
        Baskets = 131072,
        Charts = 262144,
        FXBoards = 524288,
        PrefsChanged = 1048576,
        Watchlists = 2097152,
        Misc = 4194304,
        All = 8388607
    }
    public enum GridColumnOptions
    {
        /// <summary>
        /// Members without a value follow the previous one by 1, so MATColumns4 is 11 and MAX is
        /// 12, the count of real column sets; default(GridColumnOptions) is 0, WatchColumns, not
        /// ILG.
        /// </summary>
        ILG = -1,
        WatchColumns = 0,
        Level2Columns,
        OrderBookColumns,
        OpenOrderColumns,
        PositionsColumns,
        AlertsColumns,
        OptionChainColumns,
        BasketColumns,
        MATColumns1,
        MATColumns2,
        MATColumns3,
        MATColumns4,
        MAX

    }
    public enum FontIndexValues
    {
        ILG = -1,
        L2BidAsk = 0,
        Ticker,
        Watchlist,
        OpenOrders,
        Orderbook,
        Alerts,
        Positions,
        OptChain,
        Basket,
        FXSymbol,
        FXBidAsk,
        FXHandle,
        FXPips,
        FXPosition,
        Mat,
        MAX
    }
    public enum PreferencePageValues
    {
        ILG = -1,
        General = 0,
        L2,
        OrderEntry,
        OpenOrders,
        OrderBook,
        Positions,
        Watchlist,
        Alerts,
        OptChain,
        HotKeys,
        Sounds,
        Basket,
        Forex,
        Mat,
        MAX
    }

    public enum SecurityTypeValues
    {
        ILG = -1,
        Equity = 0,
        Future,
        Option,
        Forex,
        MAX
    }
    public enum ServerIndexValues
    {
        ILG = -1,
        Quotes = 0,
        Perms,
        Orders,
        MAX
    }
    public enum StopMethodValues
    {
        ILG = -1,
        FirstTouch = 0,
        TradeThrough,
        MAX
    }
    public enum LinkOptionsEnum
    {
        [Description("Symbol")]
        Symbol = 0,
        [Description("Interval")]
        Interval = 1,
        [Description("Trade Style")]
        TradeStyle = 2,
        [Description("Account")]
        Account = 3,
    }

    /// <summary>
    /// These are fixed codes listed by name, not by number, with gaps such as 10034 to 10037, so
    /// they cannot be counted through or used as indexes; none repeats a code in TimeInForceValues,
    /// VolumeTypes or OptionOpenCloseValues.
    /// </summary>
    public enum OrderTypeValues
    {
        Discretionary = 10043,
        Limit = 10030,
        LimitClose = 10057,
        LimitOpen = 10056,
        LimitStopMarket = 10064,
        LimitTrail = 10054,
        LimitTTO = 10050,
        Market = 10031,
        MarketClose = 10039,
        MarketOpen = 10038,
        MarketStop = 10069,
        MarketTrail = 10055,
        MarketTTO = 10051,
        Pegged = 10062,
        Reserve = 10040,
        ReserveDiscretionary = 10044,
        ReservePegged = 10066,
        ReserveTTO = 10052,
        StopLimitPlusStop = 10072,
        StopLimitPlusTrail = 10068,
        StopLimitTTO = 10067,
        StopLimit = 10033,
        StopMarket = 10032,
        StopTrail = 10065,
        StopTTO = 10053,
        TrailingStop = 10034,
        TTOOrder = 10037,
        VWAP = 10063,
    }
    public enum TimeZoneValues
    {
        Eastern = 0,
        Local
    }
    public enum TimeInForceValues
    {
        Day = 10011,
        DayPlus = 10009,
        GTC = 10008,
        IOC = 10010,
    }
    public enum VolumeTypes
    {
        Normal = 10042,
        Part = 10046,
    }
    /// <summary>
    /// ValueNormal has the same code, 10042, as VolumeTypes.Normal, so a cast between the two keeps
    /// that value.
    /// </summary>
    public enum VolType
    {
        None = 0,

        ValueNormal = 10042
    }

    public enum OptionOpenCloseValues
    {
        Open = 10070,
        Close = 10071
    }

    /// <summary>
    /// Codes run without gaps from 0 to 30, and Unknown is 27, inside that range, so values above
    /// it still name strategies.
    /// </summary>
    public enum OptionStrategyCodeValues
    {
        None = 0,
        CoveredCall = 1,
        CoveredPut = 2,
        ProtectiveCall = 3,
        ProtectivePut = 4,
        LongStraddle = 5,
        Collar = 6,
        CSEP = 7,
        DebitCallSpread = 8,
        DebitPutSpread = 9,
        CreditCallSpread = 10,
        CreditPutSpread = 11,
        LongCallButterfly = 12,
        LongPutButterfly = 13,
        LongCallCondor = 14,
        LongPutCondor = 15,
        LongIronButterfly = 16,
        LongIronCondor = 17,
        ShortIronButterfly = 18,
        ShortIronCondor = 19,
        LongBoxSpread = 20,
        ShortBoxSpread = 21,
        ShortStraddle = 22,
        ShortCallButterfly = 23,
        ShortPutButterfly = 24,
        ShortCallCondor = 25,
        ShortPutCondor = 26,
        Unknown = 27,
        ForwardConversion = 28,
        ReverseConversion = 29,
        ShortStraddleLev3 = 30
    };
}
