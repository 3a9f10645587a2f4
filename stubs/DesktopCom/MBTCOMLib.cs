// Stands in for the trading desktop's COM library MBTCOMLib: the communication manager, its alerts
// and its preferences, kept in memory on the desktop's state file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MBTQUOTELib;

namespace MBTCOMLib
{
    // Events that nothing here gives the stand-in a cause to raise stay unraised.
#pragma warning disable 0067
    public delegate void IMiroliaComMgrEvents_OnLogonDenyEventHandler(string bstrReason);
    public delegate void IMiroliaPrefsEvents_OnBasketAddedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnBasketRemovedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnChartAddedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnChartRemovedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnFXBoardAddedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnFXBoardRemovedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnWatchlistAddedEventHandler(string bstrName);
    public delegate void IMiroliaPrefsEvents_OnWatchlistRemovedEventHandler(string bstrName);

    /// <summary>
    /// The desktop itself: created with the state file's values; its order client and preferences
    /// are reached from it.
    /// </summary>
    public class MiroliaComMgr
    {
        public event IMiroliaComMgrEvents_OnAlertAddedEventHandler OnAlertAdded;
        public event IMiroliaComMgrEvents_OnAlertsRefreshEventHandler OnAlertsRefresh;
        public event IMiroliaComMgrEvents_OnCriticalShutdownEventHandler OnCriticalShutdown;
        public event IMiroliaComMgrEvents_OnHealthUpdateEventHandler OnHealthUpdate;
        public event IMiroliaComMgrEvents_OnLogonDenyEventHandler OnLogonDeny;
        public event IMiroliaComMgrEvents_OnLogonSucceedEventHandler OnLogonSucceed;

        public MiroliaComMgr()
        {
            XElement state = DesktopState.Load();
            DesktopState.Read(state, this);
            Alerts = new MiroliaAlerts();
            foreach (XElement alert in state.Elements("Alert"))
                Alerts.Add(DesktopState.Read(alert, new MiroliaAlert()));
            Prefs = DesktopState.Read(state.Element("Prefs"), new MiroliaPrefs());
            OrderClient = new MBTORDERSLib.MiroliaOrderClient(this, state);
        }

        public string NavVersion { get; set; }

        /// <summary>
        /// The logged-in user; empty when nobody is logged in.
        /// </summary>
        public string UserName { get; set; }

        public int CustomerType { get; set; }

        public bool SilentMode { get; set; }

        public string SessionToken { get; private set; }

        public DateTime SessionTokenExpire { get; private set; }

        public bool IsConnected
        {
            get { return !string.IsNullOrEmpty(UserName); }
        }

        public MiroliaAlerts Alerts { get; private set; }

        public MiroliaPrefs Prefs { get; private set; }

        public MBTORDERSLib.MiroliaOrderClient OrderClient { get; private set; }

        /// <summary>
        /// The desktop's own login checks the credentials with its servers. Unlike that, this
        /// accepts any non-empty user name and password, ignores hostId and extra, and logs on at
        /// once. It raises OnLogonSucceed, then OnHealthUpdate with csLoggedIn for each server
        /// index from siQuotes up to siMAX, and finally informs the order client.
        /// </summary>
        public void DoLogin(int hostId, string userName, string password, string extra)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                if (OnLogonDeny != null)
                    OnLogonDeny("A user name and a password are required.");
                return;
            }

