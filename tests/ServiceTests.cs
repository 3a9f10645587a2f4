/*
 * Drives the running service through its REST paths and checks each answer against the desktop
 * state that ServiceFixture writes and registers on. Every test in the "Service" collection shares
 * that one fixture, so orders submitted and preference names renamed in one test stay visible to
 * the tests that follow. Tests read replies as dynamic XML nodes whose values are text, which is
 * why most expected values are strings such as "1500.5". Failures are checked through
 * TypedRestException, either by its message or by its response text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using DesktopLib;
using QuickRest;
using Xunit;
using Api = DesktopApiWrapper;

namespace Backend.Tests
{
    /// <summary>
    /// Joins the collection that ServiceCollection defines, so xUnit builds one ServiceFixture for
    /// all these tests and runs them one after another rather than in parallel.
    /// </summary>
    [Collection("Service")]
    public class ServiceTests
    {
        /// <summary>
        /// Reply type for posting preferences: a new instance sends ForexLotSize 0, yet the test
        /// expects 1000 to come back.
        /// </summary>
        [DataContract]
        public class PrefsView
        {
            [DataMember]
            public int ForexLotSize { get; set; }
        }

        /// <summary>
        /// Supplied by xUnit from the collection fixture and shared by every test here.
        /// </summary>
        private readonly ServiceFixture m_Service;

        public ServiceTests(ServiceFixture service)
        {
            m_Service = service;
        }

        /// <summary>
        /// Builds a day limit sell at 21.5 routed to FAST, with only account, symbol and volume
        /// varying; the tests later read back "21.5", "FAST" and the Sell value.
        /// </summary>
        private static OrderInfo Order(string account, string symbol, int volume)
        {
            return new OrderInfo
            {
                Account = account, BuySell = Api.BuySellValues.Sell, Volume = volume, Symbol = symbol, Price = 21.5m,
                Tif = Api.TimeInForceValues.Day, Capacity = Api.CapacityValues.Agency, OrderType = Api.OrderTypeValues.Limit,
                VolType = Api.VolType.ValueNormal, Market = "FAST", GroupType = Api.GroupType.OTA,
                ConditionalOrderType = Api.ConditionalOrderTypes.ValueTargetStrategyGTEO,
            };
        }

        /// <summary>
        /// Runs the call, requires it to throw TypedRestException and returns the message, which
        /// the tests search for a status such as "(400)".
        /// </summary>
        private static string Status(Action call)
        {
            return Assert.Throws<TypedRestException>(call).Message;
        }

        [Fact]
        public void VersionAboutConnectedAndProcessAnswer()
        {
            // "9.1" is the NavVersion attribute of the state file.
            Assert.Equal("9.1", m_Service.Get("version").Value);
            Assert.Equal("Success", m_Service.Get("about").Value);
            Assert.Equal("True", m_Service.Get("connected").Value);
            // The service runs inside the test process, so the answer must start with this
            // process's own id followed by a comma.
            Assert.StartsWith("Process ID: " + Process.GetCurrentProcess().Id + ",", (string)m_Service.Get("process").Value);
        }

        [Fact]
        public void RegisterGivesOneIdentifierPerIdAndRefusesText()
        {
            // The fixture already registered 3, so registering 3 again must return the fixture's
            // Id, while 4 gets a different, all-upper-case identifier and non-numeric text gets a
            // 400.
            string again = m_Service.Get("register/3").Value;
            string other = m_Service.Get("register/4").Value;

            Assert.Equal(m_Service.Id, again);
            Assert.NotEqual(m_Service.Id, other);
            Assert.Equal(other.ToUpperInvariant(), other);
            Assert.Contains("(400)", Status(() => m_Service.Get("register/abc")));
        }

        [Fact]
        public void AccountsAreListedAndLoaded()
        {
            // Accounts come back in state-file order, A1 then A2.
            List<dynamic> accounts = m_Service.GetList("accounts");
            Assert.Equal(new[] { "A1", "A2" }, accounts.Select(a => (string)a.AccountIdentifier));
            Assert.Equal("1500.5", accounts[0].CurrentEquity);

            // Loading with lower-case "a1" must still load A1, and afterwards its State is the
            // number of the Loaded value; the unknown A9 gives a 400.
            m_Service.Post("account/load/a1");
            Assert.Equal(((int)Api.AccountStates.Loaded).ToString(), m_Service.GetList("accounts")[0].State);
            Assert.Contains("(400)", Status(() => m_Service.Post("account/load/A9")));
        }

        [Fact]
        public void PositionsAreListedForAllAndForOneAccount()
        {
            // All positions of all accounts in file order; for A1, index 1 is IBM at -30, and A2
            // has none, so its list is empty.
            Assert.Equal(new[] { "MSFT", "IBM", "GE" }, m_Service.GetList("positions").Select(p => (string)p.Symbol));
            Assert.Equal("-30", m_Service.GetList("positions/A1")[1].AggregatePosition);
            Assert.Empty(m_Service.GetList("positions/A2"));
        }

        [Fact]
        public void OrdersAreSubmittedReplacedAndCancelledOnRegisteredIds()
        {
            // Send is used because submitorder answers a bare JSON string, the token, which must
            // match the open order's Token.
            string token = ServiceFixture.Send(m_Service.Address + "submitorder/" + m_Service.Id, Order("A2", "ORCL", 40));
            dynamic order = m_Service.GetList("openorders/A2").Single(o => o.Symbol == "ORCL");
            Assert.Equal(token, order.Token);
            Assert.Equal("40", order.Quantity);
            Assert.Equal("21.5", order.Price);
            Assert.Equal(((int)Api.BuySellValues.Sell).ToString(), order.BuySell);
            Assert.DoesNotContain(m_Service.GetList("openorders/A1"), o => o.Symbol == "ORCL");
            // The expected history message carries the 3 that the fixture passed to register.
            Assert.Equal("SDKID:3", m_Service.GetList("orderhistory/A2").Last(h => h.Symbol == "ORCL").Message);

            // Replacing with volume 25 must answer with the order number and leave the one ORCL
            // open order at quantity 25.
            OrderInfo replace = Order("A2", "ORCL", 25);
            Assert.Equal("Replace pending for order " + order.OrderNumber, ServiceFixture.Send(m_Service.Address + "replaceorder/" + m_Service.Id + "/" + order.OrderNumber, replace));
            Assert.Equal("25", m_Service.GetList("openorders").Single(o => o.Symbol == "ORCL").Quantity);

            // After the cancel no ORCL order is open and its last history event is Cancel; history
            // for the unknown A9 is an empty list, not an error.
            m_Service.Post("cancelorder/" + m_Service.Id + "/" + order.OrderNumber);
            Assert.DoesNotContain(m_Service.GetList("openorders"), o => o.Symbol == "ORCL");
            Assert.Equal("Cancel", m_Service.GetList("orderhistory").Last(h => h.Symbol == "ORCL").Event);
            Assert.Empty(m_Service.GetList("orderhistory/A9"));

            // An unregistered GUID fails the submit with an exception report saying it was not
            // found, and no order is opened.
            var unknown = Assert.Throws<TypedRestException>(() => m_Service.Post("submitorder/" + Guid.NewGuid(), Order("A2", "ORCL", 1)));
            Assert.Contains("Exception Report", unknown.ResponseText);
            Assert.Contains("was not found", unknown.ResponseText);
            Assert.DoesNotContain(m_Service.GetList("openorders"), o => o.Symbol == "ORCL");
        }

        [Fact]
        public void OpenOrdersReadIntoTheClientTypes()
        {
            // This SAP order is never cancelled, so Single below holds only while no other test
            // submits SAP.
            ServiceFixture.Send(m_Service.Address + "submitorder/" + m_Service.Id, Order("A1", "SAP", 12));

            // Reads the same reply into the typed client class: Quantity becomes the int 12, Price
            // the double 21.5, BuySell stays the value's number as text, and the Market given on
            // submit appears as Route.
            List<DesktopRestAPITest.OpenOrder> orders = (m_Service.Address + "openorders").RestGet<List<DesktopRestAPITest.OpenOrder>>();
            DesktopRestAPITest.OpenOrder order = orders.Single(o => o.Symbol == "SAP");

            Assert.Equal(12, order.Quantity);
            Assert.Equal(21.5, order.Price);
            Assert.Equal(((int)Api.BuySellValues.Sell).ToString(), order.BuySell);
            Assert.Equal("FAST", order.Route);
            Assert.True(order.Acknowledged);
            Assert.Empty(order.StrategyLegs);
        }

        [Fact]
        public void RoutesAlertsAndTypedValuesAreListed()
        {
            // Routes come in file order, FAST then SLOW, and each name is read through
            // SelectChildren rather than as a member.
            List<dynamic> routes = m_Service.GetList("routes");
            Assert.Equal(new[] { "FAST", "SLOW" }, routes.Select(r => (string)r.SelectChildren("Name")[0].Value));
            Assert.Equal("true", routes[0].AllowMarket);
            Assert.Equal("Server restart", m_Service.GetList("alerts").Single().Message);
            // Typed values list the enum names in order; an unknown type gives an empty list, not
            // a 400.
            Assert.Equal(new[] { "Buy", "Sell", "SellShort" }, m_Service.GetList("typedvalues/buysellvalues").Select(v => (string)v.Value));
            Assert.Empty(m_Service.GetList("typedvalues/Unknown"));
        }

        [Fact]
        public void PreferencesAreReadAndPosted()
        {
            // The GET reads ForexLotSize as text, while the POST reply is the typed PrefsView.
            Assert.Equal("1000", m_Service.Get("preferences").ForexLotSize);
            Assert.Equal(1000, m_Service.Post("preferences", new PrefsView()).ForexLotSize);
        }

        [Fact]
        public void PreferenceNamesAreListedAndChecked()
        {
            // Name lists come back as one text, joined with ";" in state-file order.
            Assert.StartsWith("Tech;", (string)m_Service.Get("preferences/basketnames").Value);
            Assert.StartsWith("Majors", (string)m_Service.Get("preferences/fxboardnames").Value);
            Assert.StartsWith("Main", (string)m_Service.Get("preferences/watchlistnames").Value);
            // "tech" in lower case still matches the current basket Tech.
            Assert.Equal("true", m_Service.Get("preferences/iscurrentbasket/tech").Value);
            Assert.Equal("false", m_Service.Get("preferences/iscurrentbasket/Energy").Value);
            Assert.Equal("true", m_Service.Get("preferences/iscurrentfxboard/Majors").Value);
            Assert.Equal("true", m_Service.Get("preferences/iscurrentwatchlist/Main").Value);
            Assert.Equal("true", m_Service.Get("preferences/ismonitoredmmid/ARCA").Value);
            Assert.Equal("false", m_Service.Get("preferences/ismonitoredmmid/NSDQ").Value);
            // A name check answers false for an existing name and true for a new one; every
            // assertion in this test holds whether it runs before or after the renames and
            // removals in the next test.
            Assert.Equal("false", m_Service.Get("preferences/validatenewbasketname/Tech").Value);
            Assert.Equal("true", m_Service.Get("preferences/validatenewbasketname/Growth").Value);
            Assert.Equal("false", m_Service.Get("preferences/validatenewchartname/Daily").Value);
            Assert.Equal("false", m_Service.Get("preferences/validatenewfxboardname/Majors").Value);
            Assert.Equal("true", m_Service.Get("preferences/validatenewwatchlistname/Large").Value);
        }

        [Fact]
        public void PreferenceNamesAreRenamedRemovedAndAdded()
        {
            // Renames one entry of each list and then checks the new name in its list; for charts
            // the check is that the new name is no longer free.
            m_Service.Post("preferences/renamebasket/Energy/Power");
            m_Service.Post("preferences/renamechart/Weekly/Monthly");
            m_Service.Post("preferences/renamefxboard/Crosses/Exotics");
            m_Service.Post("preferences/renamewatchlist/Small/Tiny");
            Assert.Contains("Power", (string)m_Service.Get("preferences/basketnames").Value);
            Assert.Equal("false", m_Service.Get("preferences/validatenewchartname/Monthly").Value);
            Assert.EndsWith("Exotics", (string)m_Service.Get("preferences/fxboardnames").Value);
            Assert.EndsWith("Tiny", (string)m_Service.Get("preferences/watchlistnames").Value);

            // Removing the renamed entries leaves the FX boards and watchlists with exactly one
            // name each.
            m_Service.Post("preferences/removebasket/Power");
            m_Service.Post("preferences/removechart/Monthly");
            m_Service.Post("preferences/removefxboard/Exotics");
            m_Service.Post("preferences/removewatchlist/Tiny");
            Assert.DoesNotContain("Power", (string)m_Service.Get("preferences/basketnames").Value);
            Assert.Equal("true", m_Service.Get("preferences/validatenewchartname/Monthly").Value);
            Assert.Equal("Majors", m_Service.Get("preferences/fxboardnames").Value);
            Assert.Equal("Main", m_Service.Get("preferences/watchlistnames").Value);

            // Adds and removes a monitored MMID, which must show in both checks.
            m_Service.Post("preferences/addmonitoredmmid/EDGX");
            Assert.Equal("true", m_Service.Get("preferences/ismonitoredmmid/EDGX").Value);
            m_Service.Post("preferences/removemonitoredmmid/EDGX");
            Assert.Equal("false", m_Service.Get("preferences/ismonitoredmmid/EDGX").Value);
        }

        [Fact]
        public void LookupsAnswerTheStateValuesPerMarketTypeAndIndex()
        {
            // Lookups are keyed by market for closing routes, by market type for default quantity
            // (equity reads the stEquity entry, 200) and by index for the FX spread limit (2 reads
            // 1.75); the unknown type bond gives a 400.
            Assert.Equal("FAST", m_Service.Get("preferences/closingroute/NYSE").Value);
            Assert.Equal("200", m_Service.Get("preferences/defaultqty/equity").Value);
            Assert.Equal("1.75", m_Service.Get("preferences/fxspreadlimit/2").Value);
            Assert.Contains("(400)", Status(() => m_Service.Get("preferences/defaultqty/bond")));
        }
    }
}
