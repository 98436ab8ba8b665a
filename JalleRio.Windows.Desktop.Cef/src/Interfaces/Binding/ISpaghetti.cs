/*
 * Declares a generic lookup for module objects of default-constructible IJsObject types.
 */
namespace JalleRio.Windows.Desktop.Cef.Interfaces.Binding
{
    public interface ISpaghetti
    {
        T GetModuleObject<T>() where T : IJsObject, new();
    }
}