            UserName = userName;
            SessionToken = Guid.NewGuid().ToString("N");
            SessionTokenExpire = DateTime.UtcNow.AddHours(24);
            if (OnLogonSucceed != null)
                OnLogonSucceed();
            for (var index = enumServerIndex.siQuotes; index < enumServerIndex.siMAX; index++)
                if (OnHealthUpdate != null)
                    OnHealthUpdate(index, enumConnectionState.csLoggedIn);
            OrderClient.LoggedOn();
        }

        /// <summary>
        /// There is no screen here: the dialog and the splash change nothing.
        /// </summary>
        public void AboutBox()
        {
        }

        public void EnableSplash(bool enabled)
        {
        }
    }

    public class MiroliaAlert
    {
        public int Severity { get; set; }
        public int Event { get; set; }
        public string Message { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public DateTime UTCDateTime { get; set; }
    }

    public class MiroliaAlerts : MiroliaCollection<MiroliaAlert>
    {
    }

    /// <summary>
    /// The desktop's preferences: plain values, lookups per market, security type or index, and the
    /// named baskets, charts, FX boards, watchlists and monitored MMIDs.
    /// </summary>
    public class MiroliaPrefs
    {
        /// <summary>
        /// What Get*Names puts between two names.
        /// </summary>
        public const string NameSeparator = ";";

        public event IMiroliaPrefsEvents_OnBasketAddedEventHandler OnBasketAdded;
        public event IMiroliaPrefsEvents_OnBasketRemovedEventHandler OnBasketRemoved;
        public event IMiroliaPrefsEvents_OnBasketRenamedEventHandler OnBasketRenamed;
        public event IMiroliaPrefsEvents_OnChartAddedEventHandler OnChartAdded;
        public event IMiroliaPrefsEvents_OnChartRemovedEventHandler OnChartRemoved;
        public event IMiroliaPrefsEvents_OnChartRenamedEventHandler OnChartRenamed;
        public event IMiroliaPrefsEvents_OnFXBoardAddedEventHandler OnFXBoardAdded;
        public event IMiroliaPrefsEvents_OnFXBoardRemovedEventHandler OnFXBoardRemoved;
        public event IMiroliaPrefsEvents_OnFXBoardRenamedEventHandler OnFXBoardRenamed;
        public event IMiroliaPrefsEvents_OnPrefsChangedEventHandler OnPrefsChanged;
        public event IMiroliaPrefsEvents_OnWatchlistAddedEventHandler OnWatchlistAdded;
        public event IMiroliaPrefsEvents_OnWatchlistRemovedEventHandler OnWatchlistRemoved;
        public event IMiroliaPrefsEvents_OnWatchlistRenamedEventHandler OnWatchlistRenamed;

        public int AlertNotification { get; set; }
        public string BasketDir { get; set; }
        public bool BasketEnterNewLine { get; set; }
        public bool BoldFocusedRow { get; set; }
        public bool BookScrollLast { get; set; }
        public int BookShowFlags { get; set; }
        public int BookView { get; set; }
        public string ChartDir { get; set; }
        public bool ConfirmBasketRemoval { get; set; }
        public bool ConfirmFXBoardRemoval { get; set; }
        public bool ConfirmOrderCancel { get; set; }
        public bool ConfirmOrderChange { get; set; }
        public bool ConfirmOrderPlace { get; set; }
        public bool ConfirmWatchRemoval { get; set; }
        public int ForexLotSize { get; set; }
        public int ForexStopMethod { get; set; }
        public bool ForexUseLots { get; set; }
        public bool FXPosVisible { get; set; }
        public bool FXSMVisible { get; set; }
        public bool InShowPropertySheet { get; set; }
        public bool L2BooksCombined { get; set; }
        public bool L2ExcludeClosed { get; set; }
        public bool L2Scrollbar { get; set; }
        public bool L2ShowRoundLots { get; set; }
        public bool L2ShowSeconds { get; set; }
        public bool L2SortBySize { get; set; }
        public bool L2UseDefEcnHighlight { get; set; }
        public bool LiveCloseWarning { get; set; }
        public int LocalToEstSeconds { get; set; }
        public double MATClosePercent { get; set; }
        public bool MATLiveHilite { get; set; }
        public double MATOpenAddPercent { get; set; }
        public bool MATOpenUseBookColors { get; set; }
        public string NewBasketTitle { get; set; }
        public bool OpenOrdersHighlightRemoved { get; set; }
        public int OpenOrdersHighlightSecs { get; set; }
        public bool OpenUseBookColors { get; set; }
        public bool OptChainBoldPos { get; set; }
        public bool OptChainLiveHilite { get; set; }
        public int OptChainPutCall { get; set; }
        public int OptionsStopMethod { get; set; }
        public int OrderNotification { get; set; }
        public int OwnerHwnd { get; set; }
        public bool PosCloseWarning { get; set; }
        public int PositionsView { get; set; }
        public double PriceWarningPercent { get; set; }
        public bool ShowConnectAlerts { get; set; }
        public bool ShowConnectMat { get; set; }
        public bool ShowInNav { get; set; }
        public bool SymbolAutoComplete { get; set; }
        public bool SyncLimitStopPrice { get; set; }
        public int TickerMeterHistory { get; set; }
        public bool TickerNewTop { get; set; }
        public bool TickerShowAsks { get; set; }
        public bool TickerShowBids { get; set; }
        public bool TickerShowTrades { get; set; }
        public int TickerTimeFormat { get; set; }
        public bool TickerTradeflow { get; set; }
        public int TimeZone { get; set; }
        public bool UsePositionQty { get; set; }
        public bool WatchBidAskColoring { get; set; }
        public bool WatchEnterNewLine { get; set; }
        public string CurrentBasket { get; set; }
        public string CurrentFXBoard { get; set; }
        public string CurrentWatchlist { get; set; }

        public IndexedProperty<string, string> ClosingRoute { get; } = new IndexedProperty<string, string>();
        public IndexedProperty<string, string> OrderRoute { get; } = new IndexedProperty<string, string>();
        public IndexedProperty<string, int> OrderType { get; } = new IndexedProperty<string, int>();
        public IndexedProperty<string, int> TimeInForce { get; } = new IndexedProperty<string, int>();
        public IndexedProperty<enumSecurityType, int> DefaultQty { get; } = new IndexedProperty<enumSecurityType, int>();
        public IndexedProperty<enumSecurityType, double> PriceMacro { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> PriceMicro { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, int> QuantityWarning { get; } = new IndexedProperty<enumSecurityType, int>();
        public IndexedProperty<enumSecurityType, int> ReserveShowQty { get; } = new IndexedProperty<enumSecurityType, int>();
        public IndexedProperty<enumSecurityType, double> SpinPrice { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, int> SpinQty { get; } = new IndexedProperty<enumSecurityType, int>();
        public IndexedProperty<enumSecurityType, double> TrailingFixed { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, int> TrailingFormat { get; } = new IndexedProperty<enumSecurityType, int>();
        public IndexedProperty<enumSecurityType, double> TrailingPercent { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, int> TTOFormat { get; } = new IndexedProperty<enumSecurityType, int>();
        public IndexedProperty<enumSecurityType, double> TTOLowerFixed { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOLowerPercent { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOStopFixed { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOStopPercent { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOTargetFixed { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOTargetPercent { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOUpperFixed { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<enumSecurityType, double> TTOUpperPercent { get; } = new IndexedProperty<enumSecurityType, double>();
        public IndexedProperty<int, double> FXSpreadLimit { get; } = new IndexedProperty<int, double>();

        /// <summary>
        /// Colours as packed ARGB values.
        /// </summary>
        public IndexedProperty<enumColors, int> Colors { get; } = new IndexedProperty<enumColors, int>();

        public List<string> Baskets { get; } = new List<string>();
        public List<string> Charts { get; } = new List<string>();
        public List<string> FXBoards { get; } = new List<string>();
        public List<string> Watchlists { get; } = new List<string>();
        public List<string> MonitoredMMIDs { get; } = new List<string>();

        public string GetBasketNames()
        {
            return string.Join(NameSeparator, Baskets);
        }

        public string GetFXBoardNames()
        {
            return string.Join(NameSeparator, FXBoards);
        }

        public string GetWatchlistNames()
        {
            return string.Join(NameSeparator, Watchlists);
        }

        public bool IsCurrentBasket(string name)
        {
            return SameName(CurrentBasket, name);
        }

        public bool IsCurrentFXBoard(string name)
        {
            return SameName(CurrentFXBoard, name);
        }

        public bool IsCurrentWatchlist(string name)
        {
            return SameName(CurrentWatchlist, name);
        }

        public bool IsMonitoredMMID(string mmid)
        {
            return MonitoredMMIDs.Any(item => SameName(item, mmid));
        }

        public bool ValidateNewBasketName(string name)
        {
            return IsNewName(Baskets, name);
        }

        public bool ValidateNewChart(string name)
        {
            return IsNewName(Charts, name);
        }

        public bool ValidateNewFXBoard(string name)
        {
            return IsNewName(FXBoards, name);
        }

        public bool ValidateNewWatchName(string name)
        {
            return IsNewName(Watchlists, name);
        }

        public void RenameBasket(string oldName, string newName)
        {
            if (Rename(Baskets, oldName, newName))
            {
                if (IsCurrentBasket(oldName))
                    CurrentBasket = newName;
                if (OnBasketRenamed != null)
                    OnBasketRenamed(oldName, newName);
            }
        }

        public void RenameChart(string oldName, string newName)
        {
            if (Rename(Charts, oldName, newName) && OnChartRenamed != null)
                OnChartRenamed(oldName, newName);
        }

        public void RenameFXBoard(string oldName, string newName)
        {
            if (Rename(FXBoards, oldName, newName))
            {
                if (IsCurrentFXBoard(oldName))
                    CurrentFXBoard = newName;
                if (OnFXBoardRenamed != null)
                    OnFXBoardRenamed(oldName, newName);
            }
        }

        public void RenameWatchlist(string oldName, string newName)
        {
            if (Rename(Watchlists, oldName, newName))
            {
                if (IsCurrentWatchlist(oldName))
                    CurrentWatchlist = newName;
                if (OnWatchlistRenamed != null)
                    OnWatchlistRenamed(oldName, newName);
            }
        }

        public void RemoveBasket(string name)
        {
            if (Remove(Baskets, name) && OnBasketRemoved != null)
                OnBasketRemoved(name);
        }

        public void RemoveChart(string name)
        {
            if (Remove(Charts, name) && OnChartRemoved != null)
                OnChartRemoved(name);
        }

        public void RemoveFXBoard(string name)
        {
            if (Remove(FXBoards, name) && OnFXBoardRemoved != null)
                OnFXBoardRemoved(name);
        }

        public void RemoveWatchlist(string name)
        {
            if (Remove(Watchlists, name) && OnWatchlistRemoved != null)
                OnWatchlistRemoved(name);
        }

        public void AddMonitoredMMID(string mmid)
        {
            if (!string.IsNullOrEmpty(mmid) && !IsMonitoredMMID(mmid))
            {
                MonitoredMMIDs.Add(mmid);
                if (OnPrefsChanged != null)
                    OnPrefsChanged();
            }
        }

        public void RemoveMonitoredMMID(string mmid)
        {
            if (Remove(MonitoredMMIDs, mmid) && OnPrefsChanged != null)
                OnPrefsChanged();
        }

        /// <summary>
        /// Writes the preferences to the state file when save is true, and reads them from it
        /// again when it is false.
        /// </summary>
        public void Serialize(bool save, bool block)
        {
            XDocument document = XDocument.Load(DesktopState.FilePath);
            XElement prefs = document.Root.Element("Prefs");
            if (save)
            {
                if (prefs != null)
                    prefs.Remove();
                document.Root.Add(DesktopState.Write("Prefs", this));
                document.Save(DesktopState.FilePath);
            }
            else
            {
                DesktopState.Clear(this);
                DesktopState.Read(prefs, this);
                if (OnPrefsChanged != null)
                    OnPrefsChanged();
            }
        }

        /// <summary>
        /// There is no screen here: the property sheet changes nothing.
        /// </summary>
        public void ShowPropertySheet(enumPrefsPage page)
        {
        }

        private static bool SameName(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNewName(List<string> names, string name)
        {
            return !string.IsNullOrEmpty(name) && !names.Any(item => SameName(item, name));
        }

        private static bool Rename(List<string> names, string oldName, string newName)
        {
            int index = names.FindIndex(item => SameName(item, oldName));
            if (index < 0 || !IsNewName(names, newName))
                return false;
            names[index] = newName;
            return true;
        }

        private static bool Remove(List<string> names, string name)
        {
            return names.RemoveAll(item => SameName(item, name)) > 0;
        }
    }
}
