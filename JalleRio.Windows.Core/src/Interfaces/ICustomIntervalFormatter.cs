/*
 * MEF-exported contract that turns either a UTC sync date or a view time in seconds into
 * I18nString text; zeroTimeAllowed defaults to false.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface ICustomIntervalFormatter
    {
        I18nString GetCustomTranslatedIntervalText(DateTime syncUtcDate);
        I18nString GetViewTimeInterval(double viewTimeInSeconds, bool zeroTimeAllowed = false);
    }
}
