namespace JalleRio.Windows.Common.Models
{
	/// <summary>
	/// Because Year is a const, its value is compiled into every assembly that uses it.
	/// </summary>
	public static class CopyrightYearConstant
	{
		public const int Year = 2018;
	}
}
