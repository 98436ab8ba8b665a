/*
 * Implements the diagnostics logging helper with entry points for exceptions, save outcomes,
 * descriptor, registry and file-write failures, each of which returns without recording or
 * throwing. The status-code exception entry point forwards to LogException, so both behave the
 * same way.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.PdomIntegration.Utils
{
    public class DiagnosticsLogging : IDiagnosticsLoggingHelper
    {
        public const string DesktopDiagnosticsLogLine = @"desktop diagnostics log";

        #region public

        public void LogException(Exception exception)
        {
        }

        public void LogApplicationExitTimeout()
        {
        }

        /// <summary>
        /// Receives a save outcome with local, uploaded and XML hashes and revisions; syncedVersion
        /// may be null while onlineVersion may not, and none of them are inspected here.
        /// </summary>
        public void LogLorvinoSave(
            bool success, Oid oid, Lid lid, string hash, string uploadedHash, uint? syncedVersion, uint onlineVersion, 
            string xmlHash, uint xmlRevision )
        {
        }

        public void LogLorvinoDescriptorCantBeRead( Lid lid )
        {
        }

        public void LogLorvinoDescriptorCantBeDeserialized( Lid lid )
        {
        }

        public void LogRobustWriteFailed( WriteTextFileSteps currentStep )
        {
        }

        public void LogRobustFileRecoveryFailed( RecoverFromPreviousWriteFaliuresSteps currentStep )
        {
        }

        public void LogUserStorageRootFoolderCannotBeSavedToRegistry()
        {
        }

        public void LogUserStorageRootFolderRegistryReadFailed()
        {
        }

        public void LogSaveLorvinoBeforeClosingTimeouted( Lid lid, Oid oid )
        {
        }

        /// <summary>
        /// Delegates to LogException, so any change there also applies here; the exception is
        /// passed on without a null check.
        /// </summary>
        public void LogIfNotEnsureSuccessStatusCodeException( Exception exception )
        {
            LogException( exception );
        }
        #endregion

        /// <summary>
        /// Accepts a free-form message and discards it, like the other entry points.
        /// </summary>
        public void LogFailure(string message)
        {
            
        }
    }
}
