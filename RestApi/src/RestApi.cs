/*
 * Runs an HTTP web service of type NavService at a URI built from a host, port and service name,
 * and can limit callers to a list of IP addresses. Init must run first: it parses the address
 * list, builds m_ServiceUri and then sets Active to true. Setting Active creates a WebServiceHost,
 * routes its lifecycle events to the Opening, Opened, Closing and Closed delegates, installs
 * AllowedIpsGuard and a metadata endpoint, and opens it. Load, Unload, Terminate and Dispose start
 * or stop that host, and every successful open hands the shared Nav wrapper to NavService.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;

using DesktopApiWrapper;
using DesktopLib;

namespace RestApi
{
    /// <summary>
    /// AutoDual generates a dual COM interface from the public members, so COM clients can call
    /// Init, Load and Unload and read or set Active.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class RestApi : IDisposable
    {
        private static readonly string[] sm_SplitChars = new string[] { ",", " " };

        private const int DefaultPort = 8000;
        private const string DefaultServiceName = "DesktopService";

        /// <summary>
        /// Static, so every RestApi instance shares one wrapper; the Nav getter creates it on first
        /// use.
        /// </summary>
        private static MiroliaComWrapper sm_Nav;
        private WebServiceHost m_ServiceHost;
        private Uri m_ServiceUri;

        /// <summary>
        /// Stays null when no valid address was given, and AllowedIpsGuard then serves every
        /// caller.
        /// </summary>
        private List<IPAddress> m_AllowedIps;

        /// <summary>
        /// Public delegate fields rather than events; the Do* methods below invoke them with this
        /// and EventArgs.Empty.
        /// </summary>
        public EventHandler<EventArgs> Opening;
        public EventHandler<EventArgs> Opened;
        public EventHandler<EventArgs> Closing;
        public EventHandler<EventArgs> Closed;

        /// <summary>
        /// COM creation needs a public parameterless constructor; all setup happens in Init.
        /// </summary>
        public RestApi()
        {
        }

        public string Init(string networkInterface = null,
                           int port = DefaultPort,
                           string serviceName = null,
                           string allowedIpList = null)
        {
            return Init(networkInterface, Convert.ToString(port), serviceName,allowedIpList);
        }

        public string Init(string networkInterface,
                           string port,
                           string serviceName,
                           string allowedIpList)
        {
            // Closes any running host first, because a new URI can only take effect when a new
            // host is built.
            Active = false;

            try
            {
                if (!string.IsNullOrWhiteSpace(allowedIpList))
                {
                    // Entries that do not parse as an address are skipped without notice, and
                    // duplicates are kept; entries add to any list left by an earlier call.
                    foreach (string item in allowedIpList.Split(sm_SplitChars, StringSplitOptions.RemoveEmptyEntries))
                    {
                        IPAddress ip;

                        if (IPAddress.TryParse(item, out ip))
                        {
                            if (m_AllowedIps==null)
                            {
                                m_AllowedIps = new List<IPAddress>();
                            }
                            m_AllowedIps.Add(ip);
                        }
                    }
                }

                serviceName = string.IsNullOrWhiteSpace(serviceName) ? DefaultServiceName : serviceName;

                // With no host given, the first local DNS address that is not IPv6 site-local,
                // multicast, link-local or Teredo is used; IPv4 addresses pass all four checks.
                if (string.IsNullOrWhiteSpace(networkInterface))
                {
                    // Get host information for local computer
                    IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());

                    // Check for addresses found
                    if (ipEntry.AddressList.Length <=0)
                    {
                        throw new InvalidOperationException("No default base address specified.");
                    }

                    // find first (valid) ip v4/v6 address as host name
                    foreach(IPAddress ipa in ipEntry.AddressList)
                    {
                        // An address whose URI cannot be built is skipped and the next one is
                        // tried.
                        try
                        {
                            if (!ipa.IsIPv6SiteLocal  && 
                                !ipa.IsIPv6Multicast  && 
                                !ipa.IsIPv6LinkLocal  && 
                                !ipa.IsIPv6Teredo)
                            {
                                m_ServiceUri = new Uri(string.Format("http://{0}:{1}/{2}",ipa,port,serviceName));
                                break;
                            }
                        }
                        catch
                        {/*nop*/}
                    }

                    if (m_ServiceUri==null)
                    {
                        throw new InvalidOperationException("No valid default base address found.");
                    }
                }
                else
                {
                    m_ServiceUri = new Uri(string.Format("http://{0}:{1}/{2}",networkInterface,port,serviceName));
                }

                // Opens the host here; a failure to open lands in the catch below like any other
                // Init error.
                Active = true;
            }
            catch (Exception ex)
            {
                // Failures are both shown in a message box and returned as text, while success
                // returns null, so COM callers can test the result.
                MessageBox.Show(null,string.Format("Error when initializing: {0}", ex.Message),"RestAPI Error",MessageBoxButtons.OK);
                return ex.Message;
            }
            return null;
        }

        public static MiroliaComWrapper Nav
        {
            get { return sm_Nav??(sm_Nav=new MiroliaComWrapper()); }
        }

        protected virtual void DoOpening()
        {
          if (Opening!=null)
          {
            Opening.Invoke(this,EventArgs.Empty);
          }
        }
        protected virtual void DoOpened()
        {
            // NavService gets the wrapper only after the host has opened and before Opened
            // listeners run.
            NavService.Nav =Nav;

          if (Opened!=null)
          {
            Opened.Invoke(this,EventArgs.Empty);
          }
        }
        protected virtual void DoClosing()
        {
          if (Closing!=null)
          {
            Closing.Invoke(this,EventArgs.Empty);
          }
        }
        protected virtual void DoClosed()
        {
          if (Closed!=null)
          {
            Closed.Invoke(this,EventArgs.Empty);
          }
        }

        private int ServicePort
        {
            get 
            {
                int port;
                // The Port component is empty when the URI uses the scheme's default port, so
                // TryParse fails and -1 is returned.
                if (int.TryParse(m_ServiceUri.GetComponents(UriComponents.Port,UriFormat.Unescaped),out port))
                {
                    return port;
                }
                else
                {
                    return -1;
                }
            }
        }

        private string ServiceScheme
        {
            get {return m_ServiceUri.GetComponents(UriComponents.Scheme,UriFormat.Unescaped);}
        }
        private string ServiceHostName
        {
            get {return m_ServiceUri.GetComponents(UriComponents.Host,UriFormat.Unescaped);}
        }
        private string ServiceHostAndPort
        {
            get {return m_ServiceUri.GetComponents(UriComponents.HostAndPort,UriFormat.Unescaped);}
        }
        private string ServiceServiceName
        {
            // The path comes back without its leading slash, so it can follow the "/" in the
            // metadata URL format.
            get { return m_ServiceUri.GetComponents(UriComponents.Path, UriFormat.Unescaped); }
        }

        public bool Active
        {
            // True only while a host is held, and a host is stored only after Open has succeeded.
            get { return m_ServiceHost!=null; }
            set
            {
                if (value !=Active)
                {
                    if (value)
                    {
                        WebServiceHost tmpHost = new WebServiceHost(typeof(NavService),
                                                     new Uri(m_ServiceUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped)));
                        try
                        {
                            tmpHost.Opening += OnServiceHostOpening;
                            tmpHost.Opened  += OnServiceHostOpened;
                            tmpHost.Closing += OnServiceHostClosing;
                            tmpHost.Closed  += OnServiceHostClosed;

                            // WebHttpBinding serves plain HTTP requests on the full service URI.
                            tmpHost.AddServiceEndpoint(typeof(NavService), new WebHttpBinding(), m_ServiceUri);
                            // Added before Open, so the guard's ApplyDispatchBehavior wraps the
                            // operations when the dispatchers are built.
                            tmpHost.Description.Behaviors.Add(new AllowedIpsGuard(m_AllowedIps, null));

                            ServiceMetadataBehavior metadataBehavior = tmpHost.Description.Behaviors.Find<ServiceMetadataBehavior>();
                            if (metadataBehavior == null)
                            {
                                metadataBehavior = new ServiceMetadataBehavior
                                              {
                                                  HttpGetUrl = new Uri(string.Format("http://{0}:{1}/{2}",ServiceHostName,ServicePort + 1,ServiceServiceName)),
                                                  HttpGetEnabled = true,
                                              };

                                tmpHost.Description.Behaviors.Add(metadataBehavior);
                            }

                            tmpHost.Open();
                        }
                        catch
                        {
                            // Detaches in reverse order and aborts the half-built host, then
                            // rethrows with m_ServiceHost still null, so Active stays false.
                            tmpHost.Closed  -= OnServiceHostClosed;
                            tmpHost.Closing -= OnServiceHostClosing;
                            tmpHost.Opened  -= OnServiceHostOpened;
                            tmpHost.Opening -= OnServiceHostOpening;
                            tmpHost.Abort();

                            throw;
                        }

                        m_ServiceHost = tmpHost;
                    }
                    else
                    {
                        if (m_ServiceHost != null)
                        {
                            // Close runs while the handlers are still attached, so Closing and
                            // Closed reach listeners before the handlers are removed.
                            m_ServiceHost.Close();

                            m_ServiceHost.Closed  -= OnServiceHostClosed;
                            m_ServiceHost.Closing -= OnServiceHostClosing;
                            m_ServiceHost.Opened  -= OnServiceHostOpened;
                            m_ServiceHost.Opening -= OnServiceHostOpening;
                            m_ServiceHost = null;
                        }
                    }
                }
            }
        }

        private void OnServiceHostClosed(object sender, EventArgs e)
        {
            DoClosed();
        }

        private void OnServiceHostClosing(object sender, EventArgs e)
        {
            DoClosing();
        }

        private void OnServiceHostOpened(object sender, EventArgs e)
        {
            DoOpened();
        }

        private void OnServiceHostOpening(object sender, EventArgs e)
        {
            DoOpening();
        }

        public void Load()
        {
            Active = true;
        }

        public void Unload()
        {
            Active = false;
        }

        public void Terminate()
        {
            // Closes without detaching handlers, so Closing and Closed still reach listeners.
            if (m_ServiceHost!=null)
            {
                m_ServiceHost.Close();
            }
            m_ServiceHost = null;
        }

        public void Dispose()
        {
            Terminate();
        }

        /// <summary>
        /// Runs each operation of the service only for a caller whose address is in the allowed
        /// list; any other caller gets 403 Forbidden. Without a list every caller is served.
        /// </summary>
        private sealed class AllowedIpsGuard : IServiceBehavior, IOperationInvoker
        {
            /// <summary>
            /// Null means no restriction; the same list object is shared by every wrapper this
            /// guard creates.
            /// </summary>
            private readonly List<IPAddress> m_AllowedIps;
            /// <summary>
            /// Null in the instance registered as a behavior, which only installs wrappers; each
            /// wrapper holds the invoker of one operation.
            /// </summary>
            private readonly IOperationInvoker m_Invoker;

            public AllowedIpsGuard(List<IPAddress> allowedIps, IOperationInvoker invoker)
            {
                m_AllowedIps = allowedIps;
                m_Invoker = invoker;
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                                             Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                // Replaces the invoker of each operation on each endpoint with a guard that wraps
                // the previous invoker.
                foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                    foreach (EndpointDispatcher endpoint in channelDispatcher.Endpoints)
                        foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                            operation.Invoker = new AllowedIpsGuard(m_AllowedIps, operation.Invoker);
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public bool IsSynchronous
            {
                get { return m_Invoker.IsSynchronous; }
            }

            public object[] AllocateInputs()
            {
                return m_Invoker.AllocateInputs();
            }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                if (m_AllowedIps != null && !m_AllowedIps.Contains(CallerAddress(OperationContext.Current)))
                {
                    // A refused call gets status 403, empty outputs and a null result; the
                    // operation itself never runs.
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Forbidden;
                    outputs = new object[0];
                    return null;
                }
                return m_Invoker.Invoke(instance, inputs, out outputs);
            }

            /// <summary>
            /// The asynchronous pair goes straight to the wrapped invoker, whose IsSynchronous
            /// value decides which path the dispatcher takes.
            /// </summary>
            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                return m_Invoker.InvokeBegin(instance, inputs, callback, state);
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                return m_Invoker.InvokeEnd(instance, out outputs, result);
            }

            /// <summary>
            /// The caller's address from RemoteEndpointMessageProperty; Mono's WCF sets none, so
            /// there it comes from the HttpListenerContext behind the request.
            /// </summary>
            private static IPAddress CallerAddress(OperationContext context)
            {
                object property;
                if (context.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out property))
                    return IPAddress.Parse(((RemoteEndpointMessageProperty)property).Address);

                // Reflection reads the request context's "Context" property and its "Source"
                // property, which must hold an HttpListenerContext, and takes the remote endpoint
                // address from that request.
                object contextInfo = context.RequestContext.GetType().GetProperty("Context").GetValue(context.RequestContext, null);
                var listenerContext = (HttpListenerContext)contextInfo.GetType().GetProperty("Source").GetValue(contextInfo, null);
                return listenerContext.Request.RemoteEndPoint.Address;
            }
        }
    }
}
