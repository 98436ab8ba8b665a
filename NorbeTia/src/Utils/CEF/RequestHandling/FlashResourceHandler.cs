/*
 * Dispatches the Flash editor's browser resource requests across a fixed list of specialised
 * handlers, one of which is the presentation saver. OrderedResourceHandlers supplies that list to
 * the base class. The same list is used to pass the current descriptor and editor view model to
 * the handlers, to merge their file dialog streams, and to decide which URLs are let through for
 * online use. Clone builds a new instance over the same injected handler objects, so state set on
 * those handlers through one copy is seen by the others.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Caliburn.Micro;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using NorbeTia.ViewModels.Interfaces;
using CefGlue = global::Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashResourceHandler : BaseCefResourceHandler, IFlashResourceHandler
    {
        private readonly IFlashLorvinoLoader lorvinoLoader;
        private readonly IFlashLegacyLogHandler legacyLogHandler;
        private readonly IFontResourceLoader fontResourceLoader;
        private readonly IFlashStaticResourceLoader staticResourceLoader;
        private readonly IFlashTokenGenerator tokenGenerator;
        private readonly IFlashLorvinoSaver lorvinoSaver;
        private readonly ILorvinoMediaLoader mediaLoader;
        private readonly IFlashPersonalLibraryHandler personalLibraryHandler;
        private readonly IFlashCrossDomainXmlLoader crossDomainXmlLoader;
        private readonly IGeneratedResourceLoader generatedResourceLoader;
        private readonly IFlashStylesHandler stylesHandler;
        private readonly IFlashMediaInserter mediaInserter;
        private readonly IFlashClipboardProcessor flashClipboardProcessor;
        private readonly IFlashFullScreenHandler fullScreenHandler;
        private readonly IFlashUserSettingsHandler userSettingsHandler;
        private readonly IFlashImageSearcher imageSearcher;
        private readonly IFlashAviaryResourceLoader aviaryResourceLoader;
        private readonly IFlashInteropServiceHandler interopServiceHandler;
        private readonly IFlashMeetingServiceHandler meetingServiceHandler;
        private readonly IFlashCoeditLorvinoHandler flashCoeditLorvinoHandler;
        private readonly IObservable<FileDialogInformation> fileDialogRequested;

        public FlashResourceHandler(
            IFlashLorvinoLoader lorvinoLoader,
            IFlashLegacyLogHandler legacyLogHandler,
            IFontResourceLoader fontResourceLoader,
            IFlashStaticResourceLoader staticResourceLoader,
            IFlashTokenGenerator tokenGenerator, 
            IFlashLorvinoSaver lorvinoSaver,
            ILorvinoMediaLoader mediaLoader,
            IFlashPersonalLibraryHandler personalLibraryHandler,
            IFlashCrossDomainXmlLoader crossDomainXmlLoader,
            IGeneratedResourceLoader generatedResourceLoader,
            IFlashStylesHandler stylesHandler,
            IFlashMediaInserter mediaInserter,
            IFlashFullScreenHandler fullScreenHandler,
            IFlashUserSettingsHandler userSettingsHandler,
            IFlashClipboardProcessor flashClipboardProcessor,
            IFlashImageSearcher imageSearcher,
            IFlashAviaryResourceLoader aviaryResourceLoader,
            IFlashInteropServiceHandler interopServiceHandler,
            IFlashMeetingServiceHandler meetingServiceHandler,
            IFlashCoeditLorvinoHandler flashCoeditLorvinoHandler)
        {
            this.lorvinoLoader = lorvinoLoader;
            this.legacyLogHandler = legacyLogHandler;
            this.fontResourceLoader = fontResourceLoader;
            this.staticResourceLoader = staticResourceLoader;
            this.tokenGenerator = tokenGenerator;
            this.lorvinoSaver = lorvinoSaver;
            this.mediaLoader = mediaLoader;
            this.personalLibraryHandler = personalLibraryHandler;
            this.crossDomainXmlLoader = crossDomainXmlLoader;
            this.generatedResourceLoader = generatedResourceLoader;
            this.stylesHandler = stylesHandler;
            this.mediaInserter = mediaInserter;
            this.flashClipboardProcessor = flashClipboardProcessor;
            this.fullScreenHandler = fullScreenHandler;
            this.userSettingsHandler = userSettingsHandler;
            this.imageSearcher = imageSearcher;
            this.aviaryResourceLoader = aviaryResourceLoader;
            this.interopServiceHandler = interopServiceHandler;
            this.meetingServiceHandler = meetingServiceHandler;
            this.flashCoeditLorvinoHandler = flashCoeditLorvinoHandler;

            // Every handler that is also an IObservable<FileDialogInformation> is merged into one
            // stream, built once in the constructor. OfType skips the handlers that are not such
            // observables.
            fileDialogRequested = Observable.Merge(OrderedResourceHandlers.OfType<IObservable<FileDialogInformation>>());
        }

        public IObservable<FileDialogInformation> FileDialogRequested => fileDialogRequested;

        /// <summary>
        /// No keyboard-handling change is ever requested: the stream completes without items.
        /// </summary>
        public IObservable<KeyboardHandlingType> KeyboardHandlingChangeRequested => Observable.Empty<KeyboardHandlingType>();

        /// <summary>
        /// The property is write-only, and the value goes only to the legacy log handler.
        /// </summary>
        public string ProcessId
        {
            set { legacyLogHandler.ProcessId = value; }
        }

        /// <summary>
        /// A new array is built on each access, and this is the order in which the loops below
        /// visit the handlers. A new handler must be added here, in the constructor and in Clone to
        /// take part in them.
        /// </summary>
        protected override IResourceHandler[] OrderedResourceHandlers => new IResourceHandler[]
        {
            fullScreenHandler,
            legacyLogHandler,
            fontResourceLoader,
            tokenGenerator,
            crossDomainXmlLoader,
            aviaryResourceLoader,
            staticResourceLoader,
            lorvinoSaver,
            lorvinoLoader,
            userSettingsHandler,
            personalLibraryHandler,
            imageSearcher,
            stylesHandler,
            flashClipboardProcessor,
            generatedResourceLoader,
            mediaInserter,
            mediaLoader,
            interopServiceHandler,
            meetingServiceHandler,
            flashCoeditLorvinoHandler
        };

        /// <summary>
        /// The descriptor and view model are cleared on every handler before base disposal. The
        /// handler objects are shared with clones, so this also clears them for those clones.
        /// </summary>
        public override void Dispose()
        {
            SetLorvinoDescriptor(null);
            SetEditorViewModel(null);
            base.Dispose();
        }

        public void SetOpeningMode(LorvinoOpeningMode openingMode)
        {
            lorvinoLoader.SetOpeningMode(openingMode);
        }

        /// <summary>
        /// Passing null, as Dispose does, detaches the descriptor from every handler in the list.
        /// </summary>
        public void SetLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            foreach (var resourceHandler in OrderedResourceHandlers)
            {
                resourceHandler.SetLorvinoDescriptor(lorvinoDescriptor);
            }
        }

        /// <summary>
        /// Only handlers implementing IResourceHandler&lt;ICoreEditorViewModel&gt; receive the view
        /// model. Apply is Caliburn.Micro's per-item helper.
        /// </summary>
        public void SetEditorViewModel(ICoreEditorViewModel editorViewModel)
        {
            OrderedResourceHandlers
                .OfType<IResourceHandler<ICoreEditorViewModel>>()
                .Apply(resourceHandler => resourceHandler.SetLorvinoViewModel(editorViewModel));
        }

        /// <summary>
        /// Returns false (not filtered) when any handler accepts the URL for online operation, when
        /// the URL contains one of the listed video host fragments, or when it starts with blob.
        /// Every other URL returns true. These are substring checks, so youtube anywhere in a URL,
        /// even in its query, lets it through.
        /// </summary>
        public bool IsFilteringRequest(CefGlue.CefRequest request)
        {
            var url = request.Url;

            if (OrderedResourceHandlers.Any(x =>  x.IsUrlValidForOnlineOperation(url)) ||
                url.Contains("youtube") ||
                url.Contains(".googlevideo.com") ||
                url.Contains("vimeo.com") ||
                url.Contains(".vimeocdn.com") ||
                url.Contains("pdlvimeocdn-a.akamaihd.net") ||
                url.StartsWith("blob"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a fresh instance over the same handler objects and shares the original's
        /// DisposeEvent. ProcessId needs no copying, because the log handler holding it is shared.
        /// </summary>
        public CefGlue.CefResourceHandler Clone()
        {
            return new FlashResourceHandler(
                lorvinoLoader,
                legacyLogHandler,
                fontResourceLoader,
                staticResourceLoader,
                tokenGenerator,
                lorvinoSaver,
                mediaLoader,
                personalLibraryHandler,
                crossDomainXmlLoader,
                generatedResourceLoader,
                stylesHandler,
                mediaInserter,
                fullScreenHandler,
                userSettingsHandler,
                flashClipboardProcessor,
                imageSearcher,
                aviaryResourceLoader,
                interopServiceHandler,
                meetingServiceHandler,
                flashCoeditLorvinoHandler)
                {
                    DisposeEvent = DisposeEvent
                };
        }

        /// <summary>
        /// Explicit ICefResourceHandler members that expose the base class's IsProcessing and
        /// SignalDisposeRequested.
        /// </summary>
        bool ICefResourceHandler.IsProcessing => IsProcessing;

        void ICefResourceHandler.SignalDisposeRequested()
        {
            SignalDisposeRequested();
        }
    }
}
