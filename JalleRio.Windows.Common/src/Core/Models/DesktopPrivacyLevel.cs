/*
 * Desktop privacy levels, each tagged with a log value and a separate PezPrivacyLevel string, plus
 * the attribute that holds that string.
 */
using JalleRio.Windows.Common.Logging;
using System;

namespace JalleRio.Windows.Common.Core.Models
{
	public enum DesktopPrivacyLevel
	{
		/// <summary>
		/// Local logs as "private" but its PezPrivacyLevel string is "local", so the two tags are
		/// not interchangeable.
		/// </summary>
		[LogFieldValue("private"), PezPrivacyLevel("local")]
		Local = 0,
		[LogFieldValue("private"), PezPrivacyLevel("private")]
		Private = 1,
		[LogFieldValue("hidden"), PezPrivacyLevel("hidden")]
		Hidden = 2,
		[LogFieldValue("public"), PezPrivacyLevel("public")]
		Public = 3,
		[LogFieldValue("reusable"), PezPrivacyLevel("reusable")]
		Reusable = 4,
		/// <summary>
		/// Default has the same underlying value as Hidden, so the two cannot be told apart at
		/// runtime.
		/// </summary>
		[LogFieldValue("hidden"), PezPrivacyLevel("hidden")]
		Default = Hidden
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class PezPrivacyLevelAttribute : Attribute
	{
		public string Value { get; }

		public PezPrivacyLevelAttribute(string value)
		{
			Value = value;
		}
	}
}
