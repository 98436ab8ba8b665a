/*
 * MEF-exported contract for building meeting protocol messages as string dictionaries, and for
 * parsing response strings into MeetingResult.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using JalleRio.Windows.Common.Services.Models.Meeting;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    [InheritedExport]
    public interface IMeetingUtility
    {
        IDictionary<string, string> CreateHelloMessage();

        IDictionary<string, string> CreateJoinLobbyRoomMessage(string sessionId);

        /// <summary>
        /// The policy message needs both the session id and a CollabPolicy.
        /// </summary>
        IDictionary<string, string> CreatePolicyMessage(string sessionId, CollabPolicy policy);

        MeetingResult ParseResponse(string responseString);
    }
}
