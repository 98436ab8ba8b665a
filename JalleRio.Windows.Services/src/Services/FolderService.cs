/*
 * Wraps the folder operations of a remote presentation service in HTTP calls made through the
 * injected IHttpClient: it lists folders, lists the presentations in one folder, renames, creates
 * and deletes folders, and adds or removes one item identified by an Oid. Each method builds a
 * single request with the fluent extensions, asks for a JSON response and awaits it, passing the
 * default value of its result type to InCaseOfErrorReturn as the fallback. The only state the
 * class keeps is the client, so the methods need no particular call order.
 */
namespace JalleRio.Windows.Services.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using JalleRio.Windows.Common.Models;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Services.Fluent;
    using JalleRio.Windows.Common.Services.Interfaces;

    public class FolderService : IFolderService
    {
        private readonly IHttpClient httpClient;

        public FolderService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<RemoteFolderListResult> GetFolderListAsync()
        {
            // The query sets add_team_folder to 1 and limit to "0", and
            // default(RemoteFolderListResult) is passed as the error fallback.
            return await this.httpClient.GetAsync<RemoteFolderListResult>("https://gs.slides.example/api/v1/group/")
                .WithQuery("add_team_folder", 1)
                .WithQuery("limit", "0")
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(RemoteFolderListResult));
        }

        public async Task<ListResultForFolders> GetPrezisInFolderAsync(string folderUuid)
        {
            // Unlike the other calls, this one targets the v2 group endpoint on a different host
            // and also adds format=json to the query; folderUuid fills the {0} slot.
            return await this.httpClient.GetAsync<ListResultForFolders>("https://slides.example/api/v2/group/{0}/prezis/", folderUuid) 
                .WithQuery("limit", "0")
                .WithQuery("format", "json")
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(ListResultForFolders));
        }

        public async Task<bool> RenameFolderAsync(string folderUuid, string newName)
        {
            // Only the name field goes into the JSON body, and false is the error fallback.
            return await this.httpClient.PutAsync("https://gs.slides.example/api/v1/group/{0}/", folderUuid)
                .WithJsonContent("name", newName)
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(bool));
        }

        public async Task<RemoteFolder> CreateFolderAsync(string newFolderName)
        {
            // The same newFolderName is sent as both name and display_name, with is_name_shortened
            // fixed to false.
            return await this.httpClient.PostAsync<RemoteFolder>("https://gs.slides.example/api/v1/group/")
                .WithJsonContent("is_name_shortened", false)
                .WithJsonContent("display_name", newFolderName)
                .WithJsonContent("name", newFolderName)
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(RemoteFolder));
        }

        public async Task<bool> DeleteFolderAsync(string folderUuid)
        {
            return await this.httpClient.DeleteAsync("https://gs.slides.example/api/v1/group/{0}/", folderUuid)
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(bool));
        }

        public async Task<bool> AddLorvinoToFolderAsync(string folderUuid, Oid oid, CancellationToken cancellationToken)
        {
            // folderUuid and oid fill the two path slots in that order, and this is the only call
            // in the class that forwards a cancellation token.
            return await this.httpClient.PostAsync("https://gs.slides.example/api/v1/group/{0}/prezis/{1}/", folderUuid, oid)
                .WithCancellationToken(cancellationToken)
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(bool));
        }

        public async Task<bool> RemoveLorvinoFromFolderAsync(string folderUuid, Oid oid)
        {
            return await this.httpClient.DeleteAsync("https://gs.slides.example/api/v1/group/{0}/prezis/{1}/", folderUuid, oid)
                .AcceptMimeType("application/json")
                .InCaseOfErrorReturn(default(bool));
        }
    }
}
