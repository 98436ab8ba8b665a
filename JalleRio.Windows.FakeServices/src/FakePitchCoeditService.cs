/*
 * Fakes the coedit upload by first awaiting a helper from FakeLorvinoXmlService for the given oid,
 * then reporting success.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.Coedit;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;

namespace JalleRio.Windows.FakeServices
{
    public class FakePitchCoeditService : IPitchCoeditService
    {
        public async Task<PitchCoeditSessionXmlData> UploadLorvinoXmlAsync(Oid oid, string lorvinoXml, string syncInfo)
        {
            // The helper's returned value is discarded; only awaiting it matters here.
            await FakeLorvinoXmlService.DelayIfNeededAndGetOidWithoutPrefixAsync(oid, true);
            // The submitted XML and sync info are echoed back unchanged, with the constant "hash"
            // as the hash.
            return await Task.FromResult(new PitchCoeditSessionXmlData {IsSuccessful = true, LorvinoXml = lorvinoXml, SyncInfo = syncInfo, Hash = "hash"});
        }
    }
}
