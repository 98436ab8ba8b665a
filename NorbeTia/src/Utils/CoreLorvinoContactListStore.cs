/*
 * Backs the base contact-list store with data from the share service. GetLorvinoUserContactList
 * awaits the service call and returns its result without changing it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Core.Utils;

namespace NorbeTia.Utils
{
    public class CoreLorvinoContactListStore : LorvinoContactListStore
    {
        private readonly IShareService shareService;

        public CoreLorvinoContactListStore(IShareService shareService)
        {
            this.shareService = shareService;
        }

        protected override async Task<LorvinoUserContactList> GetLorvinoUserContactList()
        {
            // Both flags are passed as false, and their meaning is defined by IShareService.
            var lorvinoUserContactList = await shareService.GetLorvinoUserContactListAsync(false, false);
            return lorvinoUserContactList;
        }
    }
}
