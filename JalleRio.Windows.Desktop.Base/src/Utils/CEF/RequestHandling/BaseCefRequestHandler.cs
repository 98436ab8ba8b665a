/*
 * Routes browser resource requests to fresh clones of one injected prototype resource handler, and
 * leaves any other request to CefGlue's default handling. A clone is made when the app was started
 * by an acceptance test or the prototype's filter accepts the request. Descriptor, opening mode
 * and dispose signals go to the prototype, and its observables are passed through. Each clone
 * handed out is queued so Dispose can release it and IsProcessing can poll it. Before a new clone
 * is queued, the fully read clones at the head of the queue are dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    public abstract class BaseCefRequestHandler : CefRequestHandler, ICefRequestHandler
    {
        private ICefResourceHandler resourceHandler;
        /// <summary>
        /// Clones handed to CEF, oldest first, each held until cleanup finds it fully read or
        /// Dispose drains the queue.
        /// </summary>
        private readonly ConcurrentQueue<IDisposable> resourceHandlers;

        private LorvinoDescriptor lorvinoDescriptor;

        public BaseCefRequestHandler(ICefResourceHandler resourceHandler)
        {
            this.resourceHandler = resourceHandler;
            resourceHandlers = new ConcurrentQueue<IDisposable>();
        }

        CefRequestHandler ICefRequestHandler.CefRequestHandler => this;

        public IObservable<FileDialogInformation> FileDialogRequested => resourceHandler.FileDialogRequested;

        public IObservable<KeyboardHandlingType> KeyboardHandlingChangeRequested => resourceHandler.KeyboardHandlingChangeRequested;

        public LorvinoDescriptor LorvinoDescriptor
        {
            get { return lorvinoDescriptor; }
            // A null value is stored but not forwarded, so the prototype keeps whatever descriptor
            // it was given before.
            set
            {
                lorvinoDescriptor = value;
                if (lorvinoDescriptor != null)
                {
                    resourceHandler.SetLorvinoDescriptor(lorvinoDescriptor);
                }
            }
        }

        /// <summary>
        /// True while any queued clone still has a request being dispatched or a loader task
        /// pending; clones already removed by cleanup are no longer counted.
        /// </summary>
        public bool IsProcessing => resourceHandlers.Cast<BaseCefResourceHandler>().Any(x => x.IsProcessing);

        /// <summary>
        /// Queued clones are drained before the prototype is released. Afterwards resourceHandler
        /// is null, so members that call it directly must not run after this.
        /// </summary>
        public virtual void Dispose()
        {
            while (resourceHandlers.TryDequeue(out var handler))
            {
                handler.Dispose();
            }

            resourceHandler?.Dispose();
            resourceHandler = null;
        }

        public void SignalDisposeRequested()
        {
            resourceHandler.SignalDisposeRequested();
        }

        public virtual void SetOpeningMode(LorvinoOpeningMode openingMode)
        {
            resourceHandler.SetOpeningMode(openingMode);
        }

        protected override CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request)
        {
            var url = request.Url;

            // Acceptance-test mode takes every request; otherwise only requests the prototype's
            // filter accepts get a clone.
            if (Application.Current.StartedByAcceptanceTest() || (resourceHandler?.IsFilteringRequest(request) ?? false))
            {
                // A null clone makes the request fall through to the base handling below.
                var result = resourceHandler?.Clone();
                if (result != null)
                {
                    // Cleanup runs before the enqueue, so the new clone is never removed in the
                    // same pass.
                    CleanupReadResourceHandlers();
                    resourceHandlers.Enqueue(result as IDisposable);
                    return result;
                }
            }

            return base.GetResourceHandler(browser, frame, request);
        }

        /// <summary>
        /// Removes read handlers from the head only and stops at the first one that is not fully
        /// read, moving it to the tail. Example: [read A, read B, unread C, read D] becomes [D, C];
        /// D goes on a later call. Entries that are not BaseCefResourceHandler count as unread.
        /// </summary>
        private void CleanupReadResourceHandlers()
        {
            while (resourceHandlers.TryDequeue(out var handler))
            {
                var cefResourceHandler = handler as BaseCefResourceHandler;
                if (cefResourceHandler?.IsRequestResponseRead != true)
                {
                    resourceHandlers.Enqueue(handler);
                    break;
                }
            }
        }
    }
}
