/*
 * Disposable resource handler that loads a presentation according to the LorvinoOpeningMode set on
 * it.
 */
using System;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashLorvinoLoader : IResourceHandler, IDisposable
    {
        void SetOpeningMode(LorvinoOpeningMode openingMode);
    }
}
