/*
 * MEF-exported contract that asynchronously reads a PortableLorvinoInfo from an XML file path.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IPortableUtility
    {
        Task<PortableLorvinoInfo> GetLorvinoInfoAsync(string exportedLorvinoXmlFilePath);
    }
}
