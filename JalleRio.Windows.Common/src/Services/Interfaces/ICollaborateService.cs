/*
 * Checks whether an email address can be invited to collaborate.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models.Share;

namespace JalleRio.Windows.Common.Services.Interfaces
{
	/// <summary>
	/// InheritedExport makes MEF export every implementing type under this contract.
	/// </summary>
	[InheritedExport]
	public interface ICollaborateService
	{
		Task<CanBeInvitedResult> CanBeInvited(string email);
	}
}
