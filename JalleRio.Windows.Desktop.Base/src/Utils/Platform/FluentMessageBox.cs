/*
 * Collects message box settings through chained calls and shows the box when the object is
 * awaited. Each With method stores a value and returns the same instance. Awaiting calls
 * ShowAsync, which resolves a message box view model and passes it the gathered settings, with
 * defaults for anything left unset. It then waits for the dialog displayer to return the user's
 * choice. The state lives on the instance, so awaiting it twice shows the dialog twice, and
 * buttons keep accumulating across WithButton calls.
 */
namespace JalleRio.Windows.Desktop.Utils.Platform
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Models;
    using JalleRio.Windows.Core.Models.Dialog;
    using JalleRio.Windows.Core.Models.Platform;
    using JalleRio.Windows.Core.ViewModels.Interfaces;

    public class FluentMessageBox : IFluentMessageBox
    {
        private readonly IDialogDisplayer dialogDisplayer;

        private readonly IDependencyContainer container;

        /// <summary>
        /// Kept in the order of WithButton calls and passed on as an array; duplicates are not
        /// removed.
        /// </summary>
        private List<MessageBoxButton> buttons = new List<MessageBoxButton>();

        private I18nString message;

        private I18nString caption; 

        private WindowId parent; 

        private MessageBoxImage image;

        private bool escEnabled = true;

        private bool isStretching;

        private bool isTitleVisibleInTitleBar;

        public FluentMessageBox(IDialogDisplayer dialogDisplayer, IDependencyContainer container)
        {
            this.dialogDisplayer = dialogDisplayer;
            this.container = container;
        }

        /// <summary>
        /// Makes the builder awaitable: awaiting the chain starts ShowAsync at that point, so
        /// nothing is shown until it is awaited.
        /// </summary>
        public TaskAwaiter<MessageBoxResult> GetAwaiter()
        {
            return this.ShowAsync().GetAwaiter();
        }

        public IFluentMessageBox MessageBox(
            I18nString message, 
            I18nString caption, 
            bool isStretching = false)
        {
            this.message = message;
            this.caption = caption;
            this.isStretching = isStretching;
            return this;
        }

        public IFluentMessageBox WithParent(WindowId parent)
        {
            this.parent = parent;
            return this;
        }

        public IFluentMessageBox WithImage(MessageBoxImage image)
        {
            this.image = image;
            return this;
        }

        public IFluentMessageBox WithButton(MessageBoxButton button)
        {
            this.buttons.Add(button);
            return this;
        }

        public IFluentMessageBox WithEscDisabled()
        {
            this.escEnabled = false;
            return this;
        }

        public IFluentMessageBox WithTitleVisibleInTitleBar()
        {
            this.isTitleVisibleInTitleBar = true;
            return this;
        }

        private async Task<MessageBoxResult> ShowAsync()
        {
            // The using block spans the await, so the view model is disposed only after the dialog
            // result has come back.
            using (var viewModel = this.container.Get<IMessageBoxViewModel>())
            {
                // An unset parent falls back to the main window, and an unset caption or message
                // falls back to an empty static string; an unset image keeps the enum's default
                // value.
                viewModel.Initalize(
                    this.parent ?? WindowId.MainWindow,
                    this.caption ?? string.Empty.ToStaticI18nString(),
                    this.message ?? string.Empty.ToStaticI18nString(),
                    this.image,
                    this.buttons.ToArray(),
                    this.escEnabled,
                    this.isStretching);
                // This flag is set separately after Initalize rather than passed to it.
                viewModel.IsTitleVisibleInTitleBar = this.isTitleVisibleInTitleBar;

                return await this.dialogDisplayer.DisplayDialogAsync<MessageBoxResult>(viewModel);
            }
        }
    }
}
