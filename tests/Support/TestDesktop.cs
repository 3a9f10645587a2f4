/*
 * Writes one fixed desktop state to a new temporary XML file and publishes its path through the
 * DESKTOP_STATE_FILE environment variable, so whatever in this process reads that variable loads
 * these accounts, positions, routes, alerts and preferences. The tests assert against the values
 * in this text, so changing it means changing them.
 */
using System;
using System.IO;

namespace Backend.Tests
{
    /// <summary>
    /// Writes a state file for the desktop stand-in and points DESKTOP_STATE_FILE at it.
    /// </summary>
    public static class TestDesktop
    {
        /// <summary>
        /// The {0} in the root element receives the optional UserName attribute; since the text
        /// goes through string.Format, any literal brace added here would have to be doubled.
        /// </summary>
        public const string State = @"<Desktop NavVersion='9.1' CustomerType='30021' {0}>
  <Account Bank='B' Branch='BR' Customer='C' Account='A1' AcctType='2' CurrentEquity='1500.5' PermedForEquities='true' State='0'>
    <Position Symbol='MSFT' AggregatePosition='100' CloseableShares='80' />
    <Position Symbol='IBM' AggregatePosition='-30' CloseableShares='30' />
    <Position Symbol='GE' />
  </Account>
  <Account Bank='B' Branch='BR' Customer='C' Account='A2' DemoAccount='true' PermedForForex='true' />
  <Route Name='FAST' Exchanges='NYSE, NASDAQ' AllowMarket='true' AllowDay='true' AllowReplace='true' AllowReserve='true' />
  <Route Name='SLOW' AllowReplace='false' />
  <Alert Severity='30001' Event='30012' Message='Server restart' UTCDateTime='2026-12-14T10:00:00Z' />
  <Prefs ForexLotSize='1000' ConfirmOrderCancel='true' CurrentBasket='Tech' CurrentWatchlist='Main' CurrentFXBoard='Majors'>
    <ClosingRoute Key='NYSE' Value='FAST' />
    <OrderRoute Key='NYSE' Value='SLOW' />
    <OrderType Key='NYSE' Value='10031' />
    <DefaultQty Key='stEquity' Value='200' />
    <PriceMacro Key='stFuture' Value='0.25' />
    <PriceMicro Key='stEquity' Value='0.01' />
    <SpinPrice Key='stOption' Value='0.05' />
    <SpinQty Key='stEquity' Value='300' />
    <FXSpreadLimit Key='2' Value='1.75' />
    <Colors Key='colorBuyOrder' Value='-16776961' />
    <Baskets>Tech</Baskets>
    <Baskets>Energy</Baskets>
    <Baskets>Events</Baskets>
    <Charts>Daily</Charts>
    <Charts>Weekly</Charts>
    <FXBoards>Majors</FXBoards>
    <FXBoards>Crosses</FXBoards>
    <Watchlists>Main</Watchlists>
    <Watchlists>Small</Watchlists>
    <MonitoredMMIDs>ARCA</MonitoredMMIDs>
  </Prefs>
</Desktop>";

        /// <summary>
        /// Writes the state, logged in as the user when one is given, and returns its path.
        /// </summary>
        public static string Write(string userName = null)
        {
            // A new GUID-based name on every call keeps writes from overwriting each other; the
            // file is not deleted here.
            string path = Path.Combine(Path.GetTempPath(), "desktop-" + Guid.NewGuid().ToString("N") + ".xml");
            // For "trader" the root gains UserName='trader'; for null it gets no UserName
            // attribute at all.
            File.WriteAllText(path, string.Format(State, userName == null ? string.Empty : "UserName='" + userName + "'"));
            // The variable is process-wide, so a later Write points every reader at the newer
            // file.
            Environment.SetEnvironmentVariable("DESKTOP_STATE_FILE", path);
            return path;
        }
    }
}
