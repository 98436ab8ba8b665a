/*
 * Funnels the open, present and join requests into one call. Descriptor-based entry points first
 * add or update the matching card in the list view model, and every request then reaches the
 * card-based OpenLorvino with an opening mode. That method wraps the card, its descriptor and the
 * mode into OpenLorvinoArgs for the editor state machine. Join requests, and presenting a card
 * whose presentation is already running, log a join event before opening.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// Exported to MEF under the string contract name ILorvinoOpener, so imports must ask for that
    /// same name.
    /// </summary>
    [Export("ILorvinoOpener")]
    public class LorvinoOpener : LoggingFunctionalityBase, ILorvinoOpener
    {
        private readonly ILorvinoListViewModel lorvinoListViewModel;
        private readonly IEditorStateMachine editorOpeningStateMachine;
        private readonly IStructuredLogging structuredLogging;

        public LorvinoOpener( 
            ILorvinoListViewModel lorvinoListViewModel,
            IEditorStateMachine editorOpeningStateMachine,
            IStructuredLogging structuredLogging) 
            : base(structuredLogging)
        {
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.editorOpeningStateMachine = editorOpeningStateMachine;
            this.structuredLogging = structuredLogging;
        }

        public void StartRemotePresentation(LorvinoDescriptor lorvinoDescriptor)
        {
            OpenLorvino(lorvinoDescriptor, LorvinoOpeningMode.RemotePresent);
        }

        public void OpenLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            OpenLorvino(lorvinoDescriptor, LorvinoOpeningMode.Default);
        }
        
        public void OpenLorvinoCard(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            OpenLorvino(lorvinoCardViewModel, LorvinoOpeningMode.Default);
        }

        public void PresentLorvino(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            // Presenting a card that is already presenting is logged as a join from the preview
            // trigger, and the card still opens in Present mode.
            if (lorvinoCardViewModel.IsPresentationInProgress)
            {
                LogJoin(lorvinoCardViewModel.LorvinoDescriptor, false);
            }

            OpenLorvino(lorvinoCardViewModel, LorvinoOpeningMode.Present);
        }
        
        public void JoinRemotePresentation(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            LogJoin(lorvinoCardViewModel.LorvinoDescriptor, true);

            OpenLorvino(lorvinoCardViewModel, LorvinoOpeningMode.Join);
        }

        public void JoinRemotePresentation(LorvinoDescriptor lorvinoDescriptor)
        {
            LogJoin(lorvinoDescriptor, true);
            OpenLorvino(lorvinoDescriptor, LorvinoOpeningMode.Join);
        }

        private void LogJoin(LorvinoDescriptor lorvinoDescriptor, bool isJoinButton)
        {
            // isJoinButton picks the trigger: true logs presentation_share_button and false logs
            // preview_start_present_button. Both the editor and share-dialog flags are fixed at
            // "0".
            structuredLogging.Create(ActionLogFieldValues.join, ObjectLogFieldValues.presentation, (isJoinButton ? 
                TriggerLogFieldValues.presentation_share_button : 
                TriggerLogFieldValues.preview_start_present_button))
                .WithLorvinoIds(lorvinoDescriptor)
                .WithField("is_editor", "0", false)
                .WithField("is_share_dialog", "0", false)
                .Log();
        }

        public virtual void LogPresentSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.LogUserClicksOnContextMenu(LorvinoFeatureName.Present, lorvinoDescriptor);
        }

        public virtual void OpenLorvino(LorvinoDescriptor lorvinoDescriptor, LorvinoOpeningMode openingMode)
        {
            // The card returned by the list view model is passed on, but the bool result of the
            // card overload is dropped, so a rejected card gives no signal to callers of this
            // overload.
            ILorvinoCardViewModel card = lorvinoListViewModel.AddOrUpdateLorvinoDescriptor(lorvinoDescriptor);
            
            OpenLorvino(card, openingMode);
        }

        public virtual bool OpenLorvino(ILorvinoCardViewModel selectedLorvinoCardViewModel, LorvinoOpeningMode openingMode)
        {
            // Returns false without starting the state machine when there is no card or when the
            // card is not a real one. A true result only means opening was handed to the state
            // machine, not that the editor opened.
            if (selectedLorvinoCardViewModel == null)
            {
                return false;
            }

            if (!selectedLorvinoCardViewModel.IsRealLorvinoCard)
            {
                return false;
            }

            // The descriptor is read from the card itself, so args always pair a card with that
            // card's own descriptor.
            var args = new OpenLorvinoArgs
            {
                LorvinoCardViewModel = selectedLorvinoCardViewModel,
                LorvinoDescriptor = selectedLorvinoCardViewModel.LorvinoDescriptor,
                OpeningMode = openingMode
            };

            editorOpeningStateMachine.StartOpening(args);
            return true;
        }
    }
}
