/*
 * Folder contract exposing name, Fid, Oids, sharing, group id and ownership. IsOwnedByMe is its
 * only settable property.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models.Lorvino
{
    public interface IFolder
    {
        string Name { get; }

        Fid Fid { get; }

        Oid[] Oids { get; }

        bool IsShared { get; }

        int GroupId { get; }

        bool IsOwnedByMe { get; set; }

        IFolder DupName(string name);

        IFolder DupOids(Oid[] oids);
    }
}
