/*
 * Disposable handle that exposes the path of a temporary directory to whoever holds it.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces.IO
{
    public interface ITemporaryDirectory : IDisposable
    {
        string Path { get; }
    }
}
