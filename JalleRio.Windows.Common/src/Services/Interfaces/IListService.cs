/*
 * MEF contract for fetching a range of remote items by offset and count.
 */
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    [InheritedExport]
    public interface IListService
    {
        /// <summary>
        /// If count is omitted, uint.MaxValue is passed. The token comes first because parameters
        /// with defaults must come last.
        /// </summary>
        Task<IEnumerable<RemoteLorvino>> GetLorvinoListForRangeAsync(
            CancellationToken cancellationToken,
            uint offset, uint count = uint.MaxValue);
    }
}
