/*
 * MEF-exported contract that makes identifiers: a new Lid from the existing ones, random keys of a
 * set length, and hex keys or hashes from the existing values passed in.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Models;

    [InheritedExport]
    public interface IKeyGenerator
    {
        Lid GenerateNewLorvinoLid(IEnumerable<Lid> existingLids);

        string GenerateRandomKey(int length);

        string GenerateUniqueHexKey(int length, params string[] existingKeys);

        string GenerateNewLorvinoHash(params string[] existingHashes);
    }
}
