using System;

namespace Host
{
    /// <summary>
    /// Plays the host program of RestApi: Init and Load, then Unload and Terminate once Enter is
    /// pressed or the input ends.
    /// </summary>
    public static class Program
    {
        private const string DefaultInterface = "127.0.0.1";
        private const string DefaultPort = "8000";
        private const string DefaultServiceName = "DesktopService";

        /// <summary>
        /// Arguments: interface, port, service name and allowed address list, each optional.
        /// </summary>
        public static int Main(string[] args)
        {
            string networkInterface = args.Length > 0 ? args[0] : DefaultInterface;
            string port = args.Length > 1 ? args[1] : DefaultPort;
            string serviceName = args.Length > 2 ? args[2] : DefaultServiceName;
            string allowedIpList = args.Length > 3 ? args[3] : null;

            var api = new RestApi.RestApi();
            string error = api.Init(networkInterface, port, serviceName, allowedIpList);
            if (error != null)
            {
                Console.Error.WriteLine(error);
                return 1;
            }

            api.Load();
            Console.WriteLine("Serving http://{0}:{1}/{2}/ until Enter is pressed.", networkInterface, port, serviceName);
            Console.ReadLine();
            api.Unload();
            api.Terminate();
            return 0;
        }
    }
}
