/*
 * Holds the outcome of one asynchronous REST call and runs the callbacks waiting on it. Callback
 * either queues a callback under the lock or, once the operation is complete, invokes it at once.
 * Complete records the result or error and the status, marks completion under the same lock,
 * copies and clears the queued callbacks, then runs them outside the lock. Queued callbacks are
 * posted to the SynchronizationContext captured at construction, or run inline on the completing
 * thread when none was captured.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace QuickRest
{
    public sealed class RestOperation
    {
        /// <summary>
        /// Created lazily by the Callbacks property; it stays null when nothing registered before
        /// completion, which lets Complete skip the copy.
        /// </summary>
        private List<RestCallback> m_Callbacks;
        /// <summary>
        /// Guards the completion check and the callback list, which Callback and Complete reach
        /// from different threads.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// Captured on the constructing thread; null when that thread has no context.
        /// </summary>
        readonly SynchronizationContext m_SyncContext = SynchronizationContext.Current;

        internal RestOperation()
        {
        }

        private List<RestCallback> Callbacks
        {
            get { return m_Callbacks ?? (m_Callbacks = new List<RestCallback>()); }
        }

        public Exception Error { get; private set; }

        public bool IsCompleted { get; private set; }

        public object Result { get; private set; }

        public HttpStatusCode StatusCode { get; private set; }

        public string StatusMessage { get; private set; }

        public void Callback(RestCallback callback)
        {
            if (callback == null) throw new ArgumentNullException("callback");

            // After completion the callback runs at once on the calling thread, not through the
            // captured context; before it, Complete runs it.
            lock (m_Lock)
                if (!IsCompleted)
                {
                    Callbacks.Add(callback);
                    return;
                }

            callback.Invoke();
        }

        internal void Complete(object result, HttpStatusCode statusCode, string statusMessage)
        {
            Complete(result, null, statusCode, statusMessage);
        }

        internal void Complete(Exception error, HttpStatusCode statusCode, string statusMessage)
        {
            Complete(null, error, statusCode, statusMessage);
        }

        /// <summary>
        /// The outcome properties are assigned before IsCompleted is set, so a callback that finds
        /// the operation complete also finds them assigned.
        /// </summary>
        void Complete(object result, Exception error, HttpStatusCode statusCode, string statusMessage)
        {
            Result = result;
            Error = error;
            StatusCode = statusCode;
            StatusMessage = statusMessage;
            // Stays null when no callback was queued, so nothing is invoked or posted.
            RestCallback[] callbacks = null;
            lock (m_Lock)
            {
                IsCompleted = true;

                if (m_Callbacks != null)
                {
                    // Copying and clearing inside the lock and invoking from the copy outside it
                    // keeps slow callbacks from blocking threads that call Callback.
                    callbacks = Callbacks.ToArray();
                    Callbacks.Clear();
                }
            }

            if (callbacks != null)
            {
                if (m_SyncContext == null)
                {
                    InvokeCallbacks(callbacks);
                }
                else
                {
                    // Post is asynchronous, so Complete returns before these callbacks run.
                    m_SyncContext.Post(InvokeCallbacks, callbacks);
                }
            }
        }

        /// <summary>
        /// Takes object state to fit the SendOrPostCallback signature used by Post; callbacks run
        /// in registration order, and an exception from one stops the rest.
        /// </summary>
        static void InvokeCallbacks(object state)
        {
            var callbacks = (RestCallback[])state;

            foreach (var callback in callbacks)
                callback.Invoke();
        }
    }
}
