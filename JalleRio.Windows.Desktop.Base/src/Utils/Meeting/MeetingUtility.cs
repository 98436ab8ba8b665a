/*
 * Builds request argument dictionaries for a meeting service and parses its XML-style replies.
 * Each payload has the shape <U><M>id</M><L><A>arg</A>...</L></U>. The hello request carries only
 * data and mode "d". Lobby-join and policy requests add the session id and a request id taken from
 * a counter shared by both methods, and use mode "s". ParseResponse reverses the format into a
 * message id plus the ordered argument texts, and returns null when the reply cannot be read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Models.Meeting;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.Meeting
{
    public class MeetingUtility : IMeetingUtility
    {
        /// <summary>
        /// {0} is filled with the application version from the environment info provider.
        /// </summary>
        private const string MeetingHelloMessage = @"<U><M>u65</M><L><A>WinDesktop</A><A>Windows Desktop {0}</A><A>1.10.3</A></L></U>";
        private const string JoinLobbyMessage = @"<U><M>u4</M><L><A>lobby</A><A></A></L></U>";
        /// <summary>
        /// {0} receives the policy text and {1} its signature, both inserted as given.
        /// </summary>
        private const string PolicyMessage = @"<U><M>u70</M><L><A>lobby</A><A>login</A><A>newReconnectFlow|true</A><A>reconnecting|false</A><A>policy|{0}</A><A>currentVersion|0</A><A>signature|{1}</A></L></U>";

        private readonly IEnvironmentInfoProvider environmentInfoProvider;
        /// <summary>
        /// Starts at 1 and is post-incremented, so the first session request sends rid "1", the
        /// next "2", across both join and policy calls.
        /// </summary>
        private int uniqueRequestId;

        public MeetingUtility(IEnvironmentInfoProvider environmentInfoProvider)
        {
            this.environmentInfoProvider = environmentInfoProvider;
            this.uniqueRequestId = 1;
        }

        public IDictionary<string, string> CreateHelloMessage()
        {
            // Sent before a session exists, so it carries no sid or rid.
            var args = new Dictionary<string, string>
                       {
                           { "data", string.Format(MeetingHelloMessage, environmentInfoProvider.AppVersion) },
                           { "mode", "d" }
                       };
            return args;
        }

        public IDictionary<string, string> CreateJoinLobbyRoomMessage(string sessionId)
        {
            var args = new Dictionary<string, string>
                       {
                           { "data", JoinLobbyMessage },
                           { "sid", sessionId },
                           { "rid", uniqueRequestId++.ToString() },
                           { "mode", "s" }
                       };
            return args;
        }

        public IDictionary<string, string> CreatePolicyMessage(string sessionId, CollabPolicy policy)
        {
            var args = new Dictionary<string, string>
                       {
                           { "data", string.Format(PolicyMessage, policy.Policy, policy.Signature) },
                           { "sid", sessionId },
                           { "rid", uniqueRequestId++.ToString() },
                           { "mode", "s" }
                       };
            return args;
        }

        public MeetingResult ParseResponse(string responseString)
        {
            try
            {
                var xDocument = new XmlDocument();
                // Loaded through the LoadNormalizedXmlContent extension rather than LoadXml
                // directly.
                xDocument.LoadNormalizedXmlContent(responseString);

                var root = xDocument.SelectSingleNode("/U/M");
                MeetingMessageId meetingMessageId;
                // Substring(1) drops the first character, so "u4" becomes "4". Enum.TryParse
                // accepts a numeric string even when no member has that value. Empty text makes
                // Substring throw, which the catch turns into null.
                if (root != null && root.InnerText != null && Enum.TryParse(root.InnerText.Substring(1), out meetingMessageId))
                {
                    // Collects every argument element in document order, so Arguments[0] is the
                    // first <A> value.
                    var nodeList = xDocument.SelectNodes("/U/L/A");
                    var meetingMessageResult = new MeetingResult
                                               {
                                                   MessageId = meetingMessageId,
                                                   Arguments = new string[nodeList.Count]
                                               };

                    for (var i = 0; i < nodeList.Count; i++)
                    {
                        meetingMessageResult.Arguments[i] = nodeList[i].InnerText;
                    }
                    
                    return meetingMessageResult;
                }
            }
            catch
            {
            }
            // Reached when the id element is missing or unparsable, or when loading or parsing
            // threw.
            return null;
        }
    }
}
