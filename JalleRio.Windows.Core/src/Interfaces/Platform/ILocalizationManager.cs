/*
 * Exposes the system, UI and current cultures and the list of supported cultures. ChangeLanguage
 * takes a new CultureInfo, and CultureChanged is an observable of CultureInfo values.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface ILocalizationManager
    {
        CultureInfo SystemCulture { get; }
        CultureInfo CurrentUICulture { get; }
        CultureInfo CurrentCulture { get; }
        IObservable<CultureInfo> CultureChanged { get; }
        CultureInfo[] SupportedCultures { get; }
        void ChangeLanguage(CultureInfo cultureInfo);
    }
}
