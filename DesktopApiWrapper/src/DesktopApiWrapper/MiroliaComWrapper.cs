using System;
using System.Collections.Generic;
using System.Security;

using MBTCOMLib;
using QuickRest;

namespace DesktopApiWrapper
{
	/// <summary>
	/// This is the wrapper class for communicating via the Desktop API with MB Trader.
	/// BEWARE: This class is exported to COM, so any changes here will need to be reflected in the
	/// MiroliaComWrapper.idl file.
	/// </summary>
	public class MiroliaComWrapper
	{
		#region Class primary members
		/// <summary>
		/// This is the fixed Communication Manager HostId for the client application.
		/// </summary>
		private const int HostId = 5555;
		
		/// <summary>
		/// Operations for communication with MB Trader.
		/// </summary>
		private CommunicationManager m_ComManager;
		
		/// <summary>
		/// Wrapper class for the OrderClient wrapper.
		/// </summary>
		private OrderClient m_OrderClient;
		
		/// <summary>
		/// This is the server for receiving the events through COM.
		/// </summary>
		private ProtoBufEventServer m_EventServer;
		
		/// <summary>
		/// Wrapper class for the Preferences wrapper.
		/// </summary>
		private Preferences m_Preferences;
		
		/// <summary>
		/// Activates or deactivates the connection to the MB Trader Desktop.
		/// </summary>
		public bool Active
		{
			// The connection counts as active exactly when the communication manager exists; every
			// other member reads this to decide whether the wrappers are live.
			get { return m_ComManager != null; }
			set
			{
				// Setting the current value again does nothing, so repeated activation never
				// creates a second manager or doubles the event handlers, and repeated
				// deactivation never disposes twice.
				if (value != Active)
				{
					if (value)
					{
						// The order client and preferences are both built on this manager, so it
						// must exist before them.
						m_ComManager = new CommunicationManager(new MiroliaComMgr());
						m_OrderClient = new OrderClient(m_ComManager);
						m_Preferences = new Preferences(m_ComManager);
						
						// Hook it up to the event handlers
						m_ComManager.HealthUpdate += OnHealthUpdate;
						// Every handler attached here has a matching detach in the deactivation
						// branch below; a handler added in one list but not the other either stays
						// attached to a disposed object or never gets attached.
						m_ComManager.AlertAdded += OnAlertAdded;
						m_ComManager.AlertsRefresh += OnAlertsRefresh;
						m_ComManager.CriticalShutdown += OnCriticalShutdown;
						m_ComManager.LogonDeny += OnLogonDeny;
						m_ComManager.LogonSucceed += OnLogonSucceed;

						m_OrderClient.AccountLoaded += OnAccountLoaded;
						m_OrderClient.AccountLoading += OnAccountLoading;
						m_OrderClient.AccountUnavailable += OnAccountUnavailable;
						m_OrderClient.AccountsListBuilt += OnAccountsListBuilt;
						m_OrderClient.Acknowledge += OnAcknowledge;
						m_OrderClient.BalanceUpdate += OnBalanceUpdate;
						m_OrderClient.CancelPlaced += OnCancelPlaced;
						m_OrderClient.CancelRejected += OnCancelRejected;
						m_OrderClient.ClientLogonSucceed += OnClientLogonSucceed;
						m_OrderClient.Close += OnClose;
						m_OrderClient.Connected += OnConnected;
						m_OrderClient.DefaultAccountChanged += OnDefaultAccountChanged;
						m_OrderClient.Execute += OnExecute;
						m_OrderClient.HistoryAdded += OnHistoryAdded;
						m_OrderClient.JournalSubmit += OnJournalSubmit;
						m_OrderClient.PositionAdded += OnPositionAdded;
						m_OrderClient.PositionStrategyGroupAdded += OnPositionStrategyGroupAdded;
						m_OrderClient.PositionStrategyGroupRemoved += OnPositionStrategyGroupRemoved;
						m_OrderClient.PositionStrategyGroupUpdated += OnPositionStrategyGroupUpdated;
						m_OrderClient.PositionUpdated += OnPositionUpdated;
						m_OrderClient.Remove += OnRemove;
						m_OrderClient.ReplacePlaced += OnReplacePlaced;
						m_OrderClient.ReplaceRejected += OnReplaceRejected;
						m_OrderClient.Submit += OnSubmit;
						
						m_Preferences.BasketAdded += OnBasketAdded;
						m_Preferences.BasketRemoved += OnBasketRemoved;
						m_Preferences.BasketRenamed += OnBasketRenamed;
						m_Preferences.ChartAdded += OnChartAdded;
						m_Preferences.ChartRemoved += OnChartRemoved;
						m_Preferences.ChartRenamed += OnChartRenamed;
						m_Preferences.FXBoardAdded += OnFXBoardAdded;
						m_Preferences.FXBoardRemoved += OnFXBoardRemoved;
						m_Preferences.FXBoardRenamed += OnFXBoardRenamed;
						m_Preferences.PrefsChanged += OnPrefsChanged;
						m_Preferences.WatchlistAdded += OnWatchlistAdded;
						m_Preferences.WatchlistRemoved += OnWatchlistRemoved;
						m_Preferences.WatchlistRenamed += OnWatchlistRenamed;
					}
					else
					{
						// Handlers are detached before anything is disposed, so no desktop
						// callback arriving during teardown reaches this wrapper through a
						// half-released object.
						m_Preferences.BasketAdded -= OnBasketAdded;
						m_Preferences.BasketRemoved -= OnBasketRemoved;
						m_Preferences.BasketRenamed -= OnBasketRenamed;
						m_Preferences.ChartAdded -= OnChartAdded;
						m_Preferences.ChartRemoved -= OnChartRemoved;
						m_Preferences.ChartRenamed -= OnChartRenamed;
						m_Preferences.FXBoardAdded -= OnFXBoardAdded;
						m_Preferences.FXBoardRemoved -= OnFXBoardRemoved;
						m_Preferences.FXBoardRenamed -= OnFXBoardRenamed;
						m_Preferences.PrefsChanged -= OnPrefsChanged;
						m_Preferences.WatchlistAdded -= OnWatchlistAdded;
						m_Preferences.WatchlistRemoved -= OnWatchlistRemoved;
						m_Preferences.WatchlistRenamed -= OnWatchlistRenamed;
						
						// The detach order mirrors the attach order in reverse: preferences, then
						// order client, then the manager they were built on.
						m_OrderClient.AccountLoaded -= OnAccountLoaded;
						m_OrderClient.AccountLoading -= OnAccountLoading;
						m_OrderClient.AccountUnavailable -= OnAccountUnavailable;
						m_OrderClient.AccountsListBuilt -= OnAccountsListBuilt;
						m_OrderClient.BalanceUpdate -= OnBalanceUpdate;
						m_OrderClient.Acknowledge -= OnAcknowledge;
						m_OrderClient.CancelPlaced -= OnCancelPlaced;
						m_OrderClient.CancelRejected -= OnCancelRejected;
						m_OrderClient.ClientLogonSucceed -= OnClientLogonSucceed;
						m_OrderClient.Close -= OnClose;
						m_OrderClient.Connected -= OnConnected;
						m_OrderClient.DefaultAccountChanged -= OnDefaultAccountChanged;
						m_OrderClient.Execute -= OnExecute;
						m_OrderClient.HistoryAdded -= OnHistoryAdded;
						m_OrderClient.JournalSubmit -= OnJournalSubmit;
						m_OrderClient.PositionAdded -= OnPositionAdded;
						m_OrderClient.PositionStrategyGroupAdded -= OnPositionStrategyGroupAdded;
						m_OrderClient.PositionStrategyGroupRemoved -= OnPositionStrategyGroupRemoved;
						m_OrderClient.PositionStrategyGroupUpdated -= OnPositionStrategyGroupUpdated;
						m_OrderClient.PositionUpdated -= OnPositionUpdated;
						m_OrderClient.Remove -= OnRemove;
						m_OrderClient.ReplacePlaced -= OnReplacePlaced;
						m_OrderClient.ReplaceRejected -= OnReplaceRejected;
						m_OrderClient.Submit -= OnSubmit;

						m_ComManager.HealthUpdate -= OnHealthUpdate;
						m_ComManager.AlertAdded -= OnAlertAdded;
						m_ComManager.AlertsRefresh -= OnAlertsRefresh;
						m_ComManager.CriticalShutdown -= OnCriticalShutdown;
						m_ComManager.LogonDeny -= OnLogonDeny;
						m_ComManager.LogonSucceed -= OnLogonSucceed;
						
						// Clean up
						m_Preferences.Dispose();
						// Clearing the fields is what makes Active read false again, and it also
						// makes every member that reads these fields fail with
						// NullReferenceException until the connection is reactivated.
						m_Preferences = null;
						
						m_OrderClient.Dispose();
						m_OrderClient = null;
						
						// The manager is disposed last because the preferences and order client
						// were created from it.
						m_ComManager.Dispose();
						m_ComManager = null;
					}
				}
			}
		}

