/*
 * Answers sharing requests from fixed collaborator and organization data. Ownership comes from the
 * title of the current user's item whose Id equals the oid, looked up through
 * TestUsers.I.GetCurrentUserPrezis(). AddCommenterAsync and AddViewerAsync route through
 * AddCollaboratorAsync, so they share its success and failure rules; AddCommenterAsync refuses one
 * more address first. Removal fails for one fixed address.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.Share;

namespace JalleRio.Windows.FakeServices
{
	public class FakePitchShareService : IPitchShareService
	{
		public Task<PitchLorvinoCollaboratorInformation> GetCollaboratorsAsync(Oid oid)
		{
			// Single throws InvalidOperationException when none or more than one of the current
			// user's items has this oid, so the oid must come from that list.
			var lorvino = TestUsers.I.GetCurrentUserPrezis().Single(x => x.Id == oid);
			// isOwner affects only the first collaborator, the one marked as current user; the
			// other three are never owners.
			var isOwner = lorvino.Title == "OWNED-LORVINO" || lorvino.Title == "Boxfish test lorvino";
			return Task.FromResult(new PitchLorvinoCollaboratorInformation
			{
				OrganizationInformation = new PitchOrganizationInformation
				{
					CanComment = false,
					CanEdit = false,
					CanView = false,
					OrganizationId = 42,
					OrganizationMemberCount = 100,
					OrganizationName = "Shivering Isles"
				},
				Collaborators = new[]
				{
					new PitchLorvinoCollaborator
					{
						CanEdit = true,
						CanComment = true,
						CanView = true,
						Email = "sheogorath@shiveringisles.com",
						IsOwner = isOwner,
						IsCurrentUser = true,
						FirstName = "Lord",
						LastName = "Sheogorath"
					},
					new PitchLorvinoCollaborator
					{
						CanEdit = true,
						CanComment = true,
						CanView = true,
						Email = "haskill@shiveringisles.com",
						IsOwner = false,
						IsCurrentUser = false,
						FirstName = "Haskill,",
						LastName = "the chamberlain"
					},
					new PitchLorvinoCollaborator
					{
						CanEdit = false,
						CanComment = true,
						CanView = true,
						Email = "syl@shiveringisles.com",
						IsOwner = false,
						IsCurrentUser = false,
						FirstName = "Syl,",
						LastName = "duchess of dementia"
					},
					new PitchLorvinoCollaborator
					{
						CanEdit = false,
						CanComment = false,
						CanView = true,
						Email = "relmyna@shiveringisles.com",
						IsOwner = false,
						IsCurrentUser = false,
						FirstName = "Relmyna",
						LastName = "Veremin"
					}
				}
			});
		}

		/// <summary>
		/// This address always gets Failed; any other email is added with a fixed name.
		/// </summary>
		public Task<AddPitchLorvinoCollaboratorResult> AddCollaboratorAsync(Oid oid, string email, CancellationToken cancellationToken)
		{
			// Exact, case-sensitive comparison; the oid and token are not used.
			if (email == "malacath@ashpit.com")
			{
				return Task.FromResult(new AddPitchLorvinoCollaboratorResult { Result = AddPitchLorvinoCollaboratorResultType.Failed});
			}
			return Task.FromResult(new AddPitchLorvinoCollaboratorResult
			{
				AddedCollaborator = new SimplePitchLorvinoCollaborator
				{
					Email = email,
					FirstName = "Thadon,",
					LastName = "duke of Mania"
				},
				Result = AddPitchLorvinoCollaboratorResultType.Success
			});
		}

		public Task<bool> RemoveCollaboratorAsync(Oid oid, string email, CancellationToken cancellationToken)
		{
			// Returns false only for the second collaborator listed by GetCollaboratorsAsync; any
			// other address, known or not, reports as removed.
			return Task.FromResult(email != "haskill@shiveringisles.com");
		}

		public Task<AddPitchLorvinoCollaboratorResult> AddCommenterAsync(Oid oid, string email, CancellationToken cancellationToken)
		{
			// The refused address is the view-only collaborator returned by GetCollaboratorsAsync.
			if (email == "relmyna@shiveringisles.com")
			{
				return Task.FromResult(new AddPitchLorvinoCollaboratorResult { Result = AddPitchLorvinoCollaboratorResultType.Failed });
			}
			// Commenters and viewers otherwise reuse the collaborator result, including its
			// Failed case.
			return AddCollaboratorAsync(oid, email, cancellationToken);
		}

		public Task<AddPitchLorvinoCollaboratorResult> AddViewerAsync(Oid oid, string email, CancellationToken cancellationToken)
		{
			// Viewers get the same result as collaborators, including the fixed first and last
			// name.
			return AddCollaboratorAsync(oid, email, cancellationToken);
		}

		public Task<PitchOrganizationInformation> UpdateOrganizationPermissionsAsync(Oid oid, ContributionType permission, CancellationToken cancellationToken)
		{
			// Only "OWNED-LORVINO" counts here, unlike GetCollaboratorsAsync, which also accepts
			// the Boxfish title.
			var isOwner = TestUsers.I.GetCurrentUserPrezis().Single(x => x.Id == oid).Title == "OWNED-LORVINO";
			// Edit implies comment; for example Commenter gives CanComment true and
			// CanEdit false.
			if (isOwner)
			{
				// Any permission other than Editor or Commenter yields CanEdit and CanComment both
				// false, while CanView stays true.
				return Task.FromResult(new PitchOrganizationInformation
				{
					CanComment = permission == ContributionType.Editor || permission == ContributionType.Commenter,
					CanEdit = permission == ContributionType.Editor,
					CanView = true,
					OrganizationId = 42,
					OrganizationMemberCount = 100,
					OrganizationName = "Shivering Isles"
				});
			}

			// Non-owners get a completed task whose result is null rather than an exception.
			return Task.FromResult((PitchOrganizationInformation) null);
		}

		public Task<bool> DeleteOrganizationPermissionsAsync(Oid oid, CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}
	}
}
