/*
 * Forwards requests for TImpl under the given key to the container's resolution of T with that
 * key, so T's own registration sets the lifetime.
 */
using Caliburn.Micro;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public static class SimpleContainerExtensions
    {
        public static void RegisterImplementation<TImpl, T>(this SimpleContainer container,  string key = null) where T : TImpl
        {
            container.RegisterHandler(typeof (TImpl), key, c => c.GetInstance<T>(key));
        }
    }
}
