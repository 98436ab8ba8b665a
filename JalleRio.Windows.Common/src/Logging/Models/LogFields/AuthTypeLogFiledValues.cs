namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
	/// <summary>
	/// Log values differ in case: "lorvinoAuth" and "FacebookAuth".
	/// </summary>
	public enum AuthTypeLogFiledValues
	{
		[LogFieldValue("lorvinoAuth")]
		LorvinoAuthentication = 0,
		[LogFieldValue("FacebookAuth")]
		FacebookAuthentication = 1,
	}
}
