/*
 * Disposable handle to a temporary directory at Path.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface ITemporaryDirectory : IDisposable
	{
		string Path { get; }
	}
}
