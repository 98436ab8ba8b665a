/*
 * Picks the initial display state for an editor being opened: a derived class supplies
 * predicate-to-state pairs through Initialize, and GetInitialEditorStateAsync writes connectivity
 * and the next sync action onto the arguments, then returns the state built by the first predicate
 * that matches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public abstract class InitialEditorStateLookup : IInitialEditorStateLookup
    {
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ISyncCommandManager syncCommandManager;
        private readonly Dictionary<Func<OpenLorvinoArgs, bool>, Func<OpenLorvinoArgs, EditorDisplayState>> orderedChecks;

        public abstract Dictionary<Func<OpenLorvinoArgs, bool>, Func<OpenLorvinoArgs, EditorDisplayState>> Initialize();

        public InitialEditorStateLookup(IConnectionHealthChecker connectionHealthChecker, ISyncCommandManager syncCommandManager)
        {
            this.connectionHealthChecker = connectionHealthChecker;
            this.syncCommandManager = syncCommandManager;
            // Initialize runs inside the base constructor, before any derived constructor body, so
            // overrides cannot rely on fields the derived class sets there.
            this.orderedChecks = Initialize();
        }
 
        public async Task<EditorDisplayState> GetInitialEditorStateAsync(OpenLorvinoArgs args)
        {
            // Both values are written before the checks run so that predicates and state factories
            // can read them from args.
            args.IsOnline = connectionHealthChecker.IsOnline;
            args.NextSyncAction = await syncCommandManager.DetermineSyncActionAsync(args.LorvinoDescriptor);

            foreach (var kvPair in orderedChecks)
            {
                if (kvPair.Key(args))
                {
                    return kvPair.Value(args);
                }
            }
            
            // Reached when no predicate matches, including when Initialize returned an empty
            // dictionary.
            return EditorDisplayState.CheckForNewVersion;
        }
    }
}
