/*
 * Disposable handle to a temporary file at FilePath.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface ITemporaryFile : IDisposable
	{
		string FilePath { get; }
	}
}
