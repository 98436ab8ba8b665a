/*
 * Online privacy levels, each tagged with the value written to logs.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Common.Core.Models
{
	public enum OnlinePrivacyLevels
	{
		[LogFieldValue("private")]
		Private = 0,
		[LogFieldValue("hidden")]
		Hidden = 1,
		[LogFieldValue("public")]
		Public = 2
	}
}