		/// <summary>
		/// Raise an event with the given message.
		/// </summary>
		/// <param name="eventMessage">Message to be encoded and sent.</param>
		private void RaiseEvent(EventMessage eventMessage)
		{
			// Messages are dropped while Events has not yet started a server, so desktop events
			// that arrive before then only reach the in-process subscribers.
			if ((null != eventMessage) && (null != m_EventServer))
			{
				// Desktop callbacks can arrive on different threads; locking on the server
				// instance makes enqueues from concurrent callbacks run one at a time.
				lock (m_EventServer)
				{
					m_EventServer.EnqueueMessage(eventMessage);
				}
			}
		}
		#endregion [Class primary members]

		#region Events
		/// <summary>
		/// These public members are delegate fields rather than events, so assigning one with =
		/// replaces every earlier subscriber instead of adding another.
		/// </summary>
		public EventHandler<AlertEventArgs> AlertAddedEvent;

		/// <summary>
		/// Each handler below follows the same pattern: it queues a named message for socket
		/// clients first, then raises the matching public delegate field for in-process
		/// subscribers. The string name given to the message is what socket clients see, so it must
		/// match the name they filter on.
		/// </summary>
		void OnAlertAdded(object sender, AlertEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new AlertEventMessage("AlertAdded", args));

			// Raise the standard event
			EventManager.Raise(AlertAddedEvent, this, args);
		}

