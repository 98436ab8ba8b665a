using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// What the signed-in account may do, read from its licences: uploads and creation from the
    /// Core licence; a multi-licence user holds both the Core and the Pitch licence. Each flag
    /// is published again whenever the stored account changes.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProductCapabilities : IProductCapabilities
    {
        private readonly BehaviorSubject<UserAccount> userAccount;

        public ProductCapabilities(IPreferencesDataStorage preferencesDataStorage)
        {
            userAccount = new BehaviorSubject<UserAccount>(preferencesDataStorage.UserAccount);
            ((IObservable<UserAccount>) preferencesDataStorage).Subscribe(userAccount.OnNext);
        }

        public bool IsMultiLicenseUser => IsMultiLicense(userAccount.Value);

        public IObservable<bool> IsMultiLicenseStateChanged => userAccount.Select(IsMultiLicense).DistinctUntilChanged();

        public bool IsUploadBlocked => userAccount.Value.IsCoreUploadBlocked();

        public IObservable<bool> IsUploadBlockedChanged => userAccount.Select(account => account.IsCoreUploadBlocked()).DistinctUntilChanged();

        public bool IsLorvinoCreationEnabled => userAccount.Value.IsCoreLorvinoCreationEnabled();

        public IObservable<bool> IsLorvinoCreationEnabledChanged => userAccount.Select(account => account.IsCoreLorvinoCreationEnabled()).DistinctUntilChanged();

        private static bool IsMultiLicense(UserAccount account)
        {
            return account?.Core?.IsEnabled == true && account.Pitch?.IsEnabled == true;
        }
    }
}
