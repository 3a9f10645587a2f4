using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace QuickRest {
	public static class TypedRestClientJson {
		private const string WebMethodGet = "GET";
		private const string WebMethodPost = "POST";
		private const string WebMethodDelete = "DELETE";
		private const string DefaultWebMethod = "GET";
		private const string ContentType = "application/json";

		/// <summary>
		/// Only these statuses count as success. Other 2xx codes, such as 205 or 206, are treated
		/// as failures by the synchronous paths.
		/// </summary>
		private static readonly List<HttpStatusCode> sm_GoodResponses = new List<HttpStatusCode> {
			HttpStatusCode.OK,
			HttpStatusCode.Accepted,
			HttpStatusCode.Created,
			HttpStatusCode.NoContent,
			HttpStatusCode.NonAuthoritativeInformation
		};

		/// <summary>
		/// Shared by every request in the process. It only encodes request bodies; replies are
		/// decoded by StreamReader's default UTF-8 handling. It must not be set to null, because
		/// StringToData would then fail.
		/// </summary>
		private static Encoding sm_DefaultEncoding = Encoding.UTF8;

		public static Encoding DefaultEncoding {
			get {
				return sm_DefaultEncoding;
			}
			set {
				sm_DefaultEncoding = value;
			}
		}

		/// <summary>
		///		Lower-cases every character found inside <code>{...}</code> tokens, leaving the rest untouched.
		/// </summary>
		private static string LowerCaseTokens(IEnumerable<char> value) {
			StringBuilder builder = new StringBuilder();
			bool inToken = false;

			foreach (char character in value) {
				switch (character) {
					case '{':
						inToken = true;
						builder.Append(character);
						break;
					case '}':
						inToken = false;
						builder.Append(character);
						break;
					default:
						builder.Append(inToken ? Char.ToLowerInvariant(character) : character);
						break;
				}
			}

			return builder.ToString();
		}

		/// <summary>
		///		Replaces the <code>{xyz}</code> template strings in <paramref name="mask"/> with the values in <paramref name="arguments"/>.
		/// </summary>
		private static string ResolveArguments(string mask, IDictionary<string, string> arguments = null) {
			if (String.IsNullOrEmpty(mask)) {
				throw new ArgumentNullException("mask");
			}

			string result = LowerCaseTokens(mask);

			if (arguments != null && arguments.Count > 0) {
				// Values are inserted as given, without URL escaping. Replacements run in
				// dictionary order, so a value containing "{key}" can be replaced by a later
				// argument. Of keys differing only in case, the first one enumerated wins.
				foreach (KeyValuePair<string, string> argument in arguments) {
					if (!String.IsNullOrEmpty(argument.Key)) {
						string token = LowerCaseTokens("{" + argument.Key + "}");
						// A null value removes the token. Tokens with no matching key stay in the
						// string, braces included, when it reaches new Uri.
						result = result.Replace(token, argument.Value ?? String.Empty);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Membership in sm_GoodResponses is the only test, so 3xx and other codes not listed count
		/// as failures.
		/// </summary>
		private static bool IsGoodResponse(HttpWebResponse response) {
			return sm_GoodResponses.Contains(response.StatusCode);
		}

		/// <summary>
		/// Throws for empty input too, so an empty body is never written to the request.
		/// </summary>
		private static byte[] StringToData(string data) {
			if (String.IsNullOrEmpty(data)) {
				throw new ArgumentNullException("data");
			}

			return DefaultEncoding.GetBytes(data);
		}

		/// <summary>
		/// Runs on the thread that completes the request, not the caller's. Error statuses reach
		/// here as the WebException thrown by EndGetResponse, never wrapped in TypedRestException,
		/// and no status list is checked. Without an ErrorAction the failure is dropped, since a
		/// rethrow on that thread, where no caller can catch it, would end the process.
		/// </summary>
		private static void AsyncResultCallback<T>(IAsyncResult asyncResult) {
			// A null state returns silently, but a state of another type makes this cast throw.
			AsyncResultData<T> resultData = (AsyncResultData<T>)asyncResult.AsyncState;

			if (resultData == null) {
				return;
			}

			try {
				HttpWebResponse response = resultData.Request.EndGetResponse(asyncResult) as HttpWebResponse;

				if (response == null) {
					throw new TypedRestException(String.Empty, resultData.Request.Address, "Remote service returned invalid response.", 0);
				}

				Stream responseStream = response.GetResponseStream();

				// With no response stream, neither Action nor ErrorAction is called.
				if (responseStream != null) {
					using (responseStream) {
						using (StreamReader reader = new StreamReader(responseStream)) {
							string responseText = reader.ReadToEnd();

							// An empty body, such as a 204 reply to a delete, is reported as an
							// error rather than passed to Action.
							if (String.IsNullOrEmpty(responseText)) {
								throw new InvalidOperationException("Unable to retreive information from remote server.");
							}

							// Even on the string overloads the body goes through
							// Serializers.Deserialize, so an async string callback gets the
							// deserialized value, while the synchronous string methods return the
							// raw text.
							T value = Serializers.Deserialize<T>(responseText);
							resultData.Action(value);
						}
					}
				}
			}
			catch (Exception ex) {
				if (resultData.ErrorAction == null) {
					return;
				}

				try {
					// The response text is always empty here. Request.Address is the final address
					// after any redirects, which can differ from the one requested.
					resultData.ErrorAction(ex, String.Empty, resultData.Request.Address);
				}
				catch {
				}
			}
		}

		private static string HttpRequestString(this Uri uri, string method = DefaultWebMethod, NameValueCollection headers = null, ICredentials credentials = null,
				string dataToSend = null, bool useDefaultCredentials = false, Action<Exception, String, Uri> errorFunction = null, Action<string> asyncCallback = null) {
			string responseText = String.Empty;

			try {
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);

				if (headers != null) {
					// HttpWebRequest rejects restricted headers such as Accept, Content-Type or
					// Content-Length when they are added through Headers.
					request.Headers.Add(headers);
				}

				// Explicit credentials take precedence, and useDefaultCredentials is then ignored.
				// Every public method passes false or leaves it at the default.
				if (credentials != null) {
					request.Credentials = credentials;
				}
				else if (useDefaultCredentials) {
					request.UseDefaultCredentials = true;
				}

				// The request goes out as a GET, and the delete is signalled only by the
				// X-Http-Method-Override header, so the service must honour that header. Setting
				// it here, after the caller's headers were added, replaces any value the caller
				// supplied.
				if (String.Compare(method, WebMethodDelete, true) == 0) {
					request.Method = WebMethodGet;
					request.Headers["X-Http-Method-Override"] = WebMethodDelete;
				}
				else if (String.Compare(method, WebMethodPost, true) == 0 && dataToSend != null) {
					request.Method = WebMethodPost;
					// The string is passed through Serializers.Serialize rather than written raw.
					// This path sets no Content-Type or Accept, unlike the typed path.
					byte[] data = StringToData(Serializers.Serialize<string>(dataToSend));
					// ContentLength must be set before GetRequestStream is opened, because
					// HttpWebRequest refuses the change afterwards. An empty serialized body
					// throws in StringToData.
					request.ContentLength = data.Length;

					using (Stream requestStream = request.GetRequestStream()) {
						requestStream.Write(data, 0, data.Length);
					}
				}

				// In async mode the method returns null at once. Failures up to this point, such
				// as writing the request body, are still raised synchronously through the outer
				// catch.
				if (asyncCallback != null) {
					request.BeginGetResponse(new AsyncCallback(AsyncResultCallback<string>), new AsyncResultData<string>(asyncCallback, errorFunction, request));
					return null;
				}

				try {
					HttpWebResponse response = request.GetResponse() as HttpWebResponse;

					if (response == null) {
						throw new TypedRestException(String.Empty, uri, "Remote service returned invalid response.", 0);
					}

					Stream responseStream = response.GetResponseStream();

					if (responseStream != null) {
						using (StreamReader reader = new StreamReader(responseStream)) {
							responseText = reader.ReadToEnd();
						}
					}

					// HttpWebRequest already throws WebException for error statuses, and that is
					// handled below. This check catches replies that arrived normally but are not
					// in sm_GoodResponses, such as 206 or an unfollowed redirect.
					if (!IsGoodResponse(response)) {
						if (String.IsNullOrEmpty(responseText)) {
							throw new TypedRestException(String.Empty, uri, String.Format("The remote service responded with status code {0} ({1}).",
								response.StatusCode, response.StatusDescription), 0);
						}

						throw new TypedRestException(responseText, uri, String.Format("The remote service responded with status code {0} ({1}) - response: {2}.",
							response.StatusCode, response.StatusDescription, responseText), 0);
					}
				}
				catch (WebException ex) {
					// ex.Response is null for failures with no reply, such as name resolution or
					// connection errors, so the exception text is then empty.
					throw new TypedRestException(FromResponse(ex.Response), uri, ex.Message, 0);
				}
			}
			catch (Exception ex) {
				if (errorFunction == null) {
					throw;
				}

				// Exceptions thrown by the error handler are discarded, so a handler cannot turn
				// an error back into a throw.
				try {
					errorFunction(ex, responseText, uri);
				}
				catch {
				}
			}

			return responseText;
		}

		private static string HttpRequestTyped<T>(this Uri uri, string method = DefaultWebMethod, NameValueCollection headers = null, ICredentials credentials = null,
				T dataToSend = null, bool useDefaultCredentials = false, Action<Exception, String, Uri> errorFunction = null, Action<T> asyncCallback = null) where T : class, new() {
			string responseText = String.Empty;

			try {
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
				// The typed path asks for JSON replies. The string path sends no Accept header.
				request.Accept = ContentType;

				if (headers != null) {
					request.Headers.Add(headers);
				}

				if (credentials != null) {
					request.Credentials = credentials;
				}
				else if (useDefaultCredentials) {
					request.UseDefaultCredentials = true;
				}

				if (String.Compare(method, WebMethodDelete, true) == 0) {
					request.Method = WebMethodGet;
					request.Headers["X-Http-Method-Override"] = WebMethodDelete;
				}
				else if (String.Compare(method, WebMethodPost, true) == 0 && dataToSend != null) {
					request.Method = WebMethodPost;
					// Content-Type can only be set through this property, not through the Headers
					// collection.
					request.ContentType = ContentType;
					byte[] data = StringToData(Serializers.Serialize<T>(dataToSend));
					request.ContentLength = data.Length;

					using (Stream requestStream = request.GetRequestStream()) {
						requestStream.Write(data, 0, data.Length);
					}
				}

				if (asyncCallback != null) {
					request.BeginGetResponse(new AsyncCallback(AsyncResultCallback<T>), new AsyncResultData<T>(asyncCallback, errorFunction, request));
					return null;
				}

				try {
					HttpWebResponse response = request.GetResponse() as HttpWebResponse;

					if (response == null) {
						throw new TypedRestException(String.Empty, uri, "Remote service returned invalid response.", 0);
					}

					Stream responseStream = response.GetResponseStream();

					if (responseStream != null) {
						using (StreamReader reader = new StreamReader(responseStream)) {
							responseText = reader.ReadToEnd();
						}
					}

					if (!IsGoodResponse(response)) {
						if (String.IsNullOrEmpty(responseText)) {
							throw new TypedRestException(String.Empty, uri, String.Format("The remote service responded with status code {0} ({1}).",
								response.StatusCode, response.StatusDescription), 0);
						}

						throw new TypedRestException(responseText, uri, String.Format("The remote service responded with status code {0} ({1}) - response: {2}.",
							response.StatusCode, response.StatusDescription, responseText), 0);
					}
				}
				catch (WebException ex) {
					throw new TypedRestException(FromResponse(ex.Response), uri, ex.Message, 0);
				}
			}
			catch (Exception ex) {
				if (errorFunction == null) {
					throw;
				}

				try {
					errorFunction(ex, responseText, uri);
				}
				catch {
				}
			}

			return responseText;
		}

		/// <summary>
		/// Reads the body of an error reply so it can be carried in TypedRestException. A missing
		/// response or stream gives an empty string.
		/// </summary>
		private static string FromResponse(WebResponse response) {
			if (response != null) {
				Stream responseStream = response.GetResponseStream();

				if (responseStream != null) {
					using (StreamReader reader = new StreamReader(responseStream)) {
						return reader.ReadToEnd();
					}
				}
			}

			return String.Empty;
		}

		/// <summary>
		///		Retrieve a remote resource as a string.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>The string retrieved from the operation.</returns>
		public static string RestGetString(this string uri, IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			return RestGet(new Uri(ResolveArguments(uri, arguments)), headers, credentials);
		}

		/// <summary>
		///		Retrieve a remote resource as a typed instance.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>A value of type <typeparamref name="T"/>, obtained by parsing the string returned by executing a GET on the remote resource
		/// at <paramref name="uri"/>.</returns>
		public static T RestGet<T>(this string uri, IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			return RestGet<T>(new Uri(ResolveArguments(uri, arguments)), headers, credentials);
		}

		/// <summary>
		///		Retrieve a remote resource as a typed instance.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>A value of type <typeparamref name="T"/>, obtained by parsing the string returned by executing a GET on the remote resource
		/// at <paramref name="uri"/>.</returns>
		public static T RestGet<T>(this Uri uri, NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			// Uses the typed path so the request carries the JSON Accept header.
			String strReturn = HttpRequestTyped<T>(uri, WebMethodGet, headers, credentials);

			// An empty body is a failure here, including a 204 NoContent reply, so T is never
			// returned as null.
			if (String.IsNullOrEmpty(strReturn)) {
				throw new InvalidOperationException(String.Format("Unable to retreive value from remote server: {0}.", uri));
			}

			return !String.IsNullOrEmpty(strReturn)
				? Serializers.Deserialize<T>(strReturn)
				: default(T);
		}

		/// <summary>
		///		Retrieve a remote resource as a typed instance asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="action">An <see cref="Action{T}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestGetAsync<T>(this string uri, Action<T> action, Action<Exception, String, Uri> errorFunction = null,
				IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			RestGetAsync(new Uri(ResolveArguments(uri, arguments)), action, errorFunction, headers, credentials);
		}

		/// <summary>
		///		Retrieve a remote resource as a typed instance asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="action">An <see cref="Action{T}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestGetAsync<T>(this Uri uri, Action<T> action, Action<Exception, String, Uri> errorFunction = null, 
				NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			HttpRequestTyped<T>(uri, WebMethodGet, headers, credentials, null, false, errorFunction, action);
		}

		/// <summary>
		///		Send a post request to a remote resource as a typed instance.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="postValue">An instance to be posted to the remote resource.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>A value of type <typeparamref name="T"/>, obtained by parsing the string returned by executing a POST on the remote resource
		/// at <paramref name="uri"/>.</returns>
		public static T RestPost<T>(this string uri, T postValue, IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			return RestPost<T>(new Uri(ResolveArguments(uri, arguments)), postValue, headers, credentials);
		}

		/// <summary>
		///		Send a post request to a remote resource as a typed instance.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="postValue">An instance to be posted to the remote resource.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>A value of type <typeparamref name="T"/>, obtained by parsing the string returned by executing a POST on the remote resource
		/// at <paramref name="uri"/>.</returns>
		public static T RestPost<T>(this Uri uri, T postValue, NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			String strReturn = HttpRequestTyped<T>(uri, WebMethodPost, headers, credentials, postValue);

			// Unlike RestGet<T>, an empty body yields null instead of throwing. A null postValue
			// makes HttpRequestTyped send a GET.
			return !String.IsNullOrEmpty(strReturn)
				? Serializers.Deserialize<T>(strReturn)
				: default(T);
		}

		/// <summary>
		///		Send a post request to a remote resource as a typed instance asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="postValue">An instance to be posted to the remote resource.</param>
		/// <param name="action">An <see cref="Action{T}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestPostAsync<T>(this string uri, T postValue, Action<T> action, Action<Exception, String, Uri> errorFunction = null,
				IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			RestPostAsync(new Uri(ResolveArguments(uri, arguments)), postValue, action, errorFunction, headers, credentials);
		}

		/// <summary>
		///		Send a post request to a remote resource as a typed instance asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="postValue">An instance to be posted to the remote resource.</param>
		/// <param name="action">An <see cref="Action{T}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestPostAsync<T>(this Uri uri, T postValue, Action<T> action, Action<Exception, String, Uri> errorFunction = null, 
				NameValueCollection headers = null, ICredentials credentials = null) where T : class, new() {
			HttpRequestTyped<T>(uri, WebMethodPost, headers, credentials, postValue, false, errorFunction, action);
		}

		/// <summary>
		///		Retrieve a remote resource as a string.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>The string retrieved from the operation.</returns>
		public static string RestGet(this string uri, IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			return RestGet(new Uri(ResolveArguments(uri, arguments)), headers, credentials);
		}

		/// <summary>
		///		Retrieve a remote resource as a string.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>The string retrieved from the operation.</returns>
		public static string RestGet(this Uri uri, NameValueCollection headers = null, ICredentials credentials = null) {
			// Returns the raw reply text without deserializing it. This differs from the async
			// string overload.
			return HttpRequestString(uri, WebMethodGet, headers, credentials);
		}

		/// <summary>
		///		Retrieve a remote resource as a string asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="action">An <see cref="Action{String}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestGetAsync(this string uri, Action<string> action, Action<Exception, String, Uri> errorFunction = null,
				IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			RestGetAsync(new Uri(ResolveArguments(uri, arguments)), action, errorFunction, headers, credentials);
		}

		/// <summary>
		///		Retrieve a remote resource as a string asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="action">An <see cref="Action{String}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestGetAsync(this Uri uri, Action<string> action, Action<Exception, String, Uri> errorFunction = null,
				NameValueCollection headers = null, ICredentials credentials = null) {
			HttpRequestString(uri, WebMethodGet, headers, credentials, null, false, errorFunction, action);
		}

		/// <summary>
		///		Send a post request with a string value to a remote resource.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="postValue">The string to be posted to the remote resource.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>The string returned by executing a POST on the remote resource at <paramref name="uri"/>.</returns>
		public static string RestPost(this string uri, string postValue, IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			return RestPost(new Uri(ResolveArguments(uri, arguments)), postValue, headers, credentials);
		}

		/// <summary>
		///		Send a post request with a string value to a remote resource.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="postValue">The string to be posted to the remote resource.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns>The string returned by executing a POST on the remote resource at <paramref name="uri"/>.</returns>
		public static string RestPost(this Uri uri, string postValue, NameValueCollection headers = null, ICredentials credentials = null) {
			return HttpRequestString(uri, WebMethodPost, headers, credentials, postValue);
		}

		/// <summary>
		///		Send a post request with a string value to a remote resource asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="postValue">The string to be posted to the remote resource.</param>
		/// <param name="action">An <see cref="Action{String}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestPostAsync(this string uri, string postValue, Action<string> action, Action<Exception, String, Uri> errorFunction = null,
				IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			RestPostAsync(new Uri(ResolveArguments(uri, arguments)), postValue, action, errorFunction, headers, credentials);
		}

		/// <summary>
		///		Send a post request with a string value to a remote resource asynchronously.
		/// </summary>
		/// <param name="uri">Uri to retrieve.</param>
		/// <param name="postValue">The string to be posted to the remote resource.</param>
		/// <param name="action">An <see cref="Action{String}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestPostAsync(this Uri uri, string postValue, Action<string> action, Action<Exception, String, Uri> errorFunction = null,
				NameValueCollection headers = null, ICredentials credentials = null) {
			HttpRequestString(uri, WebMethodPost, headers, credentials, postValue, false, errorFunction, action);
		}

		/// <summary>
		///		Send a delete request to a remote resource.
		/// </summary>
		/// <param name="uri">Uri to delete. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns><c>true</c> if the request succeeded, otherwise <c>false</c>.</returns>
		public static bool RestDelete(this string uri, IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			return RestDelete(new Uri(ResolveArguments(uri, arguments)), headers, credentials);
		}

		/// <summary>
		///		Send a delete request to a remote resource.
		/// </summary>
		/// <param name="uri">Uri to delete.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		/// <returns><c>true</c> if the request succeeded, otherwise <c>false</c>.</returns>
		public static bool RestDelete(this Uri uri, NameValueCollection headers = null, ICredentials credentials = null) {
			// Any exception becomes false, whether it comes from the network, a status outside
			// sm_GoodResponses or an invalid address, and the response body is discarded. object
			// satisfies the class, new() constraint.
			try {
				HttpRequestTyped<object>(uri, WebMethodDelete, headers, credentials);
				return true;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		///		Send a delete request to a remote resource asynchronously.
		/// </summary>
		/// <param name="uri">Uri to delete. May include <code>{xyz}</code> template strings for <paramref name="arguments"/>.</param>
		/// <param name="action">An <see cref="Action{String}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="arguments">Arguments to use in resolving <paramref name="uri"/>, if any.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestDeleteAsync(this string uri, Action<string> action, Action<Exception, String, Uri> errorFunction = null,
				IDictionary<string, string> arguments = null, NameValueCollection headers = null, ICredentials credentials = null) {
			RestDeleteAsync(new Uri(ResolveArguments(uri, arguments)), action, errorFunction, headers, credentials);
		}

		/// <summary>
		///		Send a delete request to a remote resource asynchronously.
		/// </summary>
		/// <param name="uri">Uri to delete.</param>
		/// <param name="action">An <see cref="Action{String}"/> to execute with the result value asynchronously.</param>
		/// <param name="errorFunction">An optional <see cref="Action{Exception, String, Uri}"/> to execute when an error occurs.</param>
		/// <param name="headers">Headers to add to the request, if any.</param>
		/// <param name="credentials">Credentials to use to make the request, if any.</param>
		public static void RestDeleteAsync(this Uri uri, Action<string> action, Action<Exception, String, Uri> errorFunction = null,
				NameValueCollection headers = null, ICredentials credentials = null) {
			// The callback receives the deserialized body. An empty delete reply goes to
			// errorFunction, or is dropped if there is none.
			HttpRequestString(uri, WebMethodDelete, headers, credentials, null, false, errorFunction, action);
		}

		/// <summary>
		/// Carries the callback state through BeginGetResponse. It keeps the request so that
		/// EndGetResponse is called on the same object that began it. Action and request are
		/// required; the error handler is optional.
		/// </summary>
		private class AsyncResultData<T> {
			public AsyncResultData(Action<T> action, Action<Exception, String, Uri> errorAction, HttpWebRequest request) {
				if (action == null) {
					throw new ArgumentNullException("action");
				}

				Action = action;

				if (request == null) {
					throw new ArgumentNullException("request");
				}

				Request = request;
				ErrorAction = errorAction;
			}

			public Action<T> Action { get; private set; }

			public HttpWebRequest Request { get; private set; }

			public Action<Exception, String, Uri> ErrorAction { get; private set; }
		}
	}
}
