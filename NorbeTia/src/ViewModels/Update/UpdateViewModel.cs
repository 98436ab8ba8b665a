namespace NorbeTia.ViewModels.Update
{
    using System;
    using System.Reactive.Subjects;
    using Caliburn.Micro;
    using Models.Update;
    using NorbeTia.Interfaces;
    using JalleRio.Windows.Common.Logging;

    /// <summary>
    /// The viewModel of the UpdateView.
    /// </summary>
    public class UpdateViewModel : Screen, IUpdateViewModel
    {
        /// <summary>
        /// A single subject per dialog instance; subscribers get at most the button choice followed
        /// by completion when the dialog closes.
        /// </summary>
        private readonly ISubject<UpdateViewResult> dialogResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateViewModel"/> class.
        /// </summary>
        /// <param name="updateInfo">The information of the
        /// downloaded update.</param>
        public UpdateViewModel(DownloadedUpdateInfo updateInfo)
        {
            this.CurrentVersion = updateInfo.InstalledVersion;
            this.DownloadedUpdateVersion = updateInfo.UpdateVersion;
            this.ReleaseNotesPath = updateInfo.ReleaseNotesPath;

            // A plain Subject keeps no history, so anyone subscribing after a button press misses
            // the result and only sees completion.
            this.dialogResult = new Subject<UpdateViewResult>();
        }

        /// <summary>
        /// Gets url of RecentChangesHtml.
        /// </summary>
        public string ReleaseNotesPath { get; }

        /// <summary>
        /// Gets currently installed version of Lorvino.
        /// </summary>
        public Version CurrentVersion { get; }

        /// <summary>
        /// Gets version of the downloaded update.
        /// </summary>
        public Version DownloadedUpdateVersion { get; }

        /// <summary>
        /// Gets the observable of the UpdateView dialog's result.
        /// </summary>
        public IObservable<UpdateViewResult> DialogResult => this.dialogResult;

        /// <inheritdoc/>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                // Completion is sent only on a real close, not on a mere deactivation, so a dialog
                // closed without a button press completes with no value.
                this.dialogResult.OnCompleted();
            }

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Handles the Remind me Later button's pressed event.
        /// </summary>
        public void RemindMeLater()
        {
            // The result is pushed before TryClose, because closing completes the subject and a
            // later OnNext would reach no one.
            this.dialogResult.OnNext(UpdateViewResult.RemindMeLater);
            this.TryClose();
        }

        /// <summary>
        /// Handles the Update button's pressed event.
        /// </summary>
        public void Update()
        {
            // Same order as RemindMeLater: emit the choice first, then close, which completes the
            // stream.
            this.dialogResult.OnNext(UpdateViewResult.Update);
            this.TryClose();
        }
    }
}
