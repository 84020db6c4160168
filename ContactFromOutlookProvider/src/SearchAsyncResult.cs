/*
 * One asynchronous regex search over a contact list, in the .NET asynchronous pattern. The scan
 * checks for cancellation before each contact. Cancel waits until the scan has stopped, so two
 * scans never read the lazily filled contact list at once; it does not wait for the callback,
 * which runs after the scan on the pool thread.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using BTPhone.Contracts.Contacts;
using BTPhone.Contracts.Utils;

namespace ContactFromOutlookProvider
{
    class SearchAsyncResult : IAsyncResult
    {
        readonly ManualResetEvent done = new ManualResetEvent(false);
        volatile bool cancelled;

        public SearchAsyncResult(IList<IContact> contacts, Regex expr, string[] excluded, AsyncCallback callback)
        {
            ThreadPool.QueueUserWorkItem(d => Run(contacts, expr, excluded, callback));
        }

        void Run(IList<IContact> contacts, Regex expr, string[] excluded, AsyncCallback callback)
        {
            var found = new List<IContact>();
            if (contacts != null)
                foreach (IContact c in contacts)
                {
                    if (cancelled)
                        break;
                    if (Utils.IsContactMatch(c, expr, excluded))
                        found.Add(c);
                }
            if (!cancelled)
                Result = found.ToArray();
            IsCompleted = true;
            done.Set();
            if (!cancelled && callback != null)
                callback(this);
        }

        public void Cancel()
        {
            cancelled = true;
            done.WaitOne();
        }

        public IContact[] Result { get; private set; }

        public bool IsCompleted { get; private set; }

        public WaitHandle AsyncWaitHandle { get { return done; } }

        public object AsyncState { get { return null; } }

        public bool CompletedSynchronously { get { return false; } }
    }
}
