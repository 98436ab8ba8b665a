/*
 * Result of a media download: a status, plus the stream when it succeeded.
 */
using System.IO;

namespace JalleRio.Windows.Common.Services.Models
{
	public class MediaDownloadData
	{
		/// <summary>
		/// Used for outcomes with no data; DownloadStream stays null.
		/// </summary>
		public MediaDownloadData(MediaDownloadResult result) { Result = result; }
		/// <summary>
		/// Having a stream always means Success.
		/// </summary>
		public MediaDownloadData(Stream downloadStream)
		{
			Result = MediaDownloadResult.Success;
			DownloadStream = downloadStream;
		}
		public MediaDownloadResult Result { get; }
		public Stream DownloadStream { get; }
	}
}
