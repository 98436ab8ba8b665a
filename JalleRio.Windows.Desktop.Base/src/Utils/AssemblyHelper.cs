/*
 * Returns the folder of the running assembly, or an empty string when reading its location or
 * directory throws.
 */
using System;
using System.IO;
using System.Reflection;

namespace JalleRio.Windows.Desktop.Utils
{
	public static class AssemblyHelper
	{
		public static string GetExecutingAssemblyDirectoryPath()
		{
			try
			{
				return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
	}
}
