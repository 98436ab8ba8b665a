/*
 * Keeps revocable share links in a static in-memory list and waits a fixed delay before most
 * replies. GetLinksLiveOrCachedAsync seeds that list with preset links chosen by
 * TestUsers.I.CurrentUser, and the create, revoke and update calls then change those same entries.
 * The list is static, but the id counter and attempt counters belong to each instance, so links
 * outlive an instance while ids and one-time failures start over with each new one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;
using System;

namespace JalleRio.Windows.FakeServices
{
    public class FakePitchLinkService : IPitchLinkService
    {
        /// <summary>
        /// Milliseconds awaited by the public methods before they answer.
        /// </summary>
        private int millisecondsNetworkDelay = 200;

        public FakePitchLinkService()
        {
        }

        /// <summary>
        /// Static, so every instance shares it; onboarding users make GetLinksLiveOrCachedAsync
        /// replace it outright.
        /// </summary>
        static List<RevocableLinkInfo> links = new List<RevocableLinkInfo>();

        /// <summary>
        /// Stores a new link stamped with the current UTC time as text and returns its generated
        /// id; on a fresh instance the first call returns linkId0.
        /// </summary>
        public async Task<string> CreateLinkAsync(Oid oid, string name, bool visibleOnAnalytics, bool viewerIdentificationRequired)
        {
            await Task.Delay(this.millisecondsNetworkDelay);

            var id = this.GetNextId();

            links.Add(new RevocableLinkInfo()
            {
                CreatedAt = DateTime.UtcNow.ToString(),
                LinkId = id,
                Oid = oid,
                Name = name,
                VisibleOnAnalytics = visibleOnAnalytics,
                ViewerIdentificationRequired = viewerIdentificationRequired
            });

            return id;
        }

        private int nextId;
        /// <summary>
        /// Lets the first revoke of link-with-error fail once; later attempts on this instance go
        /// through.
        /// </summary>
        private int revokeAttempts = 0;
        /// <summary>
        /// Lets the first load for the pitch-analytics-error user return an empty result once.
        /// </summary>
        private int linkLoadAttempts = 0;

        /// <summary>
        /// Seeds the list only while it is empty, except for onboarding users, then returns the
        /// non-revoked links whose Oid equals the requested one, marked live. Seeded links carry
        /// the Oid of the call that seeded them, so a later call with another Oid sees none of
        /// them.
        /// </summary>
        public async Task<LiveOrCached<RevocableLinkInfo[]>> GetLinksLiveOrCachedAsync(Oid oid)
        {
            if (TestUsers.I.CurrentUser == "pitch-link" && !links.Any())
            {
                links.Add(new RevocableLinkInfo()
                {
                    LinkId = "linkId-10",
                    CreatedAt = "2015.07.14",
                    Name = "Some link",
                    ViewerIdentificationRequired = true,
                    VisibleOnAnalytics = false,
                    Oid = oid,
                });

                links.Add(new RevocableLinkInfo()
                {
                    LinkId = "linkId-11",
                    CreatedAt = "2015.07.16",
                    Name = "Some other link",
                    ViewerIdentificationRequired = false,
                    VisibleOnAnalytics = true,
                    Oid = oid
                });
            }

            if (TestUsers.I.CurrentUser == "pitch-analytics" ||
                TestUsers.I.CurrentUser == "pitch-viewer-id-off")
            {
                if (!links.Any())
                {
                    links.Add(new RevocableLinkInfo()
                    {
                        LinkId = "link-with-error",
                        CreatedAt = "2015.07.14",
                        Name = "You shall not download",
                        ViewerIdentificationRequired = true,
                        VisibleOnAnalytics = true,
                        Oid = oid,
                    });

                    links.Add(new RevocableLinkInfo()
                    {
                        LinkId = "tracking-disabled",
                        CreatedAt = "2015.07.13",
                        Name = "Do not track me",
                        ViewerIdentificationRequired = true,
                        VisibleOnAnalytics = false,
                        Oid = oid
                    });

                    links.Add(new RevocableLinkInfo()
                    {
                        LinkId = "normal-link",
                        CreatedAt = "2015.07.12",
                        Name = "Just a link",
                        ViewerIdentificationRequired = false,
                        VisibleOnAnalytics = true,
                        Oid = oid
                    });

                }
            }

            if (TestUsers.I.CurrentUser == "pitch-analytics-error")
            {
                if (!links.Any())
                {
                    // The first call with an empty list waits, counts the attempt and returns an
                    // empty result without seeding; the next call seeds one link.
                    if (linkLoadAttempts == 0)
                    {
                        await Task.Delay(this.millisecondsNetworkDelay);
                        linkLoadAttempts++;
                        return LiveOrCached<RevocableLinkInfo[]>.CreateEmpty();
                    }

                    links.Add(new RevocableLinkInfo()
                    {
                        LinkId = "normal-link",
                        CreatedAt = "2015.07.12",
                        Name = "Just a link",
                        ViewerIdentificationRequired = false,
                        VisibleOnAnalytics = true,
                        Oid = oid
                    });
                }
            }


            if (TestUsers.I.CurrentUser == "pitch-onboarding-noanalytics-onelink" ||
                TestUsers.I.CurrentUser == "pitch-onboarding-hasanalytics-onelink" ||
                TestUsers.I.CurrentUser == "pitch-onboarding")
            {
                // Replaces the whole list on every call, discarding created links and revocations,
                // so these users always see this single link.
                links = new List<RevocableLinkInfo>
                {
                    new RevocableLinkInfo
                    {
                        LinkId = "gettin-started",
                        CreatedAt = "2015.07.12",
                        Name = "Spreading the word",
                        ViewerIdentificationRequired = false,
                        VisibleOnAnalytics = true,
                        Oid = oid
                    }
                };
            }

            await Task.Delay(this.millisecondsNetworkDelay);
            // Revoked links stay in the list and are filtered out only here.
            return LiveOrCached<RevocableLinkInfo[]>.CreateLive(links
                .Where(x => x.Oid == oid && !x.Revoked)
                .ToArray());
        }

        /// <summary>
        /// Returns false on the first attempt for link-with-error and for unknown ids; otherwise it
        /// marks the first link with that id revoked and clears VisibleOnAnalytics only when
        /// disableAnalytics is set. The oid argument plays no part in the match.
        /// </summary>
        public async Task<bool> RevokeLinkAsync(string linkId, bool disableAnalytics, Oid oid)
        {
            await Task.Delay(this.millisecondsNetworkDelay);

            if (this.revokeAttempts == 0 && linkId == "link-with-error")
            {
                this.revokeAttempts++;
                return false;
            }

            var linkInfo = links.FirstOrDefault(x => x.LinkId == linkId);
            if (linkInfo == null)
            {
                return false;
            }
            linkInfo.Revoked = true;
            if(disableAnalytics)
                linkInfo.VisibleOnAnalytics = false;

            return true;
        }

        public async Task<bool> UpdateLinkAsync(string linkId, string name, bool visibleOnAnalytics, bool viewerIdentificationRequired, Oid oid)
        {
            await Task.Delay(this.millisecondsNetworkDelay);
            
            // The match is by id alone, ignoring Oid and the revoked flag, so a revoked link can
            // still be renamed.
            var linkInfo = links.FirstOrDefault(x => x.LinkId == linkId);
            if (linkInfo == null)
            {
                return false;
            }

            linkInfo.Name = name;
            linkInfo.VisibleOnAnalytics = visibleOnAnalytics;
            linkInfo.ViewerIdentificationRequired = viewerIdentificationRequired;

            return true;
        }

        /// <summary>
        /// Produces linkId0, linkId1 and so on, a form distinct from seeded ids such as linkId-10.
        /// </summary>
        private string GetNextId()
        {
            var result = $"linkId{this.nextId}";
            this.nextId++;
            return result;
        }
    }
}
