/*
 * Declares an asynchronous contract that returns a Uri for a lorvino descriptor's thumbnail.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoThumbnailLoader
    {
        Task<Uri> LoadLorvinoThumbnailAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
