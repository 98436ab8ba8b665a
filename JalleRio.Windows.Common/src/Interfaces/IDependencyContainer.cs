/*
 * Resolves an instance of a type, optionally passing one or two typed arguments.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel.Composition;

    public interface IDependencyContainer
    {
        T Get<T>();

        T Get<T, T1>(T1 arg);

        T Get<T, T1, T2>(T1 arg, T2 arg2);
    }
}
