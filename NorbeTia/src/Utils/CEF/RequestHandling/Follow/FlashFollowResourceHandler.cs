/*
 * Handles CEF resource requests in follow mode by passing them to two inner handlers, the follow
 * lorvino loader and then the interop service handler. IsFilteringRequest asks each in that order
 * and claims the request as soon as one is processing it. The file dialog and keyboard streams
 * never emit a value. Clone builds a new handler around the same two inner instances, so state
 * held in them is shared with every clone.
 */
using System;
using System.Reactive.Linq;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Common.Services.Models;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling.Follow
{
    public class FlashFollowResourceHandler : BaseCefResourceHandler, IFlashFollowResourceHandler
    {
        private readonly IFlashFollowLorvinoLoader followLorvinoLoader;
        private readonly IFlashInteropServiceHandler interopServiceHandler;

        public FlashFollowResourceHandler(IFlashFollowLorvinoLoader followLorvinoLoader, IFlashInteropServiceHandler interopServiceHandler)
        {
            this.followLorvinoLoader = followLorvinoLoader;
            this.interopServiceHandler = interopServiceHandler;
        }

        protected override IResourceHandler[] OrderedResourceHandlers
        {
            // A new array on each call, but always the same two instances; this order decides
            // which handler IsFilteringRequest asks first.
            get { return new IResourceHandler[] { followLorvinoLoader, interopServiceHandler}; }
        }

        public IObservable<FileDialogInformation> FileDialogRequested
        {
            // Completes at once without any value, so subscribers never receive a dialog request;
            // the keyboard stream below works the same way.
            get { return Observable.Empty<FileDialogInformation>(); }
        }

        public IObservable<KeyboardHandlingType> KeyboardHandlingChangeRequested => Observable.Empty<KeyboardHandlingType>();

        public void SetFullScreenAsDefaultDisplayMode()
        {
        }

        public void SetLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
        }

        public void SetOpeningMode(LorvinoOpeningMode openingMode)
        {
        }

        public bool IsFilteringRequest(CefRequest request)
        {
            // Stops at the first handler that is processing the request; false means neither of
            // the two is.
            foreach (var handler in OrderedResourceHandlers)
            {
                if (handler.IsProcessingRequest(request))
                    return true;
            }
            return false;
        }

        public CefResourceHandler Clone()
        {
            // The injected handlers are shared, not copied, so follow HTML already set on the
            // loader is still there in the clone.
            return new FlashFollowResourceHandler(followLorvinoLoader, interopServiceHandler);
        }

        public void SetFollowHtml(FollowHtml followHtml)
        {
            // Kept on the shared loader rather than in this object, which is why clones also see
            // it.
            followLorvinoLoader.SetFollowHtml(followHtml);
        }

        /// <summary>
        /// Both explicit interface members forward to the base class's IsProcessing and
        /// SignalDisposeRequested, so they can be reached through ICefResourceHandler.
        /// </summary>
        bool ICefResourceHandler.IsProcessing
        {
            get { return IsProcessing; }
        }

        void ICefResourceHandler.SignalDisposeRequested()
        {
            SignalDisposeRequested();
        }
    }
}
