namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Reply to an upload that named the version it replaces.
    /// </summary>
    public class XmlUploadWithVersionResult : XmlUploadResult {
    }
}
