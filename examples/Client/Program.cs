/*
 * Sends three GET requests to the service through QuickRest's string extensions and prints one
 * line per result. Each resource name is appended directly to the address, so the address must end
 * in a slash; without it the requests go to paths such as ".../DesktopServiceversion".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DesktopRestAPITest;
using QuickRest;

namespace Client
{
    /// <summary>
    /// Reads the service's version, accounts and open orders with QuickRest and prints them.
    /// </summary>
    public static class Program
    {
        private const string DefaultAddress = "http://127.0.0.1:8000/DesktopService/";

        /// <summary>
        /// Declares only the fields that Main prints.
        /// </summary>
        [DataContract]
        public class Account
        {
            [DataMember]
            public string AccountIdentifier { get; set; }

            [DataMember]
            public string CustomAccountName { get; set; }

            [DataMember]
            public double CurrentEquity { get; set; }
        }

        /// <summary>
        /// Argument: the service's address, ending in a slash.
        /// </summary>
        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : DefaultAddress;

            // The version is fetched as a raw reply and then deserialized as a string. The two
            // lists below are deserialized by RestGet<T> in one step.
            Console.WriteLine("Version: {0}", (address + "version").RestGet().Deserialize<string>());
            foreach (Account account in (address + "accounts").RestGet<List<Account>>())
                Console.WriteLine("Account {0} ({1}): equity {2}", account.AccountIdentifier, account.CustomAccountName, account.CurrentEquity);
            foreach (OpenOrder order in (address + "openorders").RestGet<List<OpenOrder>>())
                Console.WriteLine("Order {0}: {1} {2} {3} at {4}, {5}", order.OrderNumber, order.BuySell, order.Quantity, order.Symbol, order.Price, order.Route);
            return 0;
        }
    }
}
