/*
 * Generic factory: builds a T from a typed arguments object.
 */
namespace JalleRio.Windows.Common.Factory
{
	/// <summary>
	/// A is contravariant, so a factory taking base arguments fits where derived ones are expected.
	/// </summary>
	public interface IObjectFactory<T, in A>
		where T: class
		where A: ObjectCreationArgs
	{
		T Create(A args);
	}
}
