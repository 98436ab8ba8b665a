/*
 * MEF-exported contract whose only member, Refresh, asynchronously returns a List of
 * LorvinoContact.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models.Share;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface ILorvinoContactListStore
    {
        Task<List<LorvinoContact>> Refresh();
    }
}
