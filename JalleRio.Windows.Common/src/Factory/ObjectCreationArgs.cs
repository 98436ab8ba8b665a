/*
 * Base type for factory arguments, with a shared instance for factories needing none.
 */
namespace JalleRio.Windows.Common.Factory
{
	public class ObjectCreationArgs
	{
		public static readonly ObjectCreationArgs Empty = new ObjectCreationArgs();
	}
}
