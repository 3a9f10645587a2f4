/*
 * Exposes a shared desktop API wrapper as a JSON-over-HTTP WCF service, mapping each URI template
 * to one property or method of the static Nav object. A fresh instance is created for every call,
 * so the static Nav is the only state requests share, and it must be assigned before the host
 * takes requests. Most operations follow one pattern: mark the response 200, set Nav.Active,
 * delegate to the wrapper, and on an exception switch to an error status and return a fallback
 * value. Order submission, replacement and cancellation first resolve the caller's id through
 * Registrator, whose Register method the register operation calls, so clients register before
 * trading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Text;
using Api = DesktopApiWrapper;
using System.Threading;

namespace DesktopLib
{
    /// <summary>
    /// PerCall creates a new NavService for every request, so nothing can be kept in instance
    /// fields between calls; shared data lives only in the static Nav. Allowed compatibility lets
    /// the same class run whether or not the host turns ASP.NET compatibility mode on.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class NavService
    {
        /// <summary>
        /// A single wrapper instance shared by every request and every thread the host dispatches
        /// on. It must be set before the first request; while it is null, the handlers that wrap
        /// their work in try/catch turn the NullReferenceException into an error response, and the
        /// plain pass-through methods further down let it reach their caller.
        /// </summary>
        public static Api.MiroliaComWrapper Nav { get; set; }

        /// <summary>
        /// GET version returns the wrapper's NavVersion as a bare JSON string. Its shape is
        /// repeated by most handlers below: the same status-code handling, the same Active step and
        /// the same catch block.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "version", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetVersion()
        {
            // Current is null when the method runs with no WCF web operation in progress, such as
            // a direct in-process call, which is why every use of context below is null-checked.
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                // The success status is set first, so a later exception only has to overwrite it;
                // if nothing throws, the client receives 200 with the returned value.
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                // Active is set to true before any wrapper member is read; each web handler that
                // talks to Nav repeats this step ahead of its call.
                Nav.Active = true;
                return Nav.NavVersion;
            }
            catch (Exception ex)
            {
                // On failure the status becomes 400 and a text response is built from the
                // exception's ExceptionToString text.
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                
                // The returned string is what gets serialized, so the client receives the
                // exception message as a JSON string with status 400 and can only tell it from a
                // version by the status code.
                return ex.Message;
            }
        }

        /// <summary>
        /// GET about asks the wrapper to show its about box and answers with the fixed string
        /// Success.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "about", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string ShowAboutBox()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.AboutBox();

                // Success is reached only after AboutBox returns; any exception skips it, and the
                // catch answers with the exception message instead.
                return "Success";
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return ex.Message;
            }
        }

        /// <summary>
        /// GET connected reports the connection state of the wrapper.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "connected", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string IsConnected()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                // IsConnected is a bool, so bool.ToString makes the body the JSON string True or
                // False, not a JSON boolean.
                return Nav.IsConnected.ToString();
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return ex.Message;
            }
        }

        /// <summary>
        /// GET register/{id} hands the caller's id to Registrator while the wrapper is connected.
        /// The order operations later look the same id up with Registrator.GetId and reject it when
        /// the lookup is negative, so this call comes before submitting, replacing or cancelling.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "register/{id}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string Register(string id)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;

                // Registration is refused while the wrapper reports no connection; the plain
                // Exception thrown here reaches the catch, giving status 400 and the body
                // Connection not established.
                if (!Nav.IsConnected)
                    throw new Exception("Connection not established.");

                // Whatever Register returns is turned into text and uppercased with the invariant
                // culture, so the result does not depend on the server's culture settings.
                return Registrator.Register(id).ToString().ToUpperInvariant();
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return ex.Message;
            }
        }

        /// <summary>
        /// GET positions/{account} returns only the positions whose Account string equals the path
        /// value, ignoring case, so a request for abc also returns positions held under ABC.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "positions/{account}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.Position> AccountPositions(string account)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                // FindAll builds a new list. Null entries and entries with a null Account are
                // skipped instead of throwing, and when nothing matches the result is an empty
                // list, which serializes as [] rather than null.
                return Nav.PositionList.FindAll(match => match == null ? false : match.Account == null ? false : string.Compare(match.Account, account, true) == 0);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                
                // A null return is serialized as JSON null, which together with status 400
                // separates a failure from an account that has no positions.
                return null;
            }
        }


        /// <summary>
        /// GET alerts returns the wrapper's Alerts list unfiltered, or JSON null with status 400 if
        /// reading it throws.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "alerts", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.Alert> Alerts()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Alerts;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }

        /// <summary>
        /// GET positions is the unfiltered counterpart of positions/{account}. It returns every
        /// entry of PositionList, including entries the filtered variant skips for a null account.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "positions", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.Position> Positions()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.PositionList;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }

        /// <summary>
        /// GET routes returns the wrapper's Routes list as it stands.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "routes", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.Route> Routes()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Routes;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }


        /// <summary>
        /// GET accounts returns the wrapper's Accounts collection, the same collection SubmitOrder
        /// and AccountLoad search by AccountIdentifier.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "accounts", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public Api.Accounts Accounts()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Accounts;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }

        /// <summary>
        /// GET openorders/{account} filters open orders by account. An open order's Account is an
        /// object rather than a string, so the comparison uses its AccountIdentifier, again
        /// ignoring case.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "openorders/{account}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.OpenOrder> AccountOrders(string account)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                // Null orders and orders without an Account object are excluded before
                // AccountIdentifier is read, so neither can raise a NullReferenceException inside
                // the predicate.
                return Nav.OpenOrderList.FindAll(match => match == null ? false : match.Account == null ? false : string.Compare(match.Account.AccountIdentifier, account, true) == 0);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                
                return null;
            }
        }
 
        /// <summary>
        /// GET openorders returns the open orders for all accounts, straight from OpenOrderList.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "openorders", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.OpenOrder> Orders()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.OpenOrderList;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }


        /// <summary>
        /// GET orderhistory/{account} returns the order history entries whose Account string
        /// matches the path value, ignoring case. Null entries and entries with a null Account are
        /// left out, and no match gives an empty list.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "orderhistory/{account}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.OrderHistory> AccountOrderHistory(string account)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.OrderHistories.FindAll(match => match == null ? false : match.Account == null ? false : string.Compare(match.Account, account, true) == 0);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }
 
        /// <summary>
        /// GET orderhistory returns the full OrderHistories list with no filtering.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "orderhistory", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<Api.OrderHistory> OrderHistory()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.OrderHistories;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }



        /// <summary>
        /// GET events/protomod/{messages}/{port}/{encoding} hands the three path segments, still as
        /// strings, to Nav.Events and returns the EventsStart it produces. The port and encoding
        /// are not parsed here, so any rejection comes from Events and surfaces as status 400 with
        /// JSON null.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "events/protomod/{messages}/{port}/{encoding}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public Api.EventsStart Events(string messages, string port, string encoding)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Events(messages, port, encoding);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                
                return null;
            }
        }
 
        [OperationContract]
        [WebGet(UriTemplate = "events/protomod/{messages}/{port}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public Api.EventsStart EventsDefaultEncoding(string messages, string port)
        {
            // Fills in the encoding with UTF8.BodyName, which is utf-8, and reuses Events, so
            // status codes and error handling match the three-segment route. The call runs within
            // the same request, so WebOperationContext.Current inside Events is still this
            // request's context.
            return Events(messages, port, System.Text.Encoding.UTF8.BodyName);
        }

  
        /// <summary>
        /// GET process reports the hosting process id and the managed id of the thread serving this
        /// request. It touches neither Nav nor the response status, so it answers even while Nav is
        /// unset.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "process", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string ProcessInfo()
        {
            // Example result: Process ID: 4120, Thread ID: 7. The thread id can change between
            // requests because each per-call instance runs on whichever thread the host dispatches
            // it to.
            return string.Format("Process ID: {0}, Thread ID: {1}", Process.GetCurrentProcess().Id, Thread.CurrentThread.ManagedThreadId);
        }

        [OperationContract]
        [WebGet(UriTemplate = "preferences", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public Api.Preferences GetPreferences()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }

        /// <summary>
        /// POST preferences answers with the Preferences object Nav currently holds, read after
        /// Active is set, and uses the same 200/400 handling as the GET.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "preferences", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public Api.Preferences PostPreferences(Api.Preferences preferences)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }

        /// <summary>
        /// GET preferences/basketnames returns the names as the single string built by
        /// Preferences.GetBasketNames, not as a JSON array. A failure gives null with status 400.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/basketnames", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetBasketNames()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.GetBasketNames();
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }


        /// <summary>
        /// GET preferences/fxboardnames returns the board names as the single string
        /// GetFXBoardNames builds, or null with status 400 on failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/fxboardnames", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetFXBoardNames()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.GetFXBoardNames();
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }


         /// <summary>
         /// GET preferences/watchlistnames returns the watchlist names as one string from
         /// GetWatchlistNames, with null and status 400 on failure.
         /// </summary>
         [OperationContract]
        [WebGet(UriTemplate = "preferences/watchlistnames", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetWatchlistNames()
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.GetWatchlistNames();
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return null;
            }
        }

        /// <summary>
        /// GET preferences/iscurrentbasket/{name} passes the path name to
        /// Preferences.IsCurrentBasket. A GET carries no body, so RequestFormat has no input to
        /// apply to here.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/iscurrentbasket/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool IsCurrentBasket(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.IsCurrentBasket(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                // A failure returns false, the same value a genuine negative answer gives, so
                // callers must check the status code to tell the two apart.
                return false;
            }
        }

        /// <summary>
        /// GET preferences/iscurrentfxboard/{name} asks Preferences whether the named board is
        /// current; false doubles as the failure value.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/iscurrentfxboard/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool IsCurrentFXBoard(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.IsCurrentFXBoard(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return false;
            }
        }

        /// <summary>
        /// GET preferences/iscurrentwatchlist/{name} asks whether the named watchlist is current,
        /// with false and status 400 on failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/iscurrentwatchlist/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool IsCurrentWatchlist(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.IsCurrentWatchlist(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return false;
            }
        }

        /// <summary>
        /// GET preferences/ismonitoredmmid/{mmid} reads the monitored state that addmonitoredmmid
        /// and removemonitoredmmid change.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/ismonitoredmmid/{mmid}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool IsMonitoredMMID(string mmid)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.IsMonitoredMMID(mmid);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return false;
            }
        }

        /// <summary>
        /// POST preferences/removebasket/{name} is a void operation. Success is an empty body with
        /// status 200, and a failure is reported only through status 400.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/removebasket/{name}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RemoveBasket(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RemoveBasket(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/removechart/{name} removes the named chart from Preferences, reporting
        /// only through the status code.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/removechart/{name}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RemoveChart(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RemoveChart(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/removefxboard/{name} removes the named board; the result is reported
        /// only through 200 or 400.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/removefxboard/{name}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RemoveFXBoard(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RemoveFXBoard(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/removemonitoredmmid/{mmid} undoes addmonitoredmmid for the given value.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/removemonitoredmmid/{mmid}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RemoveMonitoredMMID(string mmid)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RemoveMonitoredMMID(mmid);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }
    
        /// <summary>
        /// POST preferences/removewatchlist/{name} removes the named watchlist, with the same
        /// empty-body reporting as the other removals.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/removewatchlist/{name}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RemoveWatchlist(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RemoveWatchlist(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/renamebasket/{oldname}/{newname} takes both names from path segments
        /// and passes them on in old-then-new order. Names with reserved URL characters must be
        /// URL-encoded by the client.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/renamebasket/{oldname}/{newname}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RenameBasket(string oldname, string newname)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RenameBasket(oldname, newname);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/renamechart/{oldname}/{newname} renames a chart, passing the old name
        /// first and the new name second.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/renamechart/{oldname}/{newname}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RenameChart(string oldname, string newname)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RenameChart(oldname, newname);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/renamefxboard/{oldname}/{newname} follows the same pattern for boards.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/renamefxboard/{oldname}/{newname}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RenameFXBoard(string oldname, string newname)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RenameFXBoard(oldname, newname);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST preferences/renamewatchlist/{oldname}/{newname} follows the same pattern for
        /// watchlists.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/renamewatchlist/{oldname}/{newname}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void RenameWatchlist(string oldname, string newname)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.RenameWatchlist(oldname, newname);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// GET preferences/validatenewbasketname/{name} returns whatever
        /// Preferences.ValidateNewBasketName decides. False also comes back when the check throws,
        /// with status 400 marking that case.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/validatenewbasketname/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool ValidateNewBasketName(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.ValidateNewBasketName(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                return false;
            }
        }

        /// <summary>
        /// GET preferences/validatenewchartname/{name} maps to ValidateNewChart; false means either
        /// rejected or failed, told apart only by the status code.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/validatenewchartname/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool ValidateNewChart(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.ValidateNewChart(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                return false;
            }
        }

        /// <summary>
        /// GET preferences/validatenewfxboardname/{name} checks a proposed board name through
        /// ValidateNewFXBoard.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/validatenewfxboardname/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool ValidateNewFXBoard(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.ValidateNewFXBoard(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                return false;
            }
        }

        /// <summary>
        /// GET preferences/validatenewwatchlistname/{name} checks a proposed watchlist name through
        /// ValidateNewWatchName.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/validatenewwatchlistname/{name}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public bool ValidateNewWatchName(string name)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.ValidateNewWatchName(name);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
                return false;
            }
        }

        /// <summary>
        /// POST preferences/addmonitoredmmid/{mmid} is the counterpart of removemonitoredmmid;
        /// IsMonitoredMMID reads the state these two change.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "preferences/addmonitoredmmid/{mmid}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void AddMonitoredMMID(string mmid)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                Nav.Preferences.AddMonitoredMMID(mmid);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// GET preferences/closingroute/{market} returns an empty string rather than null on
        /// failure, so the JSON body is an empty string with status 400.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/closingroute/{market}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string ClosingRoute(string market)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.ClosingRoute(market);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// GET preferences/defaultqty/{type} converts the path text to a SecurityTypeValues member
        /// before the wrapper is touched, and returns 0 on failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/defaultqty/{type}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public int DefaultQty(string type)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                // Enum.Parse with ignoreCase accepts any casing of a member name and also a
                // numeric string, even one that matches no named member. An unknown name throws
                // ArgumentException, which becomes status 400 and the return value 0. Parsing
                // comes before Active is set, so a bad type never reaches Nav.
                Api.SecurityTypeValues secType = (Api.SecurityTypeValues)Enum.Parse(typeof(Api.SecurityTypeValues), type, true);
                Nav.Active = true;
                return Nav.Preferences.DefaultQty(secType);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return 0;
            }
        }

        /// <summary>
        /// GET preferences/fxspreadlimit/{index} parses the index segment into an int before asking
        /// the wrapper for that limit.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/fxspreadlimit/{index}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public double FXSpreadLimit(string index)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                // Convert.ToInt32 turns the segment 3 into 3, but throws FormatException for text
                // such as abc and OverflowException for values beyond Int32 such as 3000000000.
                // Both land in the catch and yield 0.0 with status 400.
                int limit = Convert.ToInt32(index);
                Nav.Active = true;
                return Nav.Preferences.FXSpreadLimit(limit);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return 0.0;
            }
        }

        /// <summary>
        /// GET preferences/orderroute/{market} behaves like closingroute and returns an empty
        /// string when the lookup fails.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/orderroute/{market}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string OrderRoute(string market)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.OrderRoute(market);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// GET preferences/ordertype/{market} returns the order type as a plain int, with 0 on
        /// failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/ordertype/{market}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public int OrderType(string market)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                return Nav.Preferences.OrderType(market);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return 0;
            }
        }

        /// <summary>
        /// GET preferences/pricemacro/{type} uses the same type parsing as defaultqty and returns
        /// 0.0 on failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/pricemacro/{type}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public double PriceMacro(string type)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Api.SecurityTypeValues secType = (Api.SecurityTypeValues)Enum.Parse(typeof(Api.SecurityTypeValues), type, true);
                Nav.Active = true;
                return Nav.Preferences.PriceMacro(secType);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return 0.0;
            }
        }

        /// <summary>
        /// GET preferences/pricemicro/{type} uses the same case-insensitive enum parsing, with 0.0
        /// on failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/pricemicro/{type}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public double PriceMicro(string type)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Api.SecurityTypeValues secType = (Api.SecurityTypeValues)Enum.Parse(typeof(Api.SecurityTypeValues), type, true);
                Nav.Active = true;
                return Nav.Preferences.PriceMicro(secType);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return 0.0;
            }
        }

        /// <summary>
        /// GET preferences/spinprice/{type} parses the type the same way and returns 0.0 with
        /// status 400 on failure.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "preferences/spinprice/{type}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public double SpinPrice(string type)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Api.SecurityTypeValues secType = (Api.SecurityTypeValues)Enum.Parse(typeof(Api.SecurityTypeValues), type, true);
                Nav.Active = true;
                return Nav.Preferences.SpinPrice(secType);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }

                return 0.0;
            }
        }

        /// <summary>
        /// SpinQty and the methods after it carry no OperationContract, so WCF does not expose them
        /// over HTTP and only in-process callers reach them. They neither set Active nor catch
        /// exceptions, so a null Nav or a failure inside Preferences goes straight to the caller.
        /// </summary>
        public int SpinQty(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.SpinQty(type);
        }

        /// <summary>
        /// Forwards the security type to Preferences.QuantityWarning and returns its int unchanged.
        /// </summary>
        public int QuantityWarning(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.QuantityWarning(type);
        }

        /// <summary>
        /// Unlike its neighbours, this pass-through takes the market as a string and forwards it
        /// unchanged.
        /// </summary>
        public int TimeInForce(string market)
        {
            return Nav.Preferences.TimeInForce(market);
        }

        /// <summary>
        /// Returns TrailingFixed for the given type directly from Preferences.
        /// </summary>
        public double TrailingFixed(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TrailingFixed(type);
        }

        public int TrailingFormat(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TrailingFormat(type);
        }

        public double TrailingPercent(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TrailingPercent(type);
        }

        /// <summary>
        /// TTOFormat and the TTO methods after it forward the security type to the Preferences
        /// member of the same name.
        /// </summary>
        public int TTOFormat(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOFormat(type);
        }

        public double TTOLowerFixed(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOLowerFixed(type);
        }

        public double TTOLowerPercent(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOLowerPercent(type);
        }

        public double TTOStopFixed(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOStopFixed(type);
        }

        public double TTOStopPercent(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOStopPercent(type);
        }

        public double TTOTargetFixed(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOTargetFixed(type);
        }

        public double TTOTargetPercent(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOTargetPercent(type);
        }

        public double TTOUpperFixed(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOUpperFixed(type);
        }

        public double TTOUpperPercent(Api.SecurityTypeValues type)
        {
            return Nav.Preferences.TTOUpperPercent(type);
        }


        /// <summary>
        /// Maps a type name, matched without regard to case, to one of seven wrapper enums that
        /// GetEnumValues can list; any other name yields null. For example OrderTypeValues and
        /// ordertypevalues both become ORDERTYPEVALUES and select Api.OrderTypeValues.
        /// </summary>
        private static Type FindType(string typeName)
        {
            // A null typeName would throw here; GetEnumValues rejects blank input before calling.
            switch (typeName.ToUpper())
            {
                case "BUYSELLVALUES":
                    return typeof(Api.BuySellValues);

                case "TIMEINFORCEVALUES":
                    return typeof(Api.TimeInForceValues);

                case "CAPACITYVALUES":
                    return typeof(Api.CapacityValues);

                case "ORDERTYPEVALUES":
                    return typeof(Api.OrderTypeValues);

                case "VOLTYPE":
                    return typeof(Api.VolType);

                case "CONDITIONALORDERTYPES":
                    return typeof(Api.ConditionalOrderTypes);

                case "GROUPTYPE":
                    return typeof(Api.GroupType);

                // Unlisted names fall through to null, which GetEnumValues turns into an empty
                // list.
                default:
                    return null;
            }
        }
        /// <summary>
        /// GET typedvalues/{type} lists the member names of the enum FindType picks. It sets no
        /// status code, so every outcome uses the default 200: JSON null for blank input or an
        /// exception, [] for an unknown name, and the names otherwise.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "typedvalues/{type}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public List<string> GetEnumValues(string type)
        {
            try
            {
                // Null, empty or whitespace-only input returns JSON null before FindType sees it.
                if (string.IsNullOrWhiteSpace(type))
                    return null;

                // The list exists before the lookup so that an unknown name can return it empty.
                List<string> strings = new List<string>();
                Type enumType = FindType(type);
                // IsEnum is checked because Enum.GetNames throws ArgumentException for a non-enum
                // type; an unknown name returns the list still empty.
                if (enumType == null || !enumType.IsEnum)
                    return strings;

                // GetNames orders the names by their underlying values, so for voltype the
                // response lists the Api.VolType members in that order.
                var names = Enum.GetNames(enumType);
                foreach (string name in names)
                {
                    strings.Add(name);
                }

                return strings;
            }
            catch (Exception)
            {
                // Any exception is swallowed and reported as JSON null, with the status left at
                // its default.
                return null;
            }
        }




        /// <summary>
        /// Parses value as an int, returning 0 for null, empty or non-numeric text and for numbers
        /// outside Int32. So 42 gives 42, and 4.2 gives 0.
        /// </summary>
        private int AsInt(string value)
        {
            int val;
            if (!int.TryParse(value, out val))
                return 0;
            return val;
        }

        /// <summary>
        /// Parses with the current culture's number format, so how a decimal separator is read
        /// depends on the server's culture; text that cannot be parsed gives 0.0.
        /// </summary>
        private double AsDouble(string value)
        {
            double val;
            if (!double.TryParse(value, out val))
                return 0.0;
            return val;
        }

        /// <summary>
        /// Null or unparseable text returns DateTime.MinValue, standing for no date; parsing
        /// follows the current culture.
        /// </summary>
        private DateTime AsDateTime(string value)
        {
            DateTime val;
            if (!DateTime.TryParse(value, out val))
                return DateTime.MinValue;
            return val;
        }

        /// <summary>
        /// bool.TryParse accepts only true or false in any casing, with surrounding whitespace
        /// allowed. Anything else, such as 1 or yes, returns defaultValue, which is false unless
        /// the caller passes another value.
        /// </summary>
        private bool AsBool(string value, bool defaultValue = false)
        {
            bool val;
            if (!bool.TryParse(value, out val))
                return defaultValue;
            return val;
        }

        /// <summary>
        /// POST replaceorder/{id}/{orderid} replaces an existing order using the fields of the JSON
        /// body and returns the message Nav.ReplaceOrder produces. Unlike most handlers, failures
        /// use status 500 and return the full ExceptionToString text as the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "replaceorder/{id}/{orderid}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public string ReplaceOrder(string id, string orderid, OrderInfo orderInfo)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                // GetId maps the registered id to the wrapper's numeric identifier. A negative
                // value means the id is not registered, and the ArgumentException tells the client
                // to call register first.
                int navId = Registrator.GetId(id);
                if (navId < 0)
                    throw new ArgumentException(string.Format("The identifier '{0}' was not found. Be sure to register using the 'register' method before placing or replacing orders.", id));

                // The body is checked only after the id, so an unregistered caller who sends no
                // body sees the registration error first.
                if (orderInfo == null)
                    throw new ArgumentNullException("orderInfo");


                Nav.Active = true;
                // orderInfo.Message goes in as the last argument and the returned value overwrites
                // it, so the response is the message as the wrapper returns it.
                orderInfo.Message = Nav.ReplaceOrder(navId, orderid
                                                    , orderInfo.Volume, orderInfo.DisplayQuantity, orderInfo.OrderType, orderInfo.Tif, orderInfo.Price, orderInfo.StopPrice, orderInfo.PriceOther,
                                                    orderInfo.PriceOther2, orderInfo.ConditionalOrderType, orderInfo.ConditionalPriceDesired, orderInfo.ManuallyPlaced, orderInfo.Message
                                                    );
                return orderInfo.Message;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    // The text response is built before the status is set to 500, and the same
                    // ExceptionToString text is returned as the serialized body.
                    context.CreateTextResponse(ex.ExceptionToString());
                    context.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                    return ex.ExceptionToString();
                }
            }
            // Reached only when an exception occurred with no web context; a successful call
            // returns inside the try.
            return null;
        }

        /// <summary>
        /// POST submitorder/{id} places a new order from the JSON body for a registered id and
        /// returns the order token from Nav.SubmitOrder. Errors are handled as in replaceorder:
        /// status 500 and the exception text as the body.
        /// </summary>
        [WebInvoke(UriTemplate = "submitorder/{id}", Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract]
        public string SubmitOrder(string id, OrderInfo orderInfo)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                int navId = Registrator.GetId(id);
                if (navId < 0)
                    throw new ArgumentException(string.Format("The identifier '{0}' was not found. Be sure to register using the 'register' method before placing or replacing orders.", id));


                if (orderInfo == null)
                    throw new ArgumentNullException("orderInfo");

                Nav.Active = true;
                // Find returns the first account whose AccountIdentifier matches
                // orderInfo.Account, ignoring case, or null. A missing account stops the order
                // before anything reaches Nav.SubmitOrder.
                Api.Account sendingAccount = Nav.Accounts.Find(match => string.Compare(match.AccountIdentifier, orderInfo.Account, true) == 0);
                if (sendingAccount == null)
                    throw new ArgumentOutOfRangeException(string.Format("Account '{0}' not found.", orderInfo.Account));

                // The account object found above stands in for the account string from the body.
                // The body's OrderToken goes in as an argument and is overwritten by the token the
                // wrapper returns, which becomes the response; the final argument is passed as
                // null.
                orderInfo.OrderToken = Nav.SubmitOrder(navId, orderInfo.BuySell, orderInfo.Volume, orderInfo.Symbol, orderInfo.Price, orderInfo.StopPrice, orderInfo.Tif, orderInfo.Capacity, orderInfo.OrderType, orderInfo.VolType, orderInfo.DisplayQuantity, sendingAccount, orderInfo.Market, orderInfo.PriceOther,
                                                        orderInfo.PriceOther2, orderInfo.UtcTimeExpire, orderInfo.ExpMonth, orderInfo.ExpYear, orderInfo.StrikePrice, orderInfo.ConditionalSymbol,
                                                        orderInfo.ConditionalOrderType, orderInfo.ConditionalPriceDesired, orderInfo.GroupType, orderInfo.GroupId, orderInfo.ManuallyPlaced, orderInfo.OrderToken, null);
                return orderInfo.OrderToken;
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.CreateTextResponse(ex.ExceptionToString());
                    context.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                    return ex.ExceptionToString();
                }
            }
            return null;
        }

        /// <summary>
        /// POST cancelorder/{id}/{orderid} cancels the order named by orderid for a registered id.
        /// The message parameter is not a path variable, so WCF reads it from the bare JSON body.
        /// The operation returns no body, and failures use 400, not the 500 of submit and replace.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "cancelorder/{id}/{orderid}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract]
        public void CancelOrder(string id, string orderid, string message)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                // The same registration check as submit and replace applies: an id that
                // Registrator cannot resolve stops the cancel with status 400.
                int navId = Registrator.GetId(id);
                if (navId < 0)
                    throw new ArgumentException(string.Format("The identifier '{0}' was not found. Be sure to register using the 'register' method before placing or replacing orders.", id));

                Nav.Active = true;
                // A missing message is replaced by an empty string before the call, so
                // Nav.CancelOrder never receives null for it.
                message = Nav.CancelOrder(orderid, message ?? string.Empty);
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }

        /// <summary>
        /// POST account/load/{account} finds the account by identifier, ignoring case, and calls
        /// its Load method. An unknown account gives status 400, and nothing is loaded.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "account/load/{account}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        public void AccountLoad(string account)
        {
            WebOperationContext context = WebOperationContext.Current;
            try
            {
                if (context != null)
                    context.OutgoingResponse.StatusCode = HttpStatusCode.OK;

                Nav.Active = true;
                // Nav.Accounts is searched with the same case-insensitive match SubmitOrder uses;
                // a null result throws before Load is reached.
                Api.Account navAccount = Nav.Accounts.Find(match => string.Compare(match.AccountIdentifier, account, true) == 0);
                if (navAccount == null)
                    throw new ArgumentOutOfRangeException(string.Format("Account '{0}' not found.", account));

                navAccount.Load();
            }
            catch (Exception ex)
            {
                if (context != null)
                {
                    context.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                    context.CreateTextResponse(ex.ExceptionToString());
                }
            }
        }
    }
}
