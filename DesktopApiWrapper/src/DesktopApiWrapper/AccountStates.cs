using System;
using System.Runtime;

namespace DesktopApiWrapper 
{
	/**
	 * \enum AccountStates 
	 * MiroliaAccount States
	 */
	public enum AccountStates : int
	{
		/// <summary>
		/// Later members number upward from zero: Loading 1, Reloading 2, Loaded 3, Unavailable 4.
		/// </summary>
		Unloaded		=	0,
		Loading,
		Reloading,
		Loaded,
		Unavailable
	};

	/**
	 * \enum AlertCategories 
	 * Private Alert categories.
	 */
	public enum AlertCategories : int
	{
		/// <summary>
		/// Members are deliberately numbered; serialized and compared values depend on them, so
		/// never renumber.
		/// </summary>
		Account			= 30010,	/**"Account"*/
		Internal		= 30014,	/**"Internal"*/
		Logoff			= 30013,	/**"Logoff"*/
		OrderServer		= 30012,	/**"OrderServer"*/
		User			= 30011,	/**"User"*/
		System			= 1,
		Marketing		= 2,
		Release			= 3
	};

	/**
	 * \enum AlertSeverities 
	 * Private alert severities.
	 */
	public enum AlertSeverities : int
	{
		Critical = 30001,	/**"Critical"*/
		Normal = 30000,	/**"Normal"*/
		Reinstate = 30002,	/**"Reinstate"*/
		General = 30003,	/**"General"*/
		Update = 30004	/**"Update"*/
	};

	/**
	 * \enum ArrowStyleOptions 
	 * Arrow format options.
	 */
	public enum ArrowStyleOptions : int
	{
		Arrowhead,
		Chevron,
		Solid,
		Rounded,
		Trek,
		Triangle,
		Traditional
	};

	/// <summary>
	/// Bit flags; All is 0x0F, the union of the four single flags, so combining all of them equals
	/// All.
	/// </summary>
	[Flags]
	public enum BookShowFlagValues : int
	{
		LiveEnter=0x01, /**Live enter orders*/
		Executions=0x02, /**Executions*/
		Cancels=0x04, /**Cancels*/
		Rejects=0x08, /**Rejects*/
		All=0x0F /**All style*/
	};

	/**
	 * \enum BookViewOptionValues 
	 * Book View styles
	 */
	public enum BookViewOptionValues : int
	{
		Normal, /**Normal style*/
		LiveOnly, /**Live orders only*/
		LiveExecuted, /**Live and Executed*/
		Summary /**Summary style*/
	};

	/**
	 * \enum BuySellValues 
	 */
	public enum BuySellValues : int
	{
		/// <summary>
		/// Explicit codes match the client's raw values cast in OpenOrder, so changing them breaks
		/// those casts.
		/// </summary>
		Buy=10000,	/**"Buy"*/
		Sell=10001,	/**"Sell"*/
		SellShort=10002 /**"Sell Short"*/
	};

	public enum CapacityValues : int
	{
		Agency = 10020,	/**"Agency"*/
		Principal = 10021 /**"Principal"*/
	};

	/**
	 * \enum ChartOpenTypes 
	 * Chart opening methods.
	 */
	public enum ChartOpenTypes : int
	{
		ShowNewChart, /**Always show new chart*/
		ShowExistingChart, /**Uses current chart*/
		AlwaysShowNewChart, /**Always show chart*/
		ShowMiniChart /**Show mini Chart*/
	};

