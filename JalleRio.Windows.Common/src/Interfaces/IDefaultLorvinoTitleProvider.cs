/*
 * MEF-exported contract that supplies one read-only title string.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel.Composition;

    [InheritedExport]
    public interface IDefaultLorvinoTitleProvider
    {
        string Title { get; }
    }
}
