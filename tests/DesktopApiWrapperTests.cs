/*
 * Drives the desktop wrapper against a prepared desktop state and checks logins, order submit,
 * replace and cancel, the account, position, route, alert and preference lists, and the string and
 * enum helpers. Each test builds a fresh wrapper through Start, which writes the state for a user
 * before switching the wrapper on. A null user leaves the desktop logged out until DoLogin
 * succeeds. Buy submits a day limit order at 10.5 on a named account and route, and returns the
 * wrapper's token, or null when the desktop refuses the order. Handlers are attached before the
 * calls they observe, so the tests can check both the values returned and the order in which
 * events are raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DesktopApiWrapper;
using QuickRest;
using Xunit;

namespace Backend.Tests
{
    public class DesktopApiWrapperTests
    {
        /// <summary>
        /// Writes the desktop state before setting Active, so the wrapper starts with that user and
        /// those lists.
        /// </summary>
        private static MiroliaComWrapper Start(string userName = "trader")
        {
            TestDesktop.Write(userName);
            return new MiroliaComWrapper { Active = true };
        }

        /// <summary>
        /// The account is chosen by identifier from the wrapper's own list, so the test can switch
        /// accounts by name. The first argument, 7, shows up later in the order history as SDKID:7.
        /// </summary>
        private static string Buy(MiroliaComWrapper nav, int volume, string symbol, string market = "FAST", string account = "A1")
        {
            return nav.SubmitOrder(7, BuySellValues.Buy, volume, symbol, 10.5m, 0, TimeInForceValues.Day, CapacityValues.Agency,
                OrderTypeValues.Limit, VolType.ValueNormal, 0, nav.Accounts.Find(a => a.AccountIdentifier == account), market);
        }

        [Fact]
        public void ActiveGoesOffAndOnAgain()
        {
            MiroliaComWrapper nav = Start();
            Assert.True(nav.Active);
            Assert.Equal("9.1", nav.NavVersion);

            // Switching the wrapper off must also drop its OrderClient. Switching it back on must
            // again answer from the state, as the retail customer type shows.
            nav.Active = false;
            Assert.False(nav.Active);
            Assert.Null(nav.OrderClient);

            nav.Active = true;
            Assert.True(nav.Active);
            Assert.Equal(CustomerTypeValues.Retail, nav.CustomerType);
        }

        [Fact]
        public void LoginSucceedsWithTextAndSecurePasswordsAndIsDeniedWithoutOne()
        {
            // With a null user, IsConnected stays false until a login succeeds.
            MiroliaComWrapper nav = Start(null);
            var succeeded = 0;
            var health = new List<HealthUpdateEventArgs>();
            string denied = null;
            nav.LogonSucceed += (s, e) => succeeded++;
            nav.HealthUpdate += (s, e) => health.Add(e);
            nav.LogonDeny += (s, e) => denied = e.Value;
            Assert.False(nav.IsConnected);

            // An empty password raises LogonDeny instead of LogonSucceed and leaves the wrapper
            // disconnected.
            nav.DoLogin("anna", "");
            Assert.NotNull(denied);
            Assert.False(nav.IsConnected);

            // Both the plain and the secure password forms log in. Across all three attempts, six
            // HealthUpdate events arrive, and the second success still leaves a session token and
            // an OrderClient that has seen its first logon.
            nav.DoLogin("anna", "secret");
            nav.DoLogin("bob", "secret".ConvertToSecureString());

            Assert.Equal(2, succeeded);
            Assert.Equal(6, health.Count);
            Assert.True(nav.IsConnected);
            Assert.False(string.IsNullOrEmpty(nav.SessionToken));
            Assert.True(nav.OrderClient.GotInitialLogonSucceed());
            // ConvertToSecureString and ConvertToUnsecureString are inverses, so the text comes
            // back unchanged.
            Assert.Equal("secret", "secret".ConvertToSecureString().ConvertToUnsecureString());
        }

        [Fact]
        public void SubmitReplaceAndCancelReachTheDesktopAndRaiseItsEvents()
        {
            MiroliaComWrapper nav = Start();
            var events = new List<string>();
            nav.Submit += (s, e) => events.Add("Submit " + e.Order.Symbol);
            nav.Acknowledge += (s, e) => events.Add("Acknowledge " + e.Order.OrderNumber);
            nav.ReplacePlaced += (s, e) => events.Add("ReplacePlaced " + e.Order.Quantity);
            nav.ReplaceRejected += (s, e) => events.Add("ReplaceRejected");
            nav.Remove += (s, e) => events.Add("Remove");

            // One accepted submit creates one open order, whose token matches the returned one. It
            // also records the SDK id in the history and raises the account's TradesToday to 1.
            string token = Buy(nav, 100, "MSFT");
            OpenOrder order = nav.OpenOrderList.Single();
            Assert.Equal(token, order.Token);
            Assert.Equal(10.5, order.Price);
            Assert.Equal("FAST", order.Route);
            Assert.Equal("SDKID:7", nav.OrderHistories.Single().Message);
            Assert.Equal(1, order.Account.TradesToday);

            // Replacing to a quantity of 50 returns text that holds the order number and changes
            // the open order in place, not as a new entry.
            string replaced = nav.ReplaceOrder(7, order.OrderNumber, 50, 0, OrderTypeValues.Limit, TimeInForceValues.Day, 11, 0, 0, 0,
                ConditionalOrderTypes.ValueTargetStrategyGTEO, 0, false, null);
            Assert.Contains(order.OrderNumber, replaced);
            Assert.Equal(50, nav.OpenOrderList.Single().Quantity);

            // An order on the SLOW route is accepted, but its replace is refused. ReplaceOrder
            // returns null, and ReplaceRejected fires instead of ReplacePlaced.
            string slow = nav.OpenOrders.FindByToken(Buy(nav, 10, "IBM", "SLOW")).OrderNumber;
            Assert.Null(nav.ReplaceOrder(7, slow, 5, 0, OrderTypeValues.Limit, TimeInForceValues.Day, 11, 0, 0, 0,
                ConditionalOrderTypes.ValueTargetStrategyGTEO, 0, false, null));

            // Cancel returns text with the order number, and a second cancel of the same number
            // returns null. The history message joins the cancel reason and an SDKID part with a
            // bar.
            string cancelled = nav.CancelOrder(order.OrderNumber, "done");
            Assert.Contains(order.OrderNumber, cancelled);
            Assert.Null(nav.CancelOrder(order.OrderNumber, "again"));
            Assert.Equal(new[] { "IBM" }, nav.OpenOrderList.Select(o => o.Symbol));
            Assert.Equal("done|SDKID:1", nav.OrderHistories.Last().Message);

            // Acknowledge numbers count from 1 in submit order, and the refused second cancel
            // raises no second Remove.
            Assert.Equal(new[] { "Submit MSFT", "Acknowledge 1", "ReplacePlaced 50", "Submit IBM", "Acknowledge 2", "ReplaceRejected", "Remove" }, events);
        }

        [Fact]
        public void DesktopRefusesOrdersWhenLoggedOutOrEmpty()
        {
            // While logged out, a submit returns null instead of throwing.
            MiroliaComWrapper nav = Start(null);
            Assert.Null(Buy(nav, 100, "MSFT"));

            nav.DoLogin("anna", "secret");
            // After login, the checks fail in different ways. Zero volume returns null. A blank
            // symbol throws ArgumentNullException. Cancelling an order that does not exist, with
            // no reason, returns null. A negative SDK id on replace throws
            // ArgumentOutOfRangeException. None of these leaves an open order behind.
            Assert.Null(Buy(nav, 0, "MSFT"));
            Assert.Throws<ArgumentNullException>(() => Buy(nav, 10, " "));
            Assert.Null(nav.CancelOrder("1", null));
            Assert.Throws<ArgumentOutOfRangeException>(() => nav.ReplaceOrder(-1, "1", 1, 0,
                OrderTypeValues.Limit, TimeInForceValues.Day, 1, 0, 0, 0, ConditionalOrderTypes.ValueTargetStrategyGTEO, 0, false, null));
            Assert.Empty(nav.OpenOrderList);
        }

        [Fact]
        public void ListsGiveTheStateValues()
        {
            // Every expected value below comes from the state written by Start.
            MiroliaComWrapper nav = Start();

            Assert.Equal(new[] { "A1", "A2" }, nav.Accounts.Select(a => a.AccountIdentifier));
            Account first = nav.Accounts[0];
            Assert.Equal(1500.5, first.CurrentEquity);
            // SemiDelimited joins four account fields with semicolons. The close test passes the
            // same text to FindBySemiDelimited.
            Assert.Equal("B;BR;C;A1", first.SemiDelimited);
            Assert.Equal("Equities - Live", first.CustomAccountName);
            Assert.True(first.IsPermissionForSymbol("MSFT"));
            Assert.False(first.IsPermissionForSymbol("EUR/USD"));
            Assert.Equal("Forex - Paper", nav.Accounts[1].CustomAccountName);

            // Three positions are listed, but OpenCount is 2. The close test shows that closing
            // the third one fails.
            Assert.Equal(new[] { "MSFT", "IBM", "GE" }, nav.PositionList.Select(p => p.Symbol));
            Assert.Equal("A1", nav.PositionList[0].Account);
            Assert.Equal(2, nav.Positions.OpenCount);
            Assert.Empty(nav.OpenOrderList);
            Assert.Empty(nav.OrderHistories);

            Route fast = nav.Routes[0];
            Assert.Equal("FAST", fast.Name);
            Assert.True(fast.AllowMarket);
            // The route checks take the enum values cast to int. The first route allows market but
            // not stop-market orders, and day but not GTC. It allows the part volume type, which
            // the second route refuses.
            Assert.True(fast.IsAllowableOrderType((int)OrderTypeValues.Market));
            Assert.False(fast.IsAllowableOrderType((int)OrderTypeValues.StopMarket));
            Assert.True(fast.IsAllowableTif((int)TimeInForceValues.Day));
            Assert.False(fast.IsAllowableTif((int)TimeInForceValues.GTC));
            Assert.True(fast.IsAllowableVolType((int)VolumeTypes.Part));
            Assert.False(nav.Routes[1].IsAllowableVolType((int)VolumeTypes.Part));
            Assert.True(fast.IsExchangeSupported("nasdaq"));
            Assert.False(fast.IsExchangeSupported("ARCA"));

            Alert alert = nav.Alerts.Single();
            Assert.Equal(AlertSeverities.Critical, alert.Severity);
            Assert.Equal(AlertCategories.OrderServer, alert.Category);
            Assert.Equal("Server restart", alert.Message);

            Preferences prefs = nav.Preferences;
            Assert.Equal(1000, prefs.ForexLotSize);
            Assert.True(prefs.ConfirmOrderCancel);
            // The closing route and the order route differ for the same exchange. DefaultQty is
            // 200 for equities and 0 for forex.
            Assert.Equal("FAST", prefs.ClosingRoute("NYSE"));
            Assert.Equal("SLOW", prefs.OrderRoute("NYSE"));
            Assert.Equal(10031, prefs.OrderType("NYSE"));
            Assert.Equal(200, prefs.DefaultQty(SecurityTypeValues.Equity));
            Assert.Equal(0, prefs.DefaultQty(SecurityTypeValues.Forex));
            Assert.Equal(0.25, prefs.PriceMacro(SecurityTypeValues.Future));
            Assert.Equal(1.75, prefs.FXSpreadLimit(2));
            // Colors are compared by ARGB value because Color equality also compares how the color
            // was named.
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), prefs.Color(ColorIndexValues.BuyOrder).ToArgb());
            Assert.Equal("Tech;Energy;Events", prefs.GetBasketNames());
        }

        [Fact]
        public void PreferenceNamesAreValidatedRenamedRemovedAndSaved()
        {
            MiroliaComWrapper nav = Start();
            // The state file path comes from this environment variable, so the final assertion can
            // read the saved text back.
            string path = Environment.GetEnvironmentVariable("DESKTOP_STATE_FILE");
            Preferences prefs = nav.Preferences;
            var events = new List<string>();
            nav.BasketRenamed += (s, e) => events.Add(e.OldName + ">" + e.NewName);
            nav.WatchlistRemoved += (s, e) => events.Add("-" + e.Value);
            nav.PrefsChanged += (s, e) => events.Add("changed");

            // Validation rejects "tech" next to the existing Tech basket, and it rejects an empty
            // chart name. It accepts a new FX board name.
            Assert.False(prefs.ValidateNewBasketName("tech"));
            Assert.False(prefs.ValidateNewChart(""));
            Assert.True(prefs.ValidateNewFXBoard("Minors"));
            // A non-ASCII new name checks that the text reaches both the event and the saved file
            // unchanged. Renaming a basket that does not exist raises no event.
            prefs.RenameBasket("Tech", "Café");
            prefs.RenameBasket("Missing", "Other");
            prefs.RemoveWatchlist("Main");
            // Adding a monitored MMID raises PrefsChanged, and the later lookup in lower case
            // still finds it.
            prefs.AddMonitoredMMID("EDGX");

            Assert.Equal(new[] { "Tech>Café", "-Main", "changed" }, events);
            Assert.True(prefs.IsCurrentBasket("Café"));
            Assert.Equal("Small", prefs.GetWatchlistNames());
            Assert.True(prefs.IsMonitoredMMID("edgx"));

            // After the first save, Energy is removed. Serialize(false, true) then brings Energy
            // back, so the false call restores the saved preferences over the unsaved change.
            prefs.Serialize(true, true);
            prefs.RemoveBasket("Energy");
            prefs.Serialize(false, true);
            Assert.Equal("Café;Energy;Events", prefs.GetBasketNames());
            Assert.Contains("Café", File.ReadAllText(path));
        }

        [Fact]
        public void PositionsCloseAndOrdersCancelThroughTheDesktop()
        {
            MiroliaComWrapper nav = Start();
            Positions positions = nav.Positions;
            Account account = nav.Accounts.FindBySemiDelimited("B;BR;C;A1");

            // Each close appears as a sell market order on the account. The partial close gives 30
            // shares and the full close of the first position gives 80. Closing the third position
            // returns false. CloseAll then adds another 80-share sell and a 30-share buy.
            Assert.True(positions.Find(account, "MSFT").ClosePartial(30));
            Assert.True(positions[0].Close());
            Assert.False(positions.Find(account, "GE").Close());
            positions.CloseAll(account);

            Assert.Equal(new[] { "MSFT 30 Sell", "MSFT 80 Sell", "MSFT 80 Sell", "IBM 30 Buy" },
                nav.OpenOrderList.Select(o => o.Symbol + " " + o.Quantity + " " + o.BuySell));
            Assert.Equal(OrderTypeValues.Market, nav.OpenOrderList[0].OrderType);

            // Cancelling by account and symbol removes only the buy order, and CancelAll removes
            // the other three. That makes 4 cancels, and the four orders give 30+80+80+30 = 220
            // shares for the day.
            nav.OpenOrders.CancelAllByAcctSymbol(account, "IBM");
            Assert.Equal(3, nav.OpenOrderList.Count);
            nav.OpenOrders.CancelAll(account);
            Assert.Empty(nav.OpenOrderList);
            Assert.Equal(4, account.CancelsToday);
            Assert.Equal(220, account.SharesToday);
        }

        [Fact]
        public void AccountsAreFoundLoadedAndSelected()
        {
            MiroliaComWrapper nav = Start();
            Accounts accounts = nav.Accounts;
            var loaded = new List<string>();
            Account changed = null;
            nav.AccountLoading += (s, e) => loaded.Add("loading " + e.Account.AccountIdentifier);
            nav.AccountLoaded += (s, e) => loaded.Add("loaded " + e.Account.State);
            nav.DefaultAccountChanged += (s, e) => changed = e.Account;

            Assert.Equal("A2", accounts.Find("B", "BR", "C", "A2").AccountIdentifier);
            // An unknown account key returns an account with an empty identifier, not null.
            Assert.Equal("", accounts.Find("B", "BR", "C", "A9").AccountIdentifier);
            Assert.Equal("A1", accounts.DefaultAccount.AccountIdentifier);
            // Setting DefaultAccount raises DefaultAccountChanged with the new account.
            accounts.DefaultAccount = accounts[1];
            Assert.Equal("A2", changed.AccountIdentifier);
            Assert.Equal("A2", accounts.DefaultAccount.AccountIdentifier);

            // Load raises AccountLoading before AccountLoaded, and the state already reads Loaded
            // when the second handler runs.
            accounts[0].Load();
            Assert.Equal(new[] { "loading A1", "loaded Loaded" }, loaded);
            accounts.LoadAll();
            Assert.Equal(AccountStates.Loaded, accounts[1].State);

            Account selected;
            // With false, the dialog call returns true and hands back the given account through
            // its out parameter.
            Assert.True(accounts.ShowSelectAccounttDialog(accounts[1], false, out selected));
            Assert.Equal("A2", selected.AccountIdentifier);

            // After a JSON round trip, the identifier is empty in both ToString and the
            // re-serialized text, so the serialized form does not carry it.
            Account read = accounts[0].Serialize().Deserialize<Account>();
            Assert.Equal("", read.ToString());
            Assert.Contains("\"AccountIdentifier\":\"\"", read.Serialize());
        }

        [Fact]
        public void MessageNamesAndEnumHelpersConvert()
        {
            // ToMessageNames parses comma-separated text into flags, ignoring case, and Names
            // prints them back with canonical casing. ToMessageName maps an event name such as
            // BasketRenamed to its group flag and throws on a name it does not know.
            MessageNames names = "submit,Baskets".ToMessageNames();
            Assert.Equal(MessageNames.Submit | MessageNames.Baskets, names);
            Assert.Equal("Submit,Baskets", names.Names());
            Assert.Equal(MessageNames.Baskets, "BasketRenamed".ToMessageName());
            Assert.Throws<ArgumentOutOfRangeException>(() => "Unknown".ToMessageName());

            // AsEnum accepts a member name in any case or the member's numeric value, and it
            // throws ArgumentException on an unknown name. ToDescription returns the display text,
            // including its space.
            Assert.Equal(BuySellValues.Sell, "sell".AsEnum<BuySellValues>());
            Assert.Equal(BuySellValues.SellShort, "10002".AsEnum<BuySellValues>());
            Assert.Throws<ArgumentException>(() => "Hold".AsEnum<BuySellValues>());
            Assert.Equal("Trade Style", LinkOptionsEnum.TradeStyle.ToDescription());
        }
    }
}