	/**
	 * \enum ColorIndexValues 
	 * Color indexes to map colors to grid elements.
	 */
	public enum ColorIndexValues : int
	{
		/// <summary>
		/// ILG is -1 so that it sits below every valid index starting at 0.
		/// </summary>
		ILG=	-1,
		/*	COLORROOT - root window*/
		TickerTradeAboveAsk=	0,
		TickerTradeFormT=	0 + 1,
		TickerTradeAtAsk=	0 + 2,
		TickerTradeAtBid=	0 + 3,
		TickerTradeBelowBid=	0 + 4,
		TickerTradeFavorBuy=	0 + 5,
		TickerTradeFavorSell=	0 + 6,
		BuyOrder=	0 + 7,
		L2EcnText=	0 + 8,
		Downtick=	0 + 9,
		OpenEven=	0 + 10,
		OpenBkgnd=	0 + 11,
		OpenGridText=	0 + 12,
		Deprecated13=	0 + 13,
		L2Text=	0 + 14,
		OpenOdd=	0 + 15,
		SellOrder=	0 + 16,
		ShortSellOrder=	0 + 17,
		TickerBackground=	0 + 18,
		Uptick=	0 + 19,
		TickerVolume=	0 + 20,
		OrderCxl=	0 + 21,
		OrderEntered=	0 + 22,
		OrderExecuted=	0 + 23,
		OrderLive=	0 + 24,
		OrderText=	0 + 25,
		OrderReject=	0 + 26,
		L2Row1=	0 + 27,
		L2Row2=	0 + 28,
		L2Row3=	0 + 29,
		L2Row4=	0 + 30,
		L2Row5=	0 + 31,
		L2Row6=	0 + 32,
		BookOdd=	0 + 33,
		BookEven=	0 + 34,
		BookBkgnd=	0 + 35,
		BookText=	0 + 36,
		PositionsOdd=	0 + 37,
		PositionsEven=	0 + 38,
		PositionsBkgnd=	0 + 39,
		PositionsText=	0 + 40,
		WatchOdd=	0 + 41,
		WatchEven=	0 + 42,
		WatchBkgnd=	0 + 43,
		WatchText=	0 + 44,
		AlertsNormal=	0 + 45,
		AlertsCritical=	0 + 46,
		AlertsText=	0 + 47,
		AlertsOdd=	0 + 48,
		AlertsEven=	0 + 49,
		AlertsBkgnd=	0 + 50,
		OpenGrid=	0 + 51, /*ReadOption=OpenOrders*/
		BookGrid=	0 + 52, /*ReadOption=BookOrders*/
		PositionsGrid=	0 + 53, /*ReadOption=Positions*/
		WatchGrid=	0 + 54, /*ReadOption=WatchList*/
		AlertsGrid=	0 + 55, /*ReadOption=Alerts*/
		TradeFlowBuy=	0 + 56,
		TradeFlowSell=	0 + 57,
		BuyButton=	0 + 58,
		SellButton=	0 + 59,
		CancelButton=	0 + 60,
		OptChainOdd=	0 + 61,
		OptChainEven=	0 + 62,
		OptChainBkgnd=	0 + 63,
		OptChainText=	0 + 64,
		SubmitButton=	0 + 65,
		StatusPositive=	0 + 66,/*ReadOption=Indicator Status Positive*/
		StatusNegative=	0 + 67,/*ReadOption=Indicator Status Negative*/
		L2MonitoredMMID=	0 + 68, /*ReadOption=L2 Monitored ECN*/
		L2MonitoredPrice=	0 + 69,	/*ReadOption=L2 Monitored Price*/
		BasketOdd=	0 + 70,
		BasketEven=	0 + 71,
		BasketBkgnd=	0 + 72,
		BasketText=	0 + 73,
		OrderAccepted=	0 + 74,
		FXSymbol=	0 + 75,
		FXBidAsk=	0 + 76,
		FXHandle=	0 + 77,
		FXPips=	0 + 78,
		FXCell=	0 + 79,
		FXSMNarrow=	0 + 80,
		FXSMMedium=	0 + 81,
		FXSMOther=	0 + 82,
		FXBackground=	0 + 83,
		FXPosition=	0 + 84,
		BasketGrid=	0 + 85,
		MatOdd=	0 + 86,
		MatEven=	0 + 87,
		MatText=	0 + 88,
		MatBkgnd=	0 + 89,
		MatGrid=	0 + 90,
		MatInactive=	0 + 91,
		MatError=	0 + 92,
		BasketInactive=	0 + 93,
		MatRootText=	0 + 94,
		MatGroupText=	0 + 95,
		MatRootBkgnd=	0 + 96,
		MatGroupBkgnd=	0 + 97,
		FXSMWide=	0 + 98,
		TickerBid=	0 + 99,
		TickerAsk=	0 + 100,
		TickerTimestamp=	0 + 101,
		TickerTradeIrg=	0 + 102,
		/// <summary>
		/// MAX is one past the last index, 103, usable as a count of the valid indexes 0 through
		/// 102.
		/// </summary>
		MAX=	0 + 103
	};


	/**
	 * \enum ConditionalOrderTypes 
	 * Type of Conditional Order 
	 */
	public enum ConditionalOrderTypes : int
	{
		ValueTargetStrategyGTEO = 10110,
		ValueTargetStrategyLTEQ = 10111
	};

	/**
	 * \enum ConnectionStateValues 
	 * Connection States
	 */
	public enum ConnectionStateValues : int
	{
		/// <summary>
		/// ILG is -1, so Disconnected takes 0 and the rest count up to MAX 6.
		/// </summary>
		ILG=-1,
		Disconnected,
		Connecting,
		Connected,
		LoggingIn,
		LoggedIn,
		Indeterminate,
		MAX
	};
	
	/**
	 * \enum ControlIdValues 
	 * Control Identification values
	 */
	public enum ControlIdValues : int
	{
		WatchControl=6000,
		PositionsControl=6001,
		LevelTwoControl=6002,
		OrderEntryControl=6003,
		AlertsControl=6004,
		OpenOrdersControl=6005,
		OrderBookControl=6006,
		OptionChainControl=6007,
		AccountBalancesControl=6008,
		QuickQuoteControl=6009,
		BasketControl=6010,
		ForexControl=6011,
		MATControl=6012,
		ChartControl=6013,
		OptionStrategisControl=6014
	};

	/**
	 * \enum CustomerTypeValues 
	 * Customer type values
	 */
	public enum CustomerTypeValues : int
	{
		Retail = 30021,
		Demo = 30022
	};

	/**
	 * \enum ECNViewFlags 
	 * Flags to determine which ECN columns to view
	 */
	[Flags]
	public enum ECNViewFlags : int
	{
		/// <summary>
		/// Single-bit flags meant to be combined with OR to pick several columns.
		/// </summary>
		MPID=0x001,
		INETBook=0x0002,
		NYOB=0x0004,
		ArcaBook=0x0008,
		ECN=0x0010,
		IncaBook=0x0020
	};
}
