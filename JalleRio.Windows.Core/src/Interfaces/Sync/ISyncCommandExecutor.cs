/*
 * Declares the runner of sync commands: it exposes the command in execution and an activity
 * stream, and offers stop, pause unless priority, and resume.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    [InheritedExport]
    public interface ISyncCommandExecutor
    {
        IObservable<bool> ActivityChanged { get; }

        ISyncCommand CommandInExecution { get; }

        Task StopAsync();

        void PauseIfNotPriority();
        
        void Resume();

        void ResumeAsPriority();
    }
}
