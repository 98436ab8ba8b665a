/*
 * Writes diagnostic entries for exceptions, failures and file, descriptor and registry errors.
 */
using System;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
	public interface IDiagnosticsLoggingHelper
	{
		void LogException(Exception exception);
		void LogFailure(string message);
		void LogApplicationExitTimeout();
		void LogLorvinoDescriptorCantBeRead(Lid lid);
		void LogLorvinoDescriptorCantBeDeserialized(Lid lid);
		/// <summary>
		/// Takes the write step that was running when the robust write failed.
		/// </summary>
		void LogRobustWriteFailed(WriteTextFileSteps currentStep);
		/// <summary>
		/// Takes the step that was running when recovery from an earlier write failure failed.
		/// </summary>
		void LogRobustFileRecoveryFailed(RecoverFromPreviousWriteFaliuresSteps currentStep);
		void LogUserStorageRootFoolderCannotBeSavedToRegistry();
		void LogUserStorageRootFolderRegistryReadFailed();
	}
}
