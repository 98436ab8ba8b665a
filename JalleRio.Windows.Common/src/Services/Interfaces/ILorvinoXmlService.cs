/*
 * MEF contract for moving an item's XML between client and server. It downloads the XML by Oid,
 * uploads compressed content encoded as a Base64 string, and reads the online hash or version. The
 * two extra upload variants carry either a hash or a version number, matching those two reads, and
 * both accept a CancellationToken.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;
    using Models.ServiceRequestResults;

    [InheritedExport]
    public interface ILorvinoXmlService
    {
        /// <summary>
        /// Returns the LorvinoXml model directly rather than inside a ServiceRequestResult wrapper,
        /// unlike the uploads.
        /// </summary>
        Task<LorvinoXml> DownloadLorvinoXmlWithExceptionsAsync(
            Common.Models.Oid oid,
            CancellationToken cancellationToken);

        /// <summary>
        /// Plain upload with no hash, no version and no cancellation.
        /// </summary>
        Task<ServiceRequestResult<XmlUploadResult>> UploadLorvinoXmlAsync(Common.Models.Oid oid, string compressedLorvinoXmlAsBase64);

        /// <summary>
        /// hash is sent with the content; GetOnlineLorvinoXmlHashAsync reads the current online
        /// hash.
        /// </summary>
        Task<ServiceRequestResult<XmlUploadResult>> UploadLorvinoXmlWithHashAsync(
            Common.Models.Oid oid, string compressedLorvinoXmlAsBase64, string hash, CancellationToken cancellationToken);

        /// <summary>
        /// version is paired with GetOnlineLorvinoXmlVersionAsync, which reads the current online
        /// version.
        /// </summary>
        Task<ServiceRequestResult<XmlUploadWithVersionResult>> UploadLorvinoXmlWithVersionAsync(
            Common.Models.Oid oid, uint version, string compressedLorvinoXmlAsBase64, CancellationToken cancellationToken);

        /// <summary>
        /// The hash read has its own result type, while the version read uses the
        /// ServiceRequestResult wrapper.
        /// </summary>
        Task<OnlineLorvinoXmlHashResult> GetOnlineLorvinoXmlHashAsync(Common.Models.Oid oid);

        Task<ServiceRequestResult<OnlineLorvinoXmlVersionResult>> GetOnlineLorvinoXmlVersionAsync(Common.Models.Oid oid);
    }
}
