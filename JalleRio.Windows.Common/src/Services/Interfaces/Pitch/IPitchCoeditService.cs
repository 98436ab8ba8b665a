/*
 * MEF contract that uploads an item's XML together with a sync-info string and returns coedit
 * session data.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Pitch
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models.Coedit;
    using Models;

    [InheritedExport]
    public interface IPitchCoeditService
    {
        Task<PitchCoeditSessionXmlData> UploadLorvinoXmlAsync(
            Common.Models.Oid oid,
            string lorvinoXml,
            string syncInfo);
    }
}
