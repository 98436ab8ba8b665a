/*
 * Updated XML paired with its hash.
 */
namespace JalleRio.Windows.Common.Pdom
{
	public class UpdatedXmlResult
	{
		public string Xml { get; set; }
		public string Hash { get; set; }
	}
}
