namespace JalleRio.Windows.Services.Services
{
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.Meeting;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Services.Fluent;
#endregion

/// <summary>
/// Class MeetingService.
/// </summary>
public class MeetingService : IMeetingService
{
    /// <summary>
    /// The HTTP client
    /// </summary>
    private readonly IHttpClient httpClient;
    /// <summary>
    /// The meeting utility
    /// </summary>
    private readonly IMeetingUtility meetingUtility;

    /// <summary>
    /// Initializes a new instance of the <see cref="MeetingService"/> class.
    /// </summary>
    /// <param name="httpClient">The HTTP client.</param>
    /// <param name="meetingUtility">The meeting utility.</param>
    public MeetingService(IHttpClient httpClient, IMeetingUtility meetingUtility)
    {
        this.httpClient = httpClient;
        this.meetingUtility = meetingUtility;
    }
    /// <summary>
    /// Gets the collab policy.
    /// </summary>
    /// <param name="oid">The oid.</param>
    /// <returns>Task&lt;ServiceRequestResult&lt;CollabPolicy&gt;&gt;.</returns>
    public async Task<ServiceRequestResult<CollabPolicy>> GetCollabPolicy(Oid oid)
    {
        // The token request carries a JSON body with one fixed key/value pair; the result is
        // wrapped as a ServiceRequestResult rather than thrown on failure.
        return await this.httpClient
            .SendTokenRequestAsync<CollabPolicy>(new MeetingServiceTokenRequest(oid))
            .WithJsonContent("dummy", "dummy")
            .AsServiceRequestResult();
    }
    /// <summary>
    /// Notifies the online editors about the upload.
    /// </summary>
    /// <param name="policy">The policy.</param>
    /// <returns>Task.</returns>
    /// <exception cref="System.ArgumentException">When the meeting server handshake or a request fails.</exception>
    public async Task NotifyOnlineEditorsAboutTheUpload(CollabPolicy policy)
    {
        var url = this.GetServerUrl(policy);

        // The steps run in a fixed order: hello, compatibility check, lobby join, then policy.
        // Each later message needs the connection id the hello reply returns.
        var serverHelloMessageResult = await this.SendRequest(url, this.meetingUtility.CreateHelloMessage());
        
        // Hello message should be like this:
        // #9ac2ad6160d5438e9cadf0fbeb3b2870 [OK] [JalleRioMeetingServer/1.0.0] [false] [?] [?]
        // In case of the content is null, it could be that the member specific data is wrong.
        if (serverHelloMessageResult.Content == null || serverHelloMessageResult.Content.Arguments.Length != 6)
        {
            throw new System.ArgumentException($"Meeting hello result is invalid: {serverHelloMessageResult.ContentAsString}");
        }

        bool hasPassingVersion;
        // Argument 3 must parse as a boolean and be true; an unparsable value is treated the same
        // as an incompatible client.
        if (!bool.TryParse(serverHelloMessageResult.Content.Arguments[3], out hasPassingVersion) || !hasPassingVersion)
        {
            throw new System.ArgumentException($"Meeting client is not compatible with server: {serverHelloMessageResult.ContentAsString}");
        }

        // Argument 1 holds the connection id; the length check above guarantees it exists.
        var connectionId = serverHelloMessageResult.Content.Arguments[1];
        // Joining the lobby must succeed before the policy is sent, since the policy message is
        // addressed through the same connection id.
        var isJoinedLobby = await this.GetSuccessResponse(url, this.meetingUtility.CreateJoinLobbyRoomMessage(connectionId));
        if (!isJoinedLobby)
        {
            throw new System.ArgumentException("Could not join lobby in meeting server!");
        }

        var isRequestSuccessful = await this.GetSuccessResponse(url, this.meetingUtility.CreatePolicyMessage(connectionId, policy));
        if (!isRequestSuccessful)
        {
            throw new System.ArgumentException("Could not send collab policy to lobby in meeting server!");
        }
    }
    /// <summary>
    /// Gets the meeting server URL.
    /// </summary>
    /// <param name="policy">The policy.</param>
    /// <returns>System.String.</returns>
    private string GetServerUrl(CollabPolicy policy)
    {
        // The check is a case-sensitive prefix test, so "https" hosts also pass through unchanged.
        // A null Hostname throws here.
        if (!policy.Hostname.StartsWith("http"))
        {
            return "http://" + policy.Hostname;
        }

        return policy.Hostname;
    }
    /// <summary>
    /// Sends the request.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="formData">The form data.</param>
    /// <returns>Task&lt;ServiceRequestResult&lt;MeetingResult&gt;&gt;.</returns>
    public virtual async Task<ServiceRequestResult<MeetingResult>> SendRequest(string url, IDictionary<string, string> formData)
    {
        // A failed POST yields null instead of an exception, and the parse result decides whether
        // Content is set.
        var response = await this.httpClient
            .PostAsync<string>(url)
            .WithFormData(formData)
            .InCaseOfErrorReturn(null);

        var meetingResponse = this.meetingUtility.ParseResponse(response);

        var result = new ServiceRequestResult<MeetingResult>();
        // When parsing yields null, Content and ContentAsString both stay unset, which the hello
        // check treats as an invalid reply.
        if (meetingResponse != null)
        {
            result.Content = meetingResponse;
            result.ContentAsString = response;
        }

        return result;
    }
    /// <summary>
    /// Gets the success response.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="formData">The form data.</param>
    /// <returns>Task&lt;System.Boolean&gt;.</returns>
    public virtual async Task<bool> GetSuccessResponse(string url, IDictionary<string, string> formData)
    {
        // A failed POST maps to false, so callers see transport errors and server refusals alike
        // as an unsuccessful step.
        var result = await this.httpClient
            .PostAsync(url)
            .WithFormData(formData)
            .InCaseOfErrorReturn(false);

        return result;
    }
    /// <summary>
    /// Downloads the follow HTML.
    /// </summary>
    /// <param name="remotePresentationLink">The remote presentation link.</param>
    /// <returns>Task&lt;FollowHtml&gt;.</returns>
    public async Task<FollowHtml> DownloadFollowHtml(string remotePresentationLink)
    {
        // The returned FollowHtml keeps the requested link as its Url alongside the downloaded
        // body.
        var remote = await this.httpClient
            .GetAsync<string>(remotePresentationLink)
            .WithConverter(content => new FollowHtml { Url = remotePresentationLink, Content = content });

        return remote;
    }
}
}
