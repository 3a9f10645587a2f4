/*
 * Tests the RestApi host object directly and runs the Host and Client example programs under mono.
 * Init returns null on success and an error text on failure. The tests check its lifecycle events,
 * its filter on caller addresses, and the error dialog it shows. Run starts an example with its
 * standard streams redirected, so a test can read what the example prints and stop the host by
 * closing its input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuickRest;
using Xunit;

namespace Backend.Tests
{
    [Collection("Service")]
    public class HostTests
    {
        private static string Example(string name)
        {
            // The path climbs four levels from the test output directory into the example's own
            // build folder.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples", name, "bin/Debug/net48", name + ".exe"));
        }

        private static Process Run(string name, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Example(name) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            return Process.Start(info);
        }

        [Fact]
        public void InitAndTerminateRaiseOpeningOpenedClosingAndClosed()
        {
            var api = new RestApi.RestApi();
            var raised = new List<string>();
            api.Opening += (s, e) => raised.Add("Opening");
            api.Opened += (s, e) => raised.Add("Opened");
            api.Closing += (s, e) => raised.Add("Closing");
            api.Closed += (s, e) => raised.Add("Closed");
            int port = ServiceFixture.FreePortPair();

            // A null allowed list serves any caller, and the service name becomes the first path
            // segment.
            Assert.Null(api.Init("127.0.0.1", port, "Other", null));
            Assert.Equal(new[] { "Opening", "Opened" }, raised);
            // The version comes back as a JSON string, so the quotes are part of the text.
            Assert.Equal("\"9.1\"", string.Format("http://127.0.0.1:{0}/Other/version", port).RestGet());

            api.Terminate();
            Assert.Equal(new[] { "Opening", "Opened", "Closing", "Closed" }, raised);
            Assert.False(api.Active);
        }

        [Fact]
        public void InitWithAnAllowedListServesOnlyTheCallersInIt()
        {
            var api = new RestApi.RestApi();
            int port = ServiceFixture.FreePortPair();
            string version = string.Format("http://127.0.0.1:{0}/Allowed/version", port);

            Assert.Null(api.Init("127.0.0.1", port, "Allowed", "127.0.0.2"));
            Assert.Contains("(403)", Assert.Throws<TypedRestException>(() => version.RestGet()).Message);
            Assert.Null(api.Init("127.0.0.1", port, "Allowed", "127.0.0.1"));
            Assert.Equal("\"9.1\"", version.RestGet());
            api.Terminate();
        }

        [Fact]
        public void InitShowsItsErrorDialogAndReturnsTheError()
        {
            var api = new RestApi.RestApi();
            string error = null;
            // Init runs on a worker thread, so the test can find and close the error dialog while
            // Init waits. The port text that is not a number is what causes the error.
            var init = new Thread(() => error = api.Init("127.0.0.1", "notaport", null, null));
            init.Start();

            Form dialog = null;
            // Polls the open forms every 100 ms for up to 200 tries, about 20 seconds, and matches
            // the dialog by its caption.
            for (int wait = 0; dialog == null && wait < 200; wait++)
            {
                Thread.Sleep(100);
                dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "RestAPI Error");
            }
            Assert.NotNull(dialog);
            // Close is invoked on the dialog's own thread, as WinForms requires.
            dialog.Invoke((Action)dialog.Close);

            Assert.True(init.Join(10000));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.False(api.Active);
        }

        [Fact]
        public void TheStartServesTheStateAndTheClientPrintsItsOpenOrders()
        {
            // The state is written before the host starts, so the host serves that user's
            // accounts.
            TestDesktop.Write("trader");
            int port = ServiceFixture.FreePortPair();
            using (Process host = Run("Host", "127.0.0.1", port.ToString()))
            {
                string address = string.Format("http://127.0.0.1:{0}/DesktopService/", port);
                // The first line the host prints must hold its base address, which also shows it
                // is ready for requests.
                Assert.Contains(address, host.StandardOutput.ReadLine());
                Assert.Equal("\"9.1\"", (address + "version").RestGet());
                // The submit key comes from register/1. The Client program later prints this order
                // among the open orders.
                ServiceFixture.Send(address + "submitorder/" + (address + "register/1").RestGet().Deserialize<string>(), new DesktopLib.OrderInfo
                {
                    Account = "A2", BuySell = DesktopApiWrapper.BuySellValues.Buy, Volume = 3, Symbol = "TSLA", Price = 9,
                });

                using (Process client = Run("Client", address))
                {
                    string printed = client.StandardOutput.ReadToEnd();
                    Assert.True(client.WaitForExit(30000));
                    Assert.Contains("Version: 9.1", printed);
                    Assert.Contains("Account A2", printed);
                    Assert.Contains("3 TSLA at 9", printed);
                }

                // Closing standard input makes the host shut down, and it must exit with code 0
                // within 30 seconds.
                host.StandardInput.Close();
                Assert.True(host.WaitForExit(30000));
                Assert.Equal(0, host.ExitCode);
            }
        }
    }
}
