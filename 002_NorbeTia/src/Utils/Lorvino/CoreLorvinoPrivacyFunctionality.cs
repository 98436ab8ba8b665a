using System;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace NorbeTia.Utils.Lorvino
{
    /// <summary>
    /// Privacy settings are not offered here; both members throw NotSupportedException, so callers
    /// must not route privacy actions to this implementation.
    /// </summary>
    public class CoreLorvinoPrivacyFunctionality : ILorvinoPrivacyFunctionality
    {
        public Task PrivacySettingAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }

        public void PrivacySettingInEditor(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }
    }
}
