/*
 * Carries a schema version and privacy level as plain settable properties.
 */
namespace JalleRio.Windows.Core.Utils.Sync
{
	using Common.Models;

	public class UploadCommandRemoteLorvinoCreationArgs
	{
		public string SchemaVersion { get; set; }

		public DesktopPrivacyLevel PrivacyLevel { get; set; }
	}
}
