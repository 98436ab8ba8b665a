/*
 * Supplies the rule table that the base initial-state lookup uses to pick an editor's first
 * display state. Each entry pairs a predicate over OpenLorvinoArgs with a function giving the
 * state. Local or newly created presentations, and offline ones without a more specific rule, open
 * on the view model's loading state. Pending uploads resume, missing or outdated editable copies
 * are downloaded when online, and a waiting conflict is finalized.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreInitialEditorStateLookup : InitialEditorStateLookup
    {
        public CoreInitialEditorStateLookup(IConnectionHealthChecker connectionHealthChecker,
            ISyncCommandManager syncCommandManager)
            : base(connectionHealthChecker, syncCommandManager)
        {
        }

        public override Dictionary<Func<OpenLorvinoArgs, bool>, Func<OpenLorvinoArgs, EditorDisplayState>> Initialize()
        {
            // Predicates can overlap: a currently local descriptor whose upload is Loading matches
            // both the first and the fourth entry, so the state chosen depends on the order in
            // which the base checks them. An online case in which the descriptor is not currently
            // local, there is no Create or Upload action and no next Conflict, and the copy is
            // neither missing nor older matches no entry.
            return new Dictionary<Func<OpenLorvinoArgs, bool>, Func<OpenLorvinoArgs, EditorDisplayState>>
            {
                {x => x.LorvinoDescriptor.IsCurrentlyLocal(), x => x.EditorViewModel.LorvinoLoadingDisplayState},
                {x => (x.SyncAction == SyncAction.Create), x => x.EditorViewModel.LorvinoLoadingDisplayState},
                {x => (x.SyncAction == SyncAction.Upload) && (x.SyncStatus == SyncStatus.InLine), _ => EditorDisplayState.UploadResume},
                {x => (x.SyncAction == SyncAction.Upload) && (x.SyncStatus == SyncStatus.Loading), _ => EditorDisplayState.Upload},
                {x => x.IsNotDownloaded && x.IsOnline, _ => EditorDisplayState.StartDownloadLorvino},
                {x => (x.NextSyncAction == SyncAction.Conflict) && x.IsOnline, _ => EditorDisplayState.FinalizeWaitingCoeditUpload},
                {x => x.IsOlderVersionDownloaded && x.CanEdit && x.IsOnline, _ => EditorDisplayState.StartDownloadLorvino},
                {x => x.IsOlderVersionDownloaded && x.CanEdit && !x.IsOnline, _ => EditorDisplayState.LocalLorvino},
                {x => x.IsOlderVersionDownloaded && !x.CanEdit && x.IsOnline, _ => EditorDisplayState.OfflinePolicyEditBlocked},
                {x => x.IsOlderVersionDownloaded && !x.CanEdit && !x.IsOnline, x => x.EditorViewModel.LorvinoLoadingDisplayState},
                {x => !x.IsOnline, x => x.EditorViewModel.LorvinoLoadingDisplayState}
            };
        }
    }
}
