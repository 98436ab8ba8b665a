/*
 * Holds one CSRF token from the key generator, replaces it on request and publishes each
 * replacement on an observable stream.
 */
using JalleRio.Windows.Common.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Reactive.Subjects;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// The shared creation policy makes the composition container hand out a single instance, so
    /// every importer sees the same token.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CsrfTokenProvider : ICsrfTokenProvider
    {
        private const int CsrfTokenLength = 32;

        private readonly IKeyGenerator keyGenerator;
        private readonly Subject<string> csrfTokenStream;

        public CsrfTokenProvider(IKeyGenerator keyGenerator)
        {
            this.keyGenerator = keyGenerator;
            this.csrfTokenStream = new Subject<string>();

            // Runs before any observer can subscribe, so the first token reaches no one on the
            // stream; read CsrfToken for the current value.
            GenerateNewCsrfToken();
        }

        public string CsrfToken { get; private set; }

        public IObservable<string> CsrfTokenChanged => csrfTokenStream;

        public void GenerateNewCsrfToken()
        {
            CsrfToken = keyGenerator.GenerateRandomKey(CsrfTokenLength);
            csrfTokenStream.OnNext(CsrfToken);
        }
    }
}
