/*
 * Hosts the follow HTML in a CEF browser. On each DataContext change it takes the IFollowViewModel
 * and gets a request handler from IoC. It gives the handler the FollowHtml and builds a
 * CoreCefWebBrowser with it and a Lid created from the view model Id. The browser's StartUrl is
 * set to the FollowHtml URL and the browser is placed in BrowserHost. Dispose disposes the
 * subscriptions list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Forms;
using Caliburn.Micro;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.UserControls;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using NorbeTia.ViewModels.Interfaces;
using NorbeTia.Utils.Cef;

namespace NorbeTia.Views
{
    /// <summary>
    /// Interaction logic for FollowView.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleInvalidOperationException", Justification = "All DataContext types are checked")]
    [SuppressMessage("ReSharper", "ParameterHidesMember", Justification = "Not a member function but event subscription")]
    [SuppressMessage("ReSharper", "RemoveToLambdaExpression", Justification = "Inconsistent with methods of Editor and Home below")]
    [SuppressMessage("ReSharper", "ConvertToLambdaExpression", Justification = "Inconsistent with methods of Editor and Home below")]
    public partial class FollowView : IDisposable
    {
        private readonly List<IDisposable> subscriptions;

        private IFlashFollowCefRequestHandler requestHandler;

        public FollowView()
        {
            InitializeComponent();

            this.subscriptions = new List<IDisposable>();
        }

        private void FollowView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast: a DataContext of another type throws InvalidCastException. A null
            // DataContext gives null, which then fails when FollowHtml is read.
            var followViewModel = (IFollowViewModel)DataContext;

            var dialogDisplayer = IoC.Get<IDialogDisplayer>();
            var logHelper = IoC.Get<IDiagnosticsLoggingHelper>();
            var jsonMessageProcessor = IoC.Get<ICefToNativeMessageProcessor>();

            // Let it disposed by the component which has control over the scope of this view.
            this.requestHandler = IoC.Get<IFlashFollowCefRequestHandler>();
            // The HTML is given to the handler before the browser that uses this handler is built.
            this.requestHandler.SetFollowHtml(followViewModel.FollowHtml);

            // In any case reset StartUrl:
            var browser = new CoreCefWebBrowser(this.requestHandler, jsonMessageProcessor, logHelper, dialogDisplayer, Lid.Create(followViewModel.Id))
            {
                Dock = DockStyle.Fill,
                Padding = new System.Windows.Forms.Padding(0)
            };

            // Every DataContext change builds a new browser and replaces the one in BrowserHost.
            browser.StartUrl = followViewModel.FollowHtml.Url;
            BrowserHost.LorvinoCefBrowser = browser;
        }

        public void Dispose()
        {
            // Disposes everything in the list created in the constructor.
            this.subscriptions.DisposeAll();
        }
    }
}
