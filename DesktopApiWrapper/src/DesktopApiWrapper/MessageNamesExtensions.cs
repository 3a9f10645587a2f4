using System;
using System.Collections.Generic;

namespace DesktopApiWrapper
{
    public static class MessageNamesExtensions
    {
        /// <summary>
        /// Maps client event names to message categories; several events share one category, so a
        /// category alone cannot identify the event.
        /// </summary>
        private static Dictionary<string, MessageNames> sm_EventNames = new Dictionary<string, MessageNames>
            { 
                { "HealthUpdate", MessageNames.HealthUpdate }, { "AlertAdded", MessageNames.Alerts }, { "AlertsRefresh", MessageNames.Alerts },
                { "CriticalShutdown", MessageNames.Misc }, { "LogonDeny", MessageNames.Logon }, { "LogonSucceed", MessageNames.Logon }, 
                { "AccountLoaded", MessageNames.Accounts }, { "AccountLoading", MessageNames.Accounts }, { "AccountUnavailable", MessageNames.Accounts }, 
                { "AccountsListBuilt", MessageNames.Accounts }, { "Acknowledge", MessageNames.Acknowledge }, { "BalanceUpdate", MessageNames.BalanceUpdate }, 
                { "CancelPlaced", MessageNames.Cancel }, { "CancelRejected", MessageNames.Cancel }, { "ClientLogonSucceed", MessageNames.Logon }, 
                { "Close", MessageNames.Close }, { "Connected", MessageNames.Connected }, { "DefaultAccountChanged", MessageNames.Accounts }, 
                { "Execute", MessageNames.Execute }, { "HistoryAdded", MessageNames.HistoryAdded }, { "JournalSubmit", MessageNames.JournalSubmit }, 
                { "PositionAdded", MessageNames.Positions }, { "PositionStrategyGroupAdded", MessageNames.Positions }, 
                { "PositionStrategyGroupRemoved", MessageNames.Positions }, { "PositionStrategyGroupUpdated", MessageNames.Positions }, 
                { "PositionUpdated", MessageNames.Positions }, { "Remove", MessageNames.Remove }, { "ReplacePlaced", MessageNames.Replace }, 
                { "ReplaceRejected", MessageNames.Replace }, { "Submit", MessageNames.Submit }, { "BasketAdded", MessageNames.Baskets }, 
                { "BasketRemoved", MessageNames.Baskets }, { "BasketRenamed", MessageNames.Baskets }, { "ChartAdded", MessageNames.Charts }, 
                { "ChartRemoved", MessageNames.Charts }, { "ChartRenamed", MessageNames.Charts }, { "FXBoardAdded", MessageNames.FXBoards }, 
                { "FXBoardRemoved", MessageNames.FXBoards }, {  "FXBoardRenamed", MessageNames.FXBoards }, { "PrefsChanged", MessageNames.PrefsChanged },
                { "WatchlistAdded", MessageNames.Watchlists }, { "WatchlistRemoved", MessageNames.Watchlists }, { "WatchlistRenamed", MessageNames.Watchlists }
            };

        /// <summary>
        /// Counts set bits by clearing the lowest one each pass, e.g. 12 (1100) -&gt; 8 (1000)
        /// -&gt; 0, giving 2.
        /// </summary>
        private static int Bitcount(int n) 
        {
            int count = 0;
            while (n != 0) {
                count++;
                n &= (n - 1) ;
            }
            return count;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any event name missing from the map, so every new
        /// client event must be added there first.
        /// </summary>
        public static MessageNames ToMessageName(this string eventName)
        {
            MessageNames messageName;
            if(sm_EventNames.TryGetValue(eventName, out messageName))
                return messageName;

            throw new ArgumentOutOfRangeException("eventName", string.Format("Event name '{0}' does not have a message name. Please add it to the list of names in '{1}'", eventName, typeof(MessageNamesExtensions).Name));
        }
        
        /// <summary>
        /// Returns an enumeration describing each bit flag in the expanded list
        /// </summary>
        /// <param name="messageNames">Collection to expand</param>
        /// <param name="includeZero">True to inclue a Zero value in the list of names</param>
        /// <returns>An enumeratable list of individual names that are bit values in the collection</returns>
        public static IEnumerable<MessageNames> For(this MessageNames messageNames, bool includeZero = false)
        {
            // Only single-bit members (and zero if asked) are yielded, so combined members never
            // appear twice in the expansion.
            foreach (var value in Enum.GetValues(typeof(MessageNames)))
            {
                var intValue = Convert.ToInt32(value);
                int bitCount = Bitcount(intValue);

                if (bitCount == 1 || (includeZero && bitCount == 0))
                {
                    // A zero member never passes this test because the mask with zero is always
                    // zero, so includeZero has no visible effect here.
                    if ((messageNames & (MessageNames)value) != 0)
                        yield return (MessageNames)value;
                }
            }
        }

        /// <summary>
        /// Call an action for each bit flag in the expanded message names
        /// </summary>
        /// <param name="messageNames">Collection to expand</param>
        /// <param name="action">Action to perform on each expanded value</param>
        /// <param name="includeZero">True to inclue a Zero value in the list of names</param>
        public static void ForEach(this MessageNames messageNames, Action<MessageNames> action, bool includeZero = true)
        {
            // Defaults includeZero to true, unlike For, which defaults to false.
            foreach(var value in messageNames.For(includeZero))
                action(value);
        }

        /// <summary>
        /// Returns a List of names in the message names.
        /// </summary>
        /// <param name="messageNames">Collection to get the list from</param>
        /// <returns>List of name values in the collection</returns>
        public static List<string> NameList(this MessageNames messageNames)
        {
            var result = new List<string>();
            messageNames.ForEach((MessageNames name) => { result.Add(name.ToString()); } );

            return result;
        }

        /// <summary>
        /// Returns the enumeration as a comma delimited list of names.
        /// </summary>
        /// <param name="messageNames">Collection to get the list from</param>
        /// <returns>Comma delimited list</returns>
        public static string Names(this MessageNames messageNames)
        {
            return String.Join(",", NameList(messageNames));
        }

        /// <summary>
        /// Case-insensitive; a comma list such as "logon,alerts" parses to the combined flags, and
        /// an unknown name throws.
        /// </summary>
        public static MessageNames ToMessageNames(this string value)
        {
            return (MessageNames)Enum.Parse(typeof(MessageNames), value, true);
        }

        public static MessageNames ToMessageNames(this IEnumerable<string> values)
        {
            // An empty sequence joins to an empty string, which Enum.Parse rejects with an
            // exception.
            return String.Join(",", values).ToMessageNames();
        }
    }
}
