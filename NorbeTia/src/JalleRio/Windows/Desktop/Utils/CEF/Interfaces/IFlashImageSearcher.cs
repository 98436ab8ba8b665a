/*
 * A separate handler type; all members come from its two bases.
 */
using System;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashImageSearcher : IResourceHandler, IDisposable
    {
    }
}
