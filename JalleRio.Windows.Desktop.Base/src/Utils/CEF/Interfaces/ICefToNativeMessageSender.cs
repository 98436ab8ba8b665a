/*
 * Contract with one call that requests file names for a given oid.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefToNativeMessageSender
    {

        void RequestLorvinoFileNames(string oid);
    }
}
