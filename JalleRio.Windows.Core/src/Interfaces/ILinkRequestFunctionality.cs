/*
 * Contract with a single void callback that takes a URI string.
 */
namespace JalleRio.Windows.Core.Interfaces
{
    public interface ILinkRequestFunctionality
    {
        void LinkRequested(string uri);
    }
}
