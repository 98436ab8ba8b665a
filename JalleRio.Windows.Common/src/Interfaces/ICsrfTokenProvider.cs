namespace JalleRio.Windows.Common.Interfaces
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Interface for CSRF token providers.
    /// </summary>
    [InheritedExport]
    public interface ICsrfTokenProvider
    {
        /// <summary>
        /// Gets the current CSRF token.
        /// </summary>
        string CsrfToken { get; }

        /// <summary>
        /// Gets the CSRF token changed observable.
        /// </summary>
        IObservable<string> CsrfTokenChanged { get; }

        /// <summary>
        /// Generates new CSRF token.
        /// </summary>
        void GenerateNewCsrfToken();
    }
}
