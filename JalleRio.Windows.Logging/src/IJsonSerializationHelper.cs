/*
 * Contract, exported by MEF for every implementer, that turns a value of any type into a string.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Logging
{
    [InheritedExport]
    public interface IJsonSerializationHelper
    {
        string Serialize<T>(T objectToSerialize);
    }
}
