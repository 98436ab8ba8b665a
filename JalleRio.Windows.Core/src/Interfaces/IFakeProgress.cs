/*
 * Progress handle that can be paused and resumed, and is released through IDisposable.
 */
using System;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface IFakeProgress : IDisposable
    {
        void Pause();
        void Resume();
    }
}
