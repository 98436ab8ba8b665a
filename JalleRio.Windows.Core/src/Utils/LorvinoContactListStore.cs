using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// The user's contacts for the share dialogs; the product's subclass says where the list comes from.
    /// </summary>
    public abstract class LorvinoContactListStore : ILorvinoContactListStore
    {
        public async Task<List<LorvinoContact>> Refresh()
        {
            var contactList = await GetLorvinoUserContactList();
            return contactList?.Contacts ?? new List<LorvinoContact>();
        }

        protected abstract Task<LorvinoUserContactList> GetLorvinoUserContactList();
    }
}
