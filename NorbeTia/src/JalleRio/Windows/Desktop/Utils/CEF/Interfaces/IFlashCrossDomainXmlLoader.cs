/*
 * Combines IResourceHandler and IDisposable under one type, declaring nothing further.
 */
using System;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashCrossDomainXmlLoader : IResourceHandler, IDisposable
    {
    }
}
