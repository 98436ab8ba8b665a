/*
 * Exposes three capability flags, multi-license, upload blocked and creation enabled, each as a
 * current value paired with an observable that reports its changes.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System;
    using System.ComponentModel.Composition;

    [InheritedExport]
    public interface IProductCapabilities
    {
        bool IsMultiLicenseUser { get; }
        IObservable<bool> IsMultiLicenseStateChanged { get; }
        bool IsUploadBlocked { get; }
        IObservable<bool> IsUploadBlockedChanged { get; }
        IObservable<bool> IsLorvinoCreationEnabledChanged { get; }

        bool IsLorvinoCreationEnabled { get; }
    }
}
