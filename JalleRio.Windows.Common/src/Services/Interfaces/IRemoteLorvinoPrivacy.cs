/*
 * Three privacy flags of a remote item, each readable and writable. Unlike the services, this
 * interface is not MEF-exported.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    public interface IRemoteLorvinoPrivacy
    {
        bool Public { get; set; }

        bool ShowcaseProhibited { get; set; }

        bool Copyright { get; set; }
    }
}
