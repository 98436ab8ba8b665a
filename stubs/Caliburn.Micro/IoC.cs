// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;

namespace Caliburn.Micro
{
    /// <summary>
    /// Service locator; a bootstrapper sets the delegate to its container.
    /// </summary>
    public static class IoC
    {
        public static Func<Type, string, object> GetInstance = (service, key) =>
            throw new InvalidOperationException("IoC is not initialized.");

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }
}
