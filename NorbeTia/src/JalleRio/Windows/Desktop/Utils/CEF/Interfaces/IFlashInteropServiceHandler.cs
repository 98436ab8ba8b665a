/*
 * Names one resource handler kind, with no members of its own.
 */
using System;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashInteropServiceHandler : IResourceHandler, IDisposable
    {
    }
}