		public EventHandler<EventArgs> AlertsRefresh;

		void OnAlertsRefresh(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("AlertsRefresh"));
			
			// Raise the standard event
			EventManager.Raise(AlertsRefresh, this, args);
		}
		
		public EventHandler<EventArgs> CriticalShutdown;

		void OnCriticalShutdown(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("CriticalShutdown"));
			
			// Raise the standard event
			EventManager.Raise(CriticalShutdown, this, args);
		}
		
		public EventHandler<HealthUpdateEventArgs> HealthUpdate;

		void OnHealthUpdate(object sender, HealthUpdateEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new HealthUpdateEventMessage("HealthUpdate", args));
			
			// Raise the standard event
			EventManager.Raise(HealthUpdate, this, args);
		}
		
		public EventHandler<StringEventArgs> LogonDeny;

		void OnLogonDeny(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("LogonDeny", args));
			
			// Raise the standard event
			EventManager.Raise(LogonDeny, this, args);
		}
		
		public EventHandler<EventArgs> LogonSucceed;

		void OnLogonSucceed(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("LogonSucceed"));
			
			// Raise the standard event
			EventManager.Raise(LogonSucceed, this, args);
		}
		
		public EventHandler<EventArgs> AccountsListBuilt;

		void OnAccountsListBuilt(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("AccountsListBuilt"));
			
			// Raise the standard event
			EventManager.Raise(AccountsListBuilt, this, args);
		}
		
		public EventHandler<AccountEventArgs> AccountLoaded;

		void OnAccountLoaded(object sender, AccountEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new AccountEventMessage("AccountLoaded", args));
			
			// Raise the standard event
			EventManager.Raise(AccountLoaded, this, args);
		}

		public EventHandler<AccountEventArgs> AccountLoading;

		void OnAccountLoading(object sender, AccountEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new AccountEventMessage("AccountLoading", args));
			
			// Raise the standard event
			EventManager.Raise(AccountLoading, this, args);
		}

		public EventHandler<AccountEventArgs> AccountUnavailable;

		void OnAccountUnavailable(object sender, AccountEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new AccountEventMessage("AccountUnavailable", args));
			
			// Raise the standard event
			EventManager.Raise(AccountUnavailable, this, args);
		}

		public EventHandler<AccountEventArgs> BalanceUpdate;

		void OnBalanceUpdate(object sender, AccountEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new AccountEventMessage("BalanceUpdate", args));
			
			// Raise the standard event
			EventManager.Raise(BalanceUpdate, this, args);
		}

		public EventHandler<AccountEventArgs> DefaultAccountChanged;

		void OnDefaultAccountChanged(object sender, AccountEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new AccountEventMessage("DefaultAccountChanged", args));
			
			// Raise the standard event
			EventManager.Raise(DefaultAccountChanged, this, args);
		}

		public EventHandler<OrderEventArgs> Acknowledge;

		void OnAcknowledge(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("Acknowledge", args));
			
			// Raise the standard event
			EventManager.Raise(Acknowledge, this, args);
		}
		
		public EventHandler<OrderEventArgs> CancelPlaced;

		void OnCancelPlaced(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("CancelPlaced", args));
			
			// Raise the standard event
			EventManager.Raise(CancelPlaced, this, args);
		}
		
		public EventHandler<OrderEventArgs> CancelRejected;

		void OnCancelRejected(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("CancelRejected", args));
			
			// Raise the standard event
			EventManager.Raise(CancelRejected, this, args);
		}
		
		public EventHandler<OrderEventArgs> Execute;

		void OnExecute(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("Execute", args));
			
			// Raise the standard event
			EventManager.Raise(Execute, this, args);
		}
		
		public EventHandler<OrderEventArgs> Remove;

		void OnRemove(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("Remove", args));
			
			// Raise the standard event
			EventManager.Raise(Remove, this, args);
		}
		
		public EventHandler<OrderEventArgs> ReplacePlaced;

		void OnReplacePlaced(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("ReplacePlaced", args));
			
			// Raise the standard event
			EventManager.Raise(ReplacePlaced, this, args);
		}
		
		public EventHandler<OrderEventArgs> ReplaceRejected;

		void OnReplaceRejected(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("ReplaceRejected", args));
			
			// Raise the standard event
			EventManager.Raise(ReplaceRejected, this, args);
		}
		
		public EventHandler<OrderEventArgs> Submit;

		void OnSubmit(object sender, OrderEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderEventMessage("Submit", args));
			
			// Raise the standard event
			EventManager.Raise(Submit, this, args);
		}
		
		public EventHandler<ErrorCodeEventArgs> Close;

		void OnClose(object sender, ErrorCodeEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new ErrorCodeMessage("Close", args));
			
			// Raise the standard event
			EventManager.Raise(Close, this, args);
		}
		
		public EventHandler<EventArgs> Connected;

		void OnConnected(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("Connected"));
			
			// Raise the standard event
			EventManager.Raise(Connected, this, args);
		}
		
		public EventHandler<OrderHistoryEventArgs> HistoryAdded;

		void OnHistoryAdded(object sender, OrderHistoryEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new OrderHistoryEventMessage("HistoryAdded", args));
			
			// Raise the standard event
			EventManager.Raise(HistoryAdded, this, args);
		}
		
		public EventHandler<EventArgs> ClientLogonSucceed;

		void OnClientLogonSucceed(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("ClientLogonSucceed"));
			
			// Raise the standard event
			EventManager.Raise(ClientLogonSucceed, this, args);
		}

		public EventHandler<PositionEventArgs> PositionAdded;

		void OnPositionAdded(object sender, PositionEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new PositionEventMessage("PositionAdded", args));
			
			// Raise the standard event
			EventManager.Raise(PositionAdded, this, args);
		}

		public EventHandler<PositionEventArgs> PositionUpdated;

		void OnPositionUpdated(object sender, PositionEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new PositionEventMessage("PositionUpdated", args));

			// Raise the standard event
			EventManager.Raise(PositionUpdated, this, args);
		}
		
		public EventHandler<PositionStrategyGroupEventArgs> PositionStrategyGroupAdded;

		void OnPositionStrategyGroupAdded(object sender, PositionStrategyGroupEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new PositionStrategyGroupEventMessage("PositionStrategyGroupAdded", args));
			
			// Raise the standard event
			EventManager.Raise(PositionStrategyGroupAdded, this, args);
		}

		public EventHandler<PositionStrategyGroupEventArgs> PositionStrategyGroupRemoved;

		void OnPositionStrategyGroupRemoved(object sender, PositionStrategyGroupEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new PositionStrategyGroupEventMessage("PositionStrategyGroupRemoved", args));
			
			// Raise the standard event
			EventManager.Raise(PositionStrategyGroupRemoved, this, args);
		}

		public EventHandler<PositionStrategyGroupEventArgs> PositionStrategyGroupUpdated;

		void OnPositionStrategyGroupUpdated(object sender, PositionStrategyGroupEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new PositionStrategyGroupEventMessage("PositionStrategyGroupUpdated", args));
			
			// Raise the standard event
			EventManager.Raise(PositionStrategyGroupUpdated, this, args);
		}

		public EventHandler<MessageEventArgs> JournalSubmit;
		
		void OnJournalSubmit(object sender, MessageEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new MessageEventMessage("JournalSubmit", args));
			
			// Raise the standard event
			EventManager.Raise(JournalSubmit, this, args);
		}
		
		public EventHandler<StringEventArgs> BasketAdded;
		
		void OnBasketAdded(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("BasketAdded", args));
			
			// Raise the standard event
			EventManager.Raise(BasketAdded, this, args);
		}

		public EventHandler<StringEventArgs> BasketRemoved;
		
		void OnBasketRemoved(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("BasketRemoved", args));
			
			// Raise the standard event
			EventManager.Raise(BasketRemoved, this, args);
		}

		public EventHandler<StringEventArgs> ChartAdded;
		
		void OnChartAdded(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("ChartAdded", args));
			
			// Raise the standard event
			EventManager.Raise(ChartAdded, this, args);
		}

		public EventHandler<StringEventArgs> ChartRemoved;
		
		void OnChartRemoved(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("ChartRemoved", args));
			
			// Raise the standard event
			EventManager.Raise(ChartRemoved, this, args);
		}

		public EventHandler<StringEventArgs> FXBoardAdded;
		
		void OnFXBoardAdded(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("FXBoardAdded", args));
			
			// Raise the standard event
			EventManager.Raise(FXBoardAdded, this, args);
		}

		public EventHandler<StringEventArgs> FXBoardRemoved;
		
		void OnFXBoardRemoved(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("FXBoardRemoved", args));
			
			// Raise the standard event
			EventManager.Raise(FXBoardRemoved, this, args);
		}

		public EventHandler<StringEventArgs> WatchlistAdded;
		void OnWatchlistAdded(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("WatchlistAdded", args));
			
			// Raise the standard event
			EventManager.Raise(WatchlistAdded, this, args);
		}

		public EventHandler<StringEventArgs> WatchlistRemoved;
		
		void OnWatchlistRemoved(object sender, StringEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new StringEventMessage("WatchlistRemoved", args));
			
			// Raise the standard event
			EventManager.Raise(WatchlistRemoved, this, args);
		}

		public EventHandler<NameChangeEventArgs> BasketRenamed;
		
		void OnBasketRenamed(object sender, NameChangeEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new NameChangeEventMessage("BasketRenamed", args));
			
			// Raise the standard event
			EventManager.Raise(BasketRenamed, this, args);
		}

		public EventHandler<NameChangeEventArgs> ChartRenamed;
		
		void OnChartRenamed(object sender, NameChangeEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new NameChangeEventMessage("ChartRenamed", args));
			
			// Raise the standard event
			EventManager.Raise(ChartRenamed, this, args);
		}

		public EventHandler<NameChangeEventArgs> FXBoardRenamed;
		
		void OnFXBoardRenamed(object sender, NameChangeEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new NameChangeEventMessage("FXBoardRenamed", args));
			
			// Raise the standard event
			EventManager.Raise(FXBoardRenamed, this, args);
		}

		public EventHandler<NameChangeEventArgs> WatchlistRenamed;
		
		void OnWatchlistRenamed(object sender, NameChangeEventArgs args)
		{
			// Send out the event message
			RaiseEvent(new NameChangeEventMessage("WatchlistRenamed", args));
			
			// Raise the standard event
			EventManager.Raise(WatchlistRenamed, this, args);
		}

		public EventHandler<EventArgs> PrefsChanged;
		
		void OnPrefsChanged(object sender, EventArgs args)
		{
			// Send out the event message
			RaiseEvent(new EmptyEventMessage("PrefsChanged"));
			
			// Raise the standard event
			EventManager.Raise(PrefsChanged, this, args);
		}
		#endregion [Events]
		
		#region Methods
		/// <summary>
		/// Send the system command to MB to log the given user into the client.
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		public void DoLogin(string userName, string password)
		{
			// The fixed HostId is sent with every login, so all logins from this wrapper use the
			// same host slot.
			m_ComManager.DoLogin(HostId, userName, password);
		}
		
		/// <summary>
		/// Send the system command to MB to log the given user into the client.
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		public void DoLogin(string userName, SecureString password)
		{
			m_ComManager.DoLogin(HostId, userName, password);
		}
		
		/// <summary>
		/// Submit an order through the order client.
		/// </summary>
		/// <param name="identifier">Incrementing identifier, which the server passes back to the API
		/// for all successive calls (Replace and Cancel). </param>
		/// <param name="buySell">Buy or sell transaction</param>
		/// <param name="volume">Requested volume</param>
		/// <param name="symbol">For equity trading this is the stock symbol. For options, 
		/// it is the Side (1-2) + BaseSymbol(6) + ExpirationMonth (1-12) + ExpirationYear (00-99) +
		/// StrikePrice (01.00, 01.50, or 01000, 01500).</param>
		/// <param name="price">Price of limit orders.</param>
		/// <param name="stopPrice">Price of stop orders.</param>
		/// <param name="tif">Time In Force values as described in a set of constants.</param>
		/// <param name="capacity">A set of constants.</param>
		/// <param name="orderType">Typically Market or Limit order.</param>
		/// <param name="volType">Undisclosed or Disclosed volume order.</param>
		/// <param name="displayQuantity">Usually zero for full display. Can be less or equal to the Requested Volume field.</param>
		/// <param name="account">Account to use with this trade. Must not be null.</param>
		/// <param name="market">Preferred liquidity route. Can be blank or null.</param>
		/// <param name="priceOther">The minimum price (in case a Buy order, higher price); will not execute below that price.</param>
		/// <param name="priceOther2">The maximum price (in case a Buy order, lower price); will not execute above that price.</param>
		/// <param name="utcTimeExpire">An order can have an expiration date when it needs to be used with other tif constants.</param>
		/// <param name="expMonth">Options order parameter. Expiration month of the option.</param>		
		/// <param name="expYear">Options order parameter. Expiration year of the option.</param>
		/// <param name="strikePrice">Options order parameter. Strike price of the option.</param>
		/// <param name="conditionalSymbol">An order can have a conditional symbol.</param>
		/// <param name="conditionalOrderType">The type of conditional order.</param>
		/// <param name="conditionalPriceDesired">A price that a conditional order is based off from.</param>
		/// <param name="groupType">There are certain types of order groups and those are defined as constants.</param>
		/// <param name="groupId">An identifier on the order group.</param>
		/// <param name="manuallyPlaced">Specifies whether the order is coming from a client or an automated trader.</param>
		/// <param name="orderToken">A token that can be used for trader's internal tracking needs.</param>
		/// <param name="message">A message that can indicate trader's internal notes.</param>
		/// <returns>The order token of the order referenced here.</returns>
		public string SubmitOrder(
			int identifier,
			BuySellValues buySell,
			int volume,
			string symbol,
			decimal price, // Only require "Price" when the OrderType = Limit, Stop_Limit, or "Stop_Limit_On_Quote"
			decimal stopPrice, // Only require "stopPrice" when the OrderType = Stop, or Stop_Limit
			TimeInForceValues tif,
			CapacityValues capacity,
			OrderTypeValues orderType,
			VolType volType,
			int displayQuantity,
			Account account,
			string market, // TookLiquidityOption, can be blank
			decimal priceOther = 0,
			decimal priceOther2 = 0,
			DateTime? utcTimeExpire = null,
			int expMonth = 0, // Used with Options requests only.
			int expYear = 0, // Used with Options requests only.
			decimal strikePrice = 0, // Used with Options requests only.
			string conditionalSymbol = null, // This is for Switch orders
			ConditionalOrderTypes conditionalOrderType = ConditionalOrderTypes.ValueTargetStrategyGTEO,
			decimal conditionalPriceDesired = 0,
			GroupType groupType = GroupType.OTA,
			string groupId = null,
			bool manuallyPlaced = false,
			string orderToken = null,
			string message = null
			)
		{
			// Zero is accepted; only negative identifiers are rejected before anything reaches the
			// order client.
			if (identifier < 0)
			{
				throw new ArgumentOutOfRangeException("identifier", string.Format("The identifier '{0}' must be greater than or equal to zero.", identifier));
			}
			// An empty or all-whitespace symbol is rejected here as well as null, all with
			// ArgumentNullException naming the parameter.
			if (string.IsNullOrWhiteSpace(symbol))
			{
				throw new ArgumentNullException("symbol");
			}
			if (null == account)
			{
				throw new ArgumentNullException("account");
			}
			// Optional values the order client cannot take as null are replaced here: a missing
			// expiry becomes DateTime.MinValue, and a missing group id or order token becomes an
			// empty string. The message is passed through unchanged, including null.
			orderToken = OrderClient.SubmitOrder(
				identifier,
				buySell,
				volume,
				symbol,
				price,
				stopPrice,
				tif,
				capacity,
				orderType,
				volType,
				displayQuantity,
				account,
				market,
				priceOther,
				priceOther2,
				utcTimeExpire ?? DateTime.MinValue,
				expMonth,
				expYear,
				strikePrice,
				conditionalSymbol,
				conditionalOrderType,
				conditionalPriceDesired,
				groupType,
				groupId ?? string.Empty,
				manuallyPlaced,
				orderToken ?? string.Empty,
				message);
			// The caller gets the token returned by the order client, which replaces any token
			// that was passed in.
			return orderToken;
		}
		
		/// <summary>
		/// Send a Replace Order request to MB Trader
		/// </summary>
		/// <param name="identifier">Incrementing identifier, which the server passes back to the API
		/// for all successive calls (Replace and Cancel).</param>
		/// <param name="orderId">Replacing order's OrderID. Specifies the order to be replaced.</param>
		/// <param name="quantity">Requested Volume - The quantity that's being requested as the result
		/// of a Replace action.</param>
		/// <param name="displayQuantity">Usually zero for full display. Can be less or equal to the Requested Volume field.</param>
		/// <param name="orderType">Values: Market, Limit, Stop, Stop_Limit</param>
		/// <param name="tif">Order time to force - see the set of constants</param>
		/// <param name="price">Price of limit orders</param>
		/// <param name="stopPrice">Price of stop orders</param>
		/// <param name="priceOther">The minimum price (in case a Buy order, higher price); will not execute below that price.</param>
		/// <param name="priceOther2">The maximum price (in case a Buy order, lower price); will not execute above that price.</param>
		/// <param name="conditionalOrderType">The type of conditional order.</param>
		/// <param name="conditionalPriceDesired">A price that a conditional order is based off from.</param>
		/// <param name="manuallyPlaced">Specifies whether the order is coming from a client or an automated trader.</param>
		/// <param name="retMessage">A string that is filled in by MB after the Replace,
		/// this is intended to communicate to the user that a change was done. This can
		/// be the string: "Pending Replace for #ReplacingOrderID". This is just an FYI field.
		/// </param>
		public string ReplaceOrder(
			int identifier,
			string orderId, // Specifies the order to be replaced.
			int quantity,
			int displayQuantity,
			OrderTypeValues orderType,
			TimeInForceValues tif,
			decimal price,
			decimal stopPrice,
			decimal priceOther,
			decimal priceOther2,
			ConditionalOrderTypes conditionalOrderType,
			decimal conditionalPriceDesired,
			bool manuallyPlaced,
			string retMessage)
		{
			// Strings are passed by value, so the caller's own retMessage variable is never
			// changed; the text filled in by the desktop reaches the caller only through the
			// return value.
			retMessage = OrderClient.ReplaceOrder(
				identifier,
				orderId,
				quantity,
				displayQuantity,
				orderType,
				tif,
				price,
				stopPrice,
				priceOther,
				priceOther2,
				conditionalOrderType,
				conditionalPriceDesired,
				manuallyPlaced,
				retMessage);
			return retMessage;
		}

		/// <summary>
		/// Send a Cancel Order request to MB Trader
		/// </summary>
		/// <param name="orderNumber">Cancelling order's OrderID. Specifies the order to be cancelled.</param>
		/// <param name="returnMessage">A string that is filled in by MB after the cancel,
		/// this is intended to communicate to the user that a cancel request was done. This can
		/// be the string: "Pending Cancel by the user". This is just an FYI field.</param>
		/// <returns>The return message from the API.</returns>
		public string CancelOrder(string orderNumber, string returnMessage)
		{
			// As with ReplaceOrder, the caller sees the desktop's message only through the return
			// value. The third argument is always 1 from this wrapper.
			returnMessage = OrderClient.CancelOrder(orderNumber, returnMessage, 1);
			return returnMessage;
		}
		#endregion [Methods]

		#region Properties
		/// <summary>
		/// Return the customer type.
		/// </summary>
		public CustomerTypeValues CustomerType
		{
			// This and the other pass-through properties below read the live wrappers directly, so
			// they throw NullReferenceException whenever Active is false.
			get { return m_ComManager.CustomerType; }
		}
		
		/// <summary>
		/// Return the Boolean state.
		/// </summary>
		public bool IsConnected
		{
			get { return m_ComManager.IsConnected; }
		}
		
		/// <summary>
		/// Return the string value for this property.
		/// </summary>
		public string NavVersion
		{
			get { return m_ComManager.NavVersion; }
		}
		
		/// <summary>
		/// Wrapper class for the OrderClient wrapper.
		/// </summary>
		public OrderClient OrderClient
		{
			get { return m_OrderClient; }
		}
		
		/// <summary>
		/// Return the Boolean state.
		/// </summary>
		public bool SilentMode
		{
			// This reads silent mode from the underlying COM object, while ClientSilentMode reads
			// and sets it on the order client; the two settings are separate.
			get { return m_ComManager.ComObject.SilentMode; }
		}
		
		/// <summary>
		/// Return the string value for this property.
		/// </summary>
		public string SessionToken
		{
			get { return m_ComManager.ComObject.SessionToken; }
		}
		
		public DateTime SessionTokenExpire
		{
			get { return m_ComManager.ComObject.SessionTokenExpire; }
		}
		
		/// <summary>
		/// Return the string value for this property.
		/// </summary>
		public string RemoteAddress
		{
			get { return m_OrderClient.RemoteAddress; }
		}
		
		/// <summary>
		/// Get the Boolean state of silent mode; also may set silent mode.
		/// </summary>
		public bool ClientSilentMode
		{
			get { return m_OrderClient.SilentMode; }
			set { m_OrderClient.SilentMode = value; }
		}
		#endregion [Properties]
		
		#region Methods
		public void AboutBox()
		{
			m_ComManager.ComObject.AboutBox();
		}
		
		public void EnableSplash(bool enabled)
		{
			m_ComManager.ComObject.EnableSplash(enabled);
		}
		#endregion [Methods]
		
		#region Properties
		/// <summary>
		/// Return the instance of the Accounts class.
		/// </summary>
		public Accounts Accounts
		{
			get { return m_OrderClient.Accounts; }
		}
		
		/// <summary>
		/// Return the alerts entries list.
		/// </summary>
		public List<Alert> Alerts
		{
			get { return m_ComManager.Alerts; }
		}
		
		/// <summary>
		/// Start a new event server and return an instance of the start object.
		/// </summary>
		public EventsStart Events(string messages, string port, string encoding)
		{
			// Both are read before the old server is stopped: a name that is not a message name or
			// a port that is not a number throws, and the old server goes on serving. A null port
			// converts to 0.
			MessageNames messageNames = messages.ToMessageNames();
			int portNumber = Convert.ToInt32(port);

			// Deactivate any existing event server instance
			if (null != m_EventServer)
			{
				// The old server is stopped before a new one is created so that the old instance
				// is no longer active when the replacement starts, for example when both use the
				// same port. Only the newest server stays referenced, so RaiseEvent feeds only the
				// latest one.
				m_EventServer.Active = false;
			}
			
			// Create a new event server instance
			// From this point on, RaiseEvent enqueues into the new server, and the messages filter
			// decides which named events it forwards.
			m_EventServer = new ProtoBufEventServer(portNumber, null, messageNames);
			// Start monitoring the port and sending data
			m_EventServer.Active = true;
			
			// And create a new Start instance to send back as the result
			EventsStart result = new EventsStart
			{
				Messages = messages,
				Port = portNumber,
				Encoding = encoding,
			};
			// The returned object echoes the caller's settings. The encoding is recorded here but
			// is never passed to the server.
			return result;
		}
		
		/// <summary>
		/// Return an instance of the OpenOrderList.
		/// </summary>
		public List<OpenOrder> OpenOrderList
		{
			get { return m_OrderClient.OpenOrderList; }
		}
		
		/// <summary>
		/// Return an instance of the OpenOrders.
		/// </summary>
		public OpenOrders OpenOrders
		{
			get { return m_OrderClient.OpenOrders; }
		}

		/// <summary>
		/// Return the instance of the OrderHistories list.
		/// </summary>
		public List<OrderHistory> OrderHistories
		{
			get { return m_OrderClient.OrderHistories; }
		}
		
		/// <summary>
		/// Return the instance of the Positions class.
		/// </summary>
		public Positions Positions
		{
			get { return m_OrderClient.Positions; }
		}

		/// <summary>
		/// Return the Positions list.
		/// </summary>
		public List<Position> PositionList
		{
			get { return m_OrderClient.PositionList; }
		}

		/// <summary>
		/// A list of routes that were configured by the user in MB Trader Pro.
		/// These routes have some descriptions, which may not actually correspond to the
		/// real descriptions that you see in MB Trader.
		/// </summary>
		public List<Route> Routes
		{
			// These routes come from the user's desktop configuration, so their set and
			// descriptions change with it.
			get { return m_OrderClient.Routes; }
		}

		/// <summary>
		/// Get the Preferences wrapper object.
		/// </summary>
		public Preferences Preferences
		{
			get { return m_Preferences; }
		}
		#endregion [Properties]
	}
}
