namespace DesktopApiWrapper
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;

    /// <summary>
    /// Representation of Account Data structure
    /// </summary>
    [DataContract]
    public class Account : INotifyPropertyChanged
    {
        #region // Member Variables

        /// <summary>
        /// This is null for instances made by the parameterless constructor. The guarded getters
        /// then return 0, false, empty strings or Unavailable.
        /// </summary>
        private readonly MBTORDERSLib.MiroliaAccount m_Account;

        #endregion

        #region // Construction

        /// <summary>
        /// Construct instance refering to supplied Account object.
        /// </summary>
        /// <param name="account"></param>
        internal Account(MBTORDERSLib.MiroliaAccount account)
        {
            m_Account = account;
        }

        /// <summary>
        /// Create an empty Account object.  Used for serialization.
        /// </summary>
        public Account()
        {
        }

        /// <summary>
        /// Fetch reference to underlying Account COM object.
        /// </summary>
        internal MBTORDERSLib.MiroliaAccount ObjectRef
        {
            // This returns null when the instance was created for serialization rather than from a
            // COM account.
            get { return this.m_Account; }
        }

        #endregion

        #region // Methods & Properties

        /// <summary>
        /// Display the "Name" for the account object.
        /// </summary>
        /// <returns>pretty name for the account</returns>
        public override string ToString()
        {
            // Display text is the caption, so the delimited account spec and any alias appear
            // wherever the object is shown as a string.
            return this.CaptionText;
        }

        /// <summary>
        /// Account color, based on account alias settings
        /// </summary>
        [DataMember]
        // ReSharper disable MemberCanBePrivate.Global
        public Color AccountColor
        // ReSharper restore MemberCanBePrivate.Global
        {
            // The COM object stores the colour as an OLE value (0x00BBGGRR), so Color.Red reads
            // back from 255 (0x000000FF). The uint is cast to int before translation. Without a
            // COM object the colour is Color.Empty.
            get { return (m_Account == null) ? Color.Empty : ColorTranslator.FromOle((int) m_Account.AliasColor); }
            set
            {
                // The write goes straight to the COM alias settings, so the colour applies to the
                // underlying account and not just this wrapper. Without a COM object, as after
                // deserialization, the value is discarded like the other members'.
                if (m_Account != null)
                    m_Account.AliasColor = (uint) ColorTranslator.ToOle(value);
                // Raised only after the COM value is written, so handlers that re-read
                // AccountColor see the new colour.
                this.DoPropertyChanged("AccountColor");
            }
        }

        /// <summary>
        /// Custom account name, based on alias settings
        /// </summary>
        [DataMember]
        public string CustomAccountName
        {
            get
            {
                // With no alias set, a name is built from the permission flags and the demo flag.
                // For example, an equities-and-options demo account gives "Equities/" + "Options/"
                // = "Equities/Options/", then "Equities/Options - Paper". Without a COM object the
                // name is empty.
                if (this.m_Account == null)
                    return string.Empty;
                if (string.IsNullOrEmpty(this.m_Account.AliasName))
                {
                    var equitiesPermission = this.PermissionedForEquities ? "Equities/" : string.Empty;
                    var optionsPermission = this.PermissionedForOptions ? "Options/" : string.Empty;
                    var futuresPermission = this.PermissionedForFutures ? "Futures/" : string.Empty;
                    var forexPermission = this.PermissionedForForex ? "Forex/" : string.Empty;
                    var currentPermission = equitiesPermission + optionsPermission + futuresPermission + forexPermission;
                    // A slash appears only if at least one permission flag is set. With none set,
                    // control falls through and the empty or null alias is returned unchanged.
                    if (currentPermission.Contains("/"))
                    {
                        // Drop the trailing slash left by the last permission segment.
                        currentPermission = currentPermission.Substring(0, currentPermission.Length - 1);
                        var accountType = this.IsDemoAccount ? "Paper" : "Live";
                        return string.Format("{0} - {1}", currentPermission, accountType);
                    }
                }

                // The stored alias wins whenever it is non-empty, even if permission flags are
                // set.
                return this.m_Account.AliasName;
            }
            set
            {
                if (this.m_Account != null)
                    this.m_Account.AliasName = value;
                // Raised after the alias is stored. Later reads may still return the generated
                // name if the new alias is empty.
                this.DoPropertyChanged("CustomAccountName");
            }
        }

        /// <summary>
        /// Fully populate an instance of Account object.
        /// </summary>
        public void Load()
        {
            // This fills the COM object in place. Properties read afterwards reflect the loaded
            // values, because nothing is cached here.
            this.m_Account.Load();
        }

        /// <summary>
        /// Reflects whether or not the account indicates it is a "Demo" account.
        /// </summary>
        public bool IsDemoAccount
        {
            get { return this.m_Account != null && this.m_Account.IsDemoAccount(); }
        }

        /// <summary>
        /// Invokes the copy of MIROLIAApi.Dll used by the interface to determine if
        /// a permission entry exists for this account, against the symbol submitted.
        /// </summary>
        /// <param name="symbol">Equity or Option symbol to validate against</param>
        /// <returns>flag indicating whether or not the symbol is known to the account</returns>
        public bool IsPermissionForSymbol(string symbol)
        {
            // Without a COM object this returns false, and the symbol is never passed on.
            return this.m_Account != null && this.m_Account.IsPermedForSymbol(symbol);
        }

        /// <summary>
        /// Retrieves the route's trades based on routeIdx
        /// </summary>
        /// <param name="routeIdx">routeIdx of the parent route</param>
        /// <returns>number of trades for today</returns>
        public int GetTradesForRoute(int routeIdx)
        {
            // The indexer on the COM account returns the trade count for the given route. Without
            // a COM object the result is 0.
            return (this.m_Account != null) ? this.m_Account[routeIdx] : 0;
        }

        /// <summary>
        /// Retrieves the route's shares based on routeIdx
        /// </summary>
        /// <param name="routeIdx">routeIdx of the parent route</param>
        /// <returns>number of shares for today</returns>
        public int GetSharesForRoute(int routeIdx)
        {
            return (this.m_Account != null) ? this.m_Account.get_SharesToday(routeIdx) : 0;
        }

        /// <summary>
        /// Retreieves the route's cancels based on routeIdx
        /// </summary>
        /// <param name="routeIdx">routeIdx of the parent route</param>
        /// <returns>number of cancels for today</returns>
        public int GetCancelsForRoute(int routeIdx)
        {
            return (this.m_Account != null) ? this.m_Account.get_CancelsToday(routeIdx) : 0;
        }

        /// <summary>
        /// Account spec in string notation.
        /// </summary>
        public string CaptionText
        {
            // The caption is SemiDelimited, plus " - " and the custom name when that name is
            // non-empty. For example, "S" with the alias "Main" gives "S - Main".
            // CustomAccountName is evaluated twice, and each call may rebuild the generated name.
            get { return string.Format("{0}{1}", this.SemiDelimited, string.IsNullOrEmpty(this.CustomAccountName) ? string.Empty : string.Format(" - {0}", this.CustomAccountName)); }
        }

        /// <summary>
        /// Account Identifier
        /// </summary>
        [DataMember]
        // ReSharper disable SuggestBaseTypeForParameter
        public string AccountIdentifier
        // ReSharper restore SuggestBaseTypeForParameter
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.Account; }
            // The empty setter lets the data contract serializer accept this member. Deserialized
            // values are discarded, and the getter always reads the COM object, or returns the
            // default when there is none.
            set { }
        }

        /// <summary>
        /// Type of account
        /// </summary>
        [DataMember]
        public int AccountType
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.AcctType; }
            set { }
        }

        /// <summary>
        /// Bank
        /// </summary>
        [DataMember]
        // ReSharper disable SuggestBaseTypeForParameter
        public string Bank
        // ReSharper restore SuggestBaseTypeForParameter
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.Bank; }
            set { }
        }

        /// <summary>
        /// Account currency type
        /// </summary>
        [DataMember]
        // ReSharper disable SuggestBaseTypeForParameter
        public string BaseCurrency
        // ReSharper restore SuggestBaseTypeForParameter
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.BaseCurrency; }
            set { }
        }

        /// <summary>
        /// Branch
        /// </summary>
        [DataMember]
        public string Branch
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.Branch; }
            set { }
        }

        /// <summary>
        /// Number of cancels today
        /// </summary>
        [DataMember]
        public int CancelsToday
        {
            // Passing -1 gives the account-wide cancel count, where GetCancelsForRoute passes one
            // route's index.
            get { return (this.m_Account == null) ? 0 : this.m_Account.get_CancelsToday(-1); }
            set { }
        }

        /// <summary>
        /// Account credit amount
        /// </summary>
        [DataMember]
        public double Credit
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.Credit; }
            set { }
        }

        /// <summary>
        /// Account current equity
        /// </summary>
        [DataMember]
        public double CurrentEquity
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.CurrentEquity; }
            set { }
        }

        /// <summary>
        /// Account current excess level
        /// </summary>
        [DataMember]
        public double CurrentExcess
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.CurrentExcess; }
            set { }
        }

        /// <summary>
        /// Account customer
        /// </summary>
        [DataMember]
        // ReSharper disable SuggestBaseTypeForParameter
        public string Customer
        // ReSharper restore SuggestBaseTypeForParameter
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.Customer; }
            set { }
        }

        /// <summary>
        /// Daily realized profit/loss
        /// </summary>
        [DataMember]
        public double DailyRealizedProfitLoss
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.DailyRealizedPL; }
            set { }
        }

        /// <summary>
        /// Account margin multiplier setting
        /// </summary>
        [DataMember]
        public double MarginMultiplier
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.MMRMultiplier; }
            set { }
        }

        /// <summary>
        /// Account current margin maintenance requirement level
        /// </summary>
        [DataMember]
        public double CurrentMinimumMarginRequirement
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.MMRUsed; }
            set { }
        }

        /// <summary>
        /// Reflects the morning cash value of the account.
        /// </summary>
        [DataMember]
        public double MorningCash
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.MorningCash; }
            set { }
        }

        /// <summary>
        /// Reflects the morning equity value of the account.
        /// </summary>
        [DataMember]
        public double MorningEquity
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.MorningEquity; }
            set { }
        }

        /// <summary>
        /// Reflects the morning excess value of the account.
        /// </summary>
        [DataMember]
        public double MorningExcess
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.MorningExcess; }
            set { }
        }

        /// <summary>
        /// Reflects the overnight excess value of the account.
        /// </summary>
        [DataMember]
        public double OvernightExcess
        {
            get { return (this.m_Account == null) ? 0 : this.m_Account.OvernightExcess; }
            set { }
        }

        /// <summary>
        /// Permission level to access Canadian equities
        /// </summary>
        [DataMember]
        public bool PermissionedForCanadianEquities
        {
            // Without a COM object every permission reads as false, so the generated account name
            // has no permission segments.
            get { return this.m_Account != null && this.m_Account.PermedForCADEquities; }
            set { }
        }

        /// <summary>
        /// Permission level to access equities
        /// </summary>
        [DataMember]
        public bool PermissionedForEquities
        {
            get { return this.m_Account != null && this.m_Account.PermedForEquities; }
            set { }
        }

        /// <summary>
        /// Permission level to access Forex
        /// </summary>
        [DataMember]
        public bool PermissionedForForex
        {
            get { return this.m_Account != null && this.m_Account.PermedForForex; }
            set { }
        }

        /// <summary>
        /// Permission level to access futures
        /// </summary>
        [DataMember]
        public bool PermissionedForFutures
        {
            get { return this.m_Account != null && this.m_Account.PermedForFutures; }
            set { }
        }

        /// <summary>
        /// Permission level to access options
        /// </summary>
        [DataMember]
        public bool PermissionedForOptions
        {
            get { return this.m_Account != null && this.m_Account.PermedForOptions; }
            set { }
        }

        /// <summary>
        /// Account Routing Id
        /// </summary>
        [DataMember]
        public string RoutingId
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.RoutingID; }
            set { }
        }

        /// <summary>
        /// Semi Delimited Info
        /// </summary>
        [DataMember]
        // ReSharper disable SuggestBaseTypeForParameter
        public string SemiDelimited
        // ReSharper restore SuggestBaseTypeForParameter
        {
            get { return (this.m_Account == null) ? string.Empty : this.m_Account.SemiDelimited; }
            set { }
        }

        /// <summary>
        /// Account State (off/on/disabled)
        /// </summary>
        [DataMember]
        public AccountStates State
        {
            // The raw COM state is cast directly, so a number with no matching AccountStates
            // member still passes through as an unnamed enum value. Unavailable is returned only
            // when there is no COM object.
            get { return (this.m_Account == null) ? AccountStates.Unavailable : (AccountStates) this.m_Account.State; }
            set { }
        }

        /// <summary>
        /// Trades placed today
        /// </summary>
        [DataMember]
        public int TradesToday
        {
            // Passing -1 to the indexer gives the account-wide trade count, where
            // GetTradesForRoute passes one route's index.
            get { return (this.m_Account == null) ? 0 : this.m_Account[-1]; }
            set { }
        }

        /// <summary>
        /// Shares placed today
        /// </summary>
        [DataMember]
        public int SharesToday
        {
            // Passing -1 gives the account-wide share count, where GetSharesForRoute passes one
            // route's index.
            get { return (this.m_Account == null) ? 0 : this.m_Account.get_SharesToday(-1); }
            set { }
        }

        #endregion

        #region // Event Vectoring


        /// <summary>
        /// INotify property change event signature
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// INotify property change invocation
        /// </summary>
        /// <param name="propertyName"></param>
        private void DoPropertyChanged(string propertyName)
        {
            // Blank names are ignored, so an empty name is never raised.
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                // With no subscribers the event field is null, and nothing is raised.
                if (null != this.PropertyChanged)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion
    }
}
