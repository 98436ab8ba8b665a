/*
 * Accepts preview uploads and reports success without reading the oid, the data or the token.
 */
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.FakeServices
{
	public class FakePreviewUploaderService : IPreviewUploaderService
	{
		public Task<bool> UploadAsync(Oid oid, byte[] base64Previews, CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}
	}
}
