/*
 * Supplies the URL for connection health checks: a fixed default, exposed through a virtual
 * property that subclasses can override.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace JalleRio.Windows.Common.Utils
{
    /// <summary>
    /// The Shared creation policy makes MEF hand out one instance per container.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ConnectionHealthCheckerUrlProvider : IConnectionHealthCheckerUrlProvider
    {
        public const string DefaultUrlToCheck = "https://desktopassets.example/healthcheck/v1";

        public virtual string UrlToCheck => DefaultUrlToCheck;
    }
}
