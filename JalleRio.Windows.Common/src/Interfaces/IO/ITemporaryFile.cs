/*
 * Disposable handle that exposes the path of a temporary file to whoever holds it.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces.IO
{
    public interface ITemporaryFile : IDisposable
    {
        string FilePath { get; }
    }
}
