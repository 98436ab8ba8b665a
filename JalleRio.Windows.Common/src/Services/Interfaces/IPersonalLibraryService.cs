/*
 * MEF contract for a personal library. Object lists and frame recommendations come back as JSON
 * strings. Adding an object or searching for frames takes serialized bytes, and every result is a
 * raw string.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IPersonalLibraryService
    {
        Task<string> GetObjectsJson();

        Task<string> AddObject(byte[] objectDetails);

        Task<string> DeleteObject(string objectId);

        Task<string> GetFrameRecommendationsJson();

        Task<string> SearchForFrames(byte[] searchDetails);
    }
}
