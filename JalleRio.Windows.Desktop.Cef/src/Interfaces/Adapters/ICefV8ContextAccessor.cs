/*
 * Declares a single lookup that returns the current V8 context wrapper.
 */
namespace JalleRio.Windows.Desktop.Cef.Interfaces.Adapters
{
    public interface ICefV8ContextAccessor
    {
        ICefV8Context GetCurrentContext();
    }
}
