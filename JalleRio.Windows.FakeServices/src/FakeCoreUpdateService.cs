/*
 * Treats update URLs as local file paths. The app cast is read from a file, and a download copies
 * a file in 32 KB chunks while reporting progress through an observable. That observable completes
 * when the copy ends or errors if it fails.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Services.Interfaces.Core;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
	public class FakeCoreUpdateService : ICoreUpdateService
	{
		public Task<string> DownloadAppCastAsync(string appCastUrl, CancellationToken cancellationToken)
		{
			try
			{
				if (File.Exists(appCastUrl))
				{
					return Task.FromResult<string>(File.ReadAllText(appCastUrl));
				}
			}
			catch {}
			// A missing file, or any exception while reading it, gives a null app cast.
			return Task.FromResult<string>(null);
		}	

		public IObservable<DownloadProgress> DownloadAsync(string downloadUrl, string localFilePath, CancellationToken cancellationToken)
		{
			if (!File.Exists(downloadUrl))
			{
				// A missing source yields one default progress item and then completion, with no
				// file written.
				return Observable.Return(new DownloadProgress());
			}
			return Observable.Create<DownloadProgress>(observer => Download(downloadUrl, localFilePath, cancellationToken, observer));
		}

		public async Task Download(string downloadUrl, string localFilePath, CancellationToken cancellationToken, 
			IObserver<DownloadProgress> observer)
		{
			await Task.Yield();
			try 
			{
				var localDir = Path.GetDirectoryName(localFilePath);
				if (!Directory.Exists(localDir))
				{
					Directory.CreateDirectory(localDir);
				}

				using (var inputFile = File.OpenRead(downloadUrl))

				using (var outputFile = File.Create(localFilePath))
				{
					var length = inputFile.Length; // Total file size

					observer.OnNext(new DownloadProgress { TotalFileSizeInBytes = length });

					byte[] bytes = new byte[32768]; // Buffer
					int bytesRead;
					double soFar = 0;

					while ((bytesRead = inputFile.Read(bytes, 0, bytes.Length)) > 0)
					{
						// A cancellation throws here, before the chunk is written, and reaches the
						// observer through OnError.
						cancellationToken.ThrowIfCancellationRequested();

						outputFile.Write(bytes, 0, bytesRead);
						soFar += bytesRead;

						// ProgressValue is a fraction of 1. For example, a 100000-byte file
						// reports 0.32768, 0.65536, 0.98304 and then 1. An empty file reads 0
						// bytes at once, so this division never runs with a length of 0.
						observer.OnNext(new DownloadProgress { TotalFileSizeInBytes = length, ProgressValue = soFar / length });
					}
				}
				observer.OnCompleted();
			}
			catch (Exception e)
			{
				observer.OnError(e);
			}
		}
	}
}
