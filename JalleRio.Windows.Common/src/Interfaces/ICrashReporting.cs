namespace JalleRio.Windows.Common.Interfaces
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Runtime.CompilerServices;

    /// <summary>
    ///     Primitive crash reporting interface for the general purposes.
    /// </summary>
    [InheritedExport]
    public interface ICrashReporting
    {
        /// <summary>
        ///     Reports the specific exception.
        /// </summary>
        /// <param name="exception">The exception to report.</param>
        /// <param name="customData">The custom JSON object if needed to attach with the exception.</param>
        void ReportCrash(Exception exception, IDictionary customData = null);

        /// <summary>
        ///     Generic exception reporting method.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="tags">The tags that are important to the exception.</param>
        void ReportException(Exception exception, params string[] tags);

        /// <summary>
        /// Reports an invalid size. CallerMemberName fills in the calling method's name when the
        /// argument is left out.
        /// </summary>
        void ReportNegativeWidthAndHeight(double width, double height, object callerType,
            [CallerMemberName] string callerMethodName = null);
    }
}
